/*
 * A wizard page where the user picks what to install. Each check box writes its state straight
 * into the shared UISettings, and the page is valid once at least one box is checked. The two SQL
 * options are kept mutually exclusive by unchecking the other box while its handler is detached.
 * When the page becomes visible, it reloads the application choice from the settings and, in
 * update mode, disables the other options.
 */
using System;
using System.Windows.Forms;

namespace TaltaVik
{
    public partial class QuestionSetupPage : UserControl, IStep
    {
        public QuestionSetupPage(UISettings sett)
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            this.sett = sett;            
        }

        #region IStep Members

        public bool CheckValid()
        {
            return pbsCheckBox.Checked || newSQLCheckBox.Checked || newInstanceSQLCheckBox.Checked || pbsApplServerCheckBox.Checked;
        }

        #endregion

        private void pbsCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            // Any user change to this box clears update mode, restores the install label and
            // re-enables the options that update mode disabled.
            sett.PBS = pbsCheckBox.Checked;
            sett.PBSUpdate = false;
            
            pbsCheckBox.Text = "Εγκατάσταση εφαρμογής ES1 Accounting Suite";

            newInstanceSQLCheckBox.Enabled = true;
            newSQLCheckBox.Enabled = true;
            pbsApplServerCheckBox.Enabled = true;
        }

        private void newSQLCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            sett.SQLNewSetup = newSQLCheckBox.Checked;

            // The other box's handler is detached while that box is unchecked, so its handler does
            // not run and clear SQLNewSetup just after it was set; SQLExist is then cleared
            // directly.
            newInstanceSQLCheckBox.CheckedChanged -= new EventHandler(newInstanceSQLCheckBox_CheckedChanged);
            newInstanceSQLCheckBox.Checked = false;
            sett.SQLExist = false;
            newInstanceSQLCheckBox.CheckedChanged += new EventHandler(newInstanceSQLCheckBox_CheckedChanged);
        }

        private void newInstanceSQLCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            sett.SQLExist = newInstanceSQLCheckBox.Checked;

            newSQLCheckBox.CheckedChanged -= new EventHandler(newSQLCheckBox_CheckedChanged);
            newSQLCheckBox.Checked = false;
            sett.SQLNewSetup = false;
            newSQLCheckBox.CheckedChanged += new EventHandler(newSQLCheckBox_CheckedChanged);
        }

        private void pbsApplServerCheckBox_CheckedChanged(object sender, EventArgs e)
        {
            sett.APS = pbsApplServerCheckBox.Checked;
        }

        private UISettings sett;

        #region IStep Members

        public bool Skip()
        {
            return false;
        }

        #endregion

        private void QuestionSetupPage_VisibleChanged(object sender, EventArgs e)
        {
            if (sett.PBS || sett.PBSUpdate)
            {
                // The handler is detached so that checking the box from the settings does not
                // clear PBSUpdate through pbsCheckBox_CheckedChanged.
                pbsCheckBox.CheckedChanged -= new EventHandler(pbsCheckBox_CheckedChanged);
                pbsCheckBox.Checked = true;
                pbsCheckBox.CheckedChanged += new EventHandler(pbsCheckBox_CheckedChanged);

                if (sett.PBSUpdate)
                {
                    pbsCheckBox.Text = "Επανενημέρωση εφαρμογής ES1 Accounting Suite";

                    // Handlers stay attached here, so for each box that was checked, unchecking it
                    // runs its handler and clears the matching setting.
                    newInstanceSQLCheckBox.Checked = false;
                    newInstanceSQLCheckBox.Enabled = false;

                    newSQLCheckBox.Checked = false;
                    newSQLCheckBox.Enabled = false;

                    pbsApplServerCheckBox.Checked = false;
                    pbsApplServerCheckBox.Enabled = false;
                }
                else if (sett.PBS)
                {
                    pbsCheckBox.Text = "Εγκατάσταση εφαρμογής ES1 Accounting Suite";
                }
            }
        }
    }
}
