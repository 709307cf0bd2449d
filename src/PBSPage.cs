/*
 * A wizard step that chooses the application's install folder, prefilled from UISettings.PBSFolder
 * and changeable through a folder browser. A valid check stores the trimmed folder and decides
 * between a fresh install and an update.
 */
using System;
using System.IO;
using System.Windows.Forms;

namespace TaltaVik
{
    public partial class PBSPage : UserControl, IStep
    {
        public PBSPage(UISettings sett)
        {
            InitializeComponent();
            this.Dock = DockStyle.Fill;
            this.sett = sett;
            folderTextBox.Text = sett.PBSFolder;
        }

        #region IStep Members

        public bool CheckValid()
        {
            var folder = folderTextBox.Text.Trim();
            if (folder.Length == 0)
            {
                return false;
            }

            sett.PBSFolder = folder;
            // If PBS\<PBSApplicationFilename> already exists under the folder, this is an update.
            // After a valid check exactly one of PBSUpdate and PBS is true.
            sett.PBSUpdate = File.Exists(Path.Combine(folder, "PBS", AppConstants.PBSApplicationFilename));
            sett.PBS = !sett.PBSUpdate;
            return true;
        }

        public bool Skip()
        {
            // The step is skipped only when neither a fresh install nor an update is flagged.
            return !(sett.PBS || sett.PBSUpdate);
        }

        #endregion

        private void browseButton_Click(object sender, EventArgs e)
        {
            using (var dialog = new FolderBrowserDialog { SelectedPath = folderTextBox.Text })
            {
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    folderTextBox.Text = dialog.SelectedPath;
                }
            }
        }

        private readonly UISettings sett;
    }
}
