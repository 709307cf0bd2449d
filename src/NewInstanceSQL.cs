/*
 * A wizard step that collects the server, user and password for an existing SQL Server into the
 * shared UISettings, and is skipped unless SQLExist is set.
 */
using System.Windows.Forms;

namespace TaltaVik
{
    public partial class NewInstanceSQL : UserControl, IStep
    {
        public NewInstanceSQL(UISettings sett)
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            this.sett = sett;
        }

        #region IStep Members

        public bool CheckValid()
        {
            if (serverTextBox.Text.Trim().Length == 0 || userTextBox.Text.Trim().Length == 0)
            {
                return false;
            }

            sett.ServerName = serverTextBox.Text.Trim();
            sett.Username = userTextBox.Text.Trim();
            // The password is stored untrimmed and may be empty; only the trimmed server and user
            // are required, and nothing is written to sett when either is blank.
            sett.Password = passwordTextBox.Text;
            return true;
        }

        public bool Skip()
        {
            return !sett.SQLExist;
        }

        #endregion

        private readonly UISettings sett;
    }
}
