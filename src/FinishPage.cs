/*
 * Final wizard page that shows the installation outcome. The form copies the run's failure message
 * into the shared settings and then calls DisplaySettingsMessage. That method swaps the default
 * completion text for an interruption notice followed by the message.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace TaltaVik
{
    public class FinishPage : UserControl, IStep
    {
        readonly UISettings sett;
        private IContainer components;
        private Label label2;
        private PictureBox topPictureBox;
        private Label descriptionLabel;

        public bool CheckValid()
        {
            return true;
        }

        public FinishPage(UISettings sett)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
            this.sett = sett;
        }

        /// <summary>
        /// Returns true, but the navigation loops stop at the last index anyway. This page is
        /// reached only when the form jumps to it after setup.
        /// </summary>
        public bool Skip()
        {
            return true;
        }


        public void DisplaySettingsMessage()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { DisplaySettingsMessage(); }));
                return;
            }
            
            // With no error text, the label keeps its designer text announcing the end of
            // installation.
            if (!string.IsNullOrWhiteSpace(sett.Errors))
            {
                descriptionLabel.Text = $"Η εγκατάσταση διακόπηκε...{Environment.NewLine}{Environment.NewLine}{sett.Errors}";
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.label2 = new Label();
            this.topPictureBox = new PictureBox();
            this.descriptionLabel = new Label();
            ((ISupportInitialize)(this.topPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label2.BackColor = Color.MidnightBlue;
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(0, 144);
            this.label2.Name = "label2";
            this.label2.Size = new Size(607, 63);
            this.label2.TabIndex = 6;
            // 
            // topPictureBox
            // 
            this.topPictureBox.Image = TaltaVik.Properties.Resources.BUSINESS_ACCOUNTING_SUITE;
            this.topPictureBox.Location = new Point(14, 3);
            this.topPictureBox.Name = "topPictureBox";
            this.topPictureBox.Size = new Size(313, 49);
            this.topPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.topPictureBox.TabIndex = 7;
            this.topPictureBox.TabStop = false;
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.descriptionLabel.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
            this.descriptionLabel.Location = new Point(14, 88);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new Size(578, 41);
            this.descriptionLabel.TabIndex = 8;
            this.descriptionLabel.Text = "Τέλος εγκατάστασης.";
            // 
            // FinishPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.topPictureBox);
            this.Controls.Add(this.label2);
            this.Name = "FinishPage";
            this.Size = new Size(607, 207);
            ((ISupportInitialize)(this.topPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
