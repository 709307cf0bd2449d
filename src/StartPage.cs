/*
 * The first wizard page shows a description with the version filled in; it is always valid and
 * never skipped.
 */
using System;
using System.Windows.Forms;

namespace TaltaVik
{
    public partial class StartPage : UserControl, IStep
    {
        public StartPage(UISettings sett)
	    {
	        InitializeComponent();
            // The @ver token in the resource text is replaced with AppConstants.PBSVersion once,
            // at construction.
            descriptionLabel.Text = descriptionLabel.Text.Replace("@ver", AppConstants.PBSVersion);
            this.Dock = DockStyle.Fill;
            this.sett = sett;
        }

        #region IStep Members

        public bool CheckValid()
        {
            return true;
        }

        #endregion

        private readonly UISettings sett;

        #region IStep Members

        public bool Skip()
        {
            return false;
        }

        #endregion
    }
}
