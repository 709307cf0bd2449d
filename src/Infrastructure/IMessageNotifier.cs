using System.Windows.Forms;

namespace TaltaVik.Infrastructure
{
    /// <summary>
    /// Abstraction for sending notifications to the UI during job execution.
    /// </summary>
    internal interface IMessageNotifier
    {
        void Notify(string jobName, string message);
        void Notify(string jobName, string message, int percentage);
        void NotifyError(string jobName, string message);
        /// <summary>
        /// Lets a job switch the progress bar, e.g. to Marquee when no percentage is known.
        /// </summary>
        void SetProgressStyle(ProgressBarStyle style);
    }
}
