namespace TaltaVik
{
    partial class QuestionSetupPage
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.label2 = new System.Windows.Forms.Label();
            this.descriptionLabel = new System.Windows.Forms.Label();
            this.pbsCheckBox = new System.Windows.Forms.CheckBox();
            this.newSQLCheckBox = new System.Windows.Forms.CheckBox();
            this.pbsApplServerCheckBox = new System.Windows.Forms.CheckBox();
            this.topPictureBox = new System.Windows.Forms.PictureBox();
            this.newInstanceSQLCheckBox = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            ((System.ComponentModel.ISupportInitialize)(this.topPictureBox)).BeginInit();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.label2.BackColor = System.Drawing.Color.MidnightBlue;
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(0, 300);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(600, 63);
            this.label2.TabIndex = 5;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
                        | System.Windows.Forms.AnchorStyles.Right)));
            this.descriptionLabel.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.descriptionLabel.Location = new System.Drawing.Point(14, 127);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new System.Drawing.Size(583, 22);
            this.descriptionLabel.TabIndex = 6;
            this.descriptionLabel.Text = "Επιλέξτε τι θέλετε να εγκαταστήσετε και πατήστε επόμενο:";
            // 
            // pbsCheckBox
            // 
            this.pbsCheckBox.AutoSize = true;
            this.pbsCheckBox.Location = new System.Drawing.Point(6, 17);
            this.pbsCheckBox.Name = "pbsCheckBox";
            this.pbsCheckBox.Size = new System.Drawing.Size(263, 17);
            this.pbsCheckBox.TabIndex = 7;
            this.pbsCheckBox.Text = "Εγκατάσταση εφαρμογής ES1 Accounting Suite";
            this.pbsCheckBox.CheckedChanged += new System.EventHandler(this.pbsCheckBox_CheckedChanged);
            this.pbsCheckBox.UseVisualStyleBackColor = true;
            // 
            // newSQLCheckBox
            // 
            this.newSQLCheckBox.AutoSize = true;
            this.newSQLCheckBox.Location = new System.Drawing.Point(6, 43);
            this.newSQLCheckBox.Name = "newSQLCheckBox";
            this.newSQLCheckBox.Size = new System.Drawing.Size(227, 17);
            this.newSQLCheckBox.TabIndex = 8;
            this.newSQLCheckBox.Text = "Εγκατάσταση νέου Microsoft SQL Server";
            this.newSQLCheckBox.CheckedChanged += new System.EventHandler(this.newSQLCheckBox_CheckedChanged);
            this.newSQLCheckBox.UseVisualStyleBackColor = true;
            // 
            // pbsApplServerCheckBox
            // 
            this.pbsApplServerCheckBox.AutoSize = true;
            this.pbsApplServerCheckBox.Location = new System.Drawing.Point(6, 95);
            this.pbsApplServerCheckBox.Name = "pbsApplServerCheckBox";
            this.pbsApplServerCheckBox.Size = new System.Drawing.Size(287, 17);
            this.pbsApplServerCheckBox.TabIndex = 9;
            this.pbsApplServerCheckBox.Text = "Εγκατάσταση του Application Server της εφαρμογής";
            this.pbsApplServerCheckBox.CheckedChanged += new System.EventHandler(this.pbsApplServerCheckBox_CheckedChanged);
            this.pbsApplServerCheckBox.UseVisualStyleBackColor = true;
            // 
            // topPictureBox
            // 
            this.topPictureBox.Image = global::TaltaVik.Properties.Resources.BUSINESS_ACCOUNTING_SUITE;
            this.topPictureBox.Location = new System.Drawing.Point(14, 3);
            this.topPictureBox.Name = "topPictureBox";
            this.topPictureBox.Size = new System.Drawing.Size(313, 49);
            this.topPictureBox.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.topPictureBox.TabIndex = 1;
            this.topPictureBox.TabStop = false;
            // 
            // newInstanceSQLCheckBox
            // 
            this.newInstanceSQLCheckBox.AutoSize = true;
            this.newInstanceSQLCheckBox.Location = new System.Drawing.Point(6, 69);
            this.newInstanceSQLCheckBox.Name = "newInstanceSQLCheckBox";
            this.newInstanceSQLCheckBox.Size = new System.Drawing.Size(262, 17);
            this.newInstanceSQLCheckBox.TabIndex = 10;
            this.newInstanceSQLCheckBox.Text = "Εγκατάσταση σε υπάρχον Microsoft SQL Server";
            this.newInstanceSQLCheckBox.CheckedChanged += new System.EventHandler(this.newInstanceSQLCheckBox_CheckedChanged);
            this.newInstanceSQLCheckBox.UseVisualStyleBackColor = true;
            // 
            // label1
            // 
            this.label1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.label1.Font = new System.Drawing.Font("Tahoma", 9.75F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(161)));
            this.label1.Location = new System.Drawing.Point(14, 88);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(480, 23);
            this.label1.TabIndex = 11;
            this.label1.Text = "Επιλογές εγκατάστασης";
            // 
            // groupBox1
            // 
            this.groupBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.groupBox1.Controls.Add(this.newInstanceSQLCheckBox);
            this.groupBox1.Controls.Add(this.pbsCheckBox);
            this.groupBox1.Controls.Add(this.newSQLCheckBox);
            this.groupBox1.Controls.Add(this.pbsApplServerCheckBox);
            this.groupBox1.Location = new System.Drawing.Point(17, 152);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(567, 127);
            this.groupBox1.TabIndex = 12;
            this.groupBox1.TabStop = false;
            // 
            // QuestionSetupPage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.topPictureBox);
            this.Name = "QuestionSetupPage";
            this.Size = new System.Drawing.Size(600, 363);
            this.VisibleChanged += new System.EventHandler(this.QuestionSetupPage_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.topPictureBox)).EndInit();
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.PictureBox topPictureBox;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label descriptionLabel;
        private System.Windows.Forms.CheckBox pbsCheckBox;
        private System.Windows.Forms.CheckBox newSQLCheckBox;
        private System.Windows.Forms.CheckBox pbsApplServerCheckBox;
        private System.Windows.Forms.CheckBox newInstanceSQLCheckBox;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.GroupBox groupBox1;

    }
}
