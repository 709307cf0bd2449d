/*
 * Wizard page that reports setup progress. The job runner calls its notifier methods from a
 * background thread, and each method re-invokes itself on the UI thread before touching the
 * progress bar, log box or prompt label. Text messages are appended as "[job]  text" lines, while
 * the percentage overload moves only the bar.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using TaltaVik.Infrastructure;

namespace TaltaVik
{
    public class ExecuteSetupPage : UserControl, IStep, IMessageNotifier
    {
        private IContainer components;
        private PictureBox topPictureBox;
        private Label label2;
        private Label label1;
        private Label descriptionLabel;
        private ProgressBar progressBar1;
        private RichTextBox richTextBox1;

        public ExecuteSetupPage(UISettings sett)
        {
            InitializeComponent();
            Dock = DockStyle.Fill;
        }

        public bool CheckValid()
        {
            return true;
        }
        /// <summary>
        /// Never skipped, so back and next navigation always stops on this page.
        /// </summary>
        public bool Skip()
        {
            return false;
        }


        /// <summary>
        /// Lets a job switch the bar between determinate and Marquee styles, for example Marquee
        /// while it has no percentage to report.
        /// </summary>
        public void SetProgressStyle(ProgressBarStyle style)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { SetProgressStyle(style); }));
                return;
            }

            progressBar1.Style = style;
        }
        public void Notify(string jobName, string message)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { Notify(jobName, message); }));
                return;
            }
            richTextBox1.AppendText("[" + jobName + "]  " + message + Environment.NewLine);
            richTextBox1.Refresh();

            // This runs on the UI thread after marshalling, and Invoke waits for it to finish.
            // Each message therefore holds both the interface and the calling job for two seconds.
            Thread.Sleep(2000);
        }
        /// <summary>
        /// jobName and message are ignored here. percentage must lie between the bar's Minimum and
        /// Maximum (0–100 by default), or setting Value throws ArgumentOutOfRangeException.
        /// </summary>
        public void Notify(string jobName, string message, int percentage)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { Notify(jobName, message, percentage); }));
                return;
            }


            progressBar1.Value = percentage;
            progressBar1.Refresh();
        }
        /// <summary>
        /// Writes the same log line as Notify but without the two-second pause.
        /// </summary>
        public void NotifyError(string jobName, string message)
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { NotifyError(jobName, message); }));
                return;
            }
            richTextBox1.AppendText("[" + jobName + "]  " + message + Environment.NewLine);
            richTextBox1.Refresh();
        }
        /// <summary>
        /// The form calls this just before setup starts, to hide the prompt asking the user to
        /// press run.
        /// </summary>
        public void HideExecuteMessage()
        {
            if (InvokeRequired)
            {
                Invoke(new Action(() => { HideExecuteMessage(); }));
                return;
            }

            descriptionLabel.Visible = false;
            descriptionLabel.Refresh();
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
            this.topPictureBox = new PictureBox();
            this.label2 = new Label();
            this.label1 = new Label();
            this.descriptionLabel = new Label();
            this.progressBar1 = new ProgressBar();
            this.richTextBox1 = new RichTextBox();
            ((ISupportInitialize)(this.topPictureBox)).BeginInit();
            this.SuspendLayout();
            // 
            // topPictureBox
            // 
            this.topPictureBox.Image = TaltaVik.Properties.Resources.BUSINESS_ACCOUNTING_SUITE;
            this.topPictureBox.Location = new Point(14, 3);
            this.topPictureBox.Name = "topPictureBox";
            this.topPictureBox.Size = new Size(313, 49);
            this.topPictureBox.SizeMode = PictureBoxSizeMode.StretchImage;
            this.topPictureBox.TabIndex = 3;
            this.topPictureBox.TabStop = false;
            // 
            // label2
            // 
            this.label2.Anchor = AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.label2.BackColor = Color.MidnightBlue;
            this.label2.ForeColor = Color.White;
            this.label2.Location = new Point(0, 306);
            this.label2.Name = "label2";
            this.label2.Size = new Size(685, 63);
            this.label2.TabIndex = 7;
            // 
            // label1
            // 
            this.label1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.label1.Font = new Font("Tahoma", 9.75F, FontStyle.Bold, GraphicsUnit.Point, ((byte)(161)));
            this.label1.Location = new Point(14, 88);
            this.label1.Name = "label1";
            this.label1.Size = new Size(480, 23);
            this.label1.TabIndex = 10;
            this.label1.Text = "Εκτέλεση εγκατάστασης";
            // 
            // descriptionLabel
            // 
            this.descriptionLabel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.descriptionLabel.Font = new Font("Tahoma", 9.75F, FontStyle.Regular, GraphicsUnit.Point, ((byte)(161)));
            this.descriptionLabel.Location = new Point(14, 122);
            this.descriptionLabel.Name = "descriptionLabel";
            this.descriptionLabel.Size = new Size(486, 22);
            this.descriptionLabel.TabIndex = 11;
            this.descriptionLabel.Text = "Πατήστε εκτέλεση για έναρξη της διαδικασίας";
            // 
            // progressBar1
            // 
            this.progressBar1.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            this.progressBar1.Location = new Point(17, 147);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new Size(651, 23);
            this.progressBar1.TabIndex = 12;
            // 
            // richTextBox1
            // 
            this.richTextBox1.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.richTextBox1.Location = new Point(17, 176);
            this.richTextBox1.Name = "richTextBox1";
            this.richTextBox1.Size = new Size(651, 122);
            this.richTextBox1.TabIndex = 13;
            this.richTextBox1.Text = "";
            // 
            // ExecuteSetupPage
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.richTextBox1);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.descriptionLabel);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.topPictureBox);
            this.Name = "ExecuteSetupPage";
            this.Size = new Size(685, 369);
            ((ISupportInitialize)(this.topPictureBox)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
