/*
 * Creates a PBS.lnk shortcut on the current user's desktop using the Windows Script Host COM
 * object. The shortcut targets the PBS application file inside the PBS subfolder of
 * context.InstallationPath.
 */
using IWshRuntimeLibrary;
using TaltaVik.Infrastructure;
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TaltaVik.Jobs
{
    internal sealed class CreateDesktopShortcutJob : IAsyncJob
    {
        public static readonly string JobName = nameof(CreateDesktopShortcutJob);

        private const string _jobDescription = "Εφαρμογή";

        public string JobId => JobName;

        public Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default)
        {
            try
            {
                string ifrFolder = Path.Combine(context.InstallationPath, "PBS");
                messageNotifier.Notify(_jobDescription, "Δημιουργία shorcut");

                string shortcutFile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "PBS.lnk");

                WshShell shell = new WshShell();
                // CreateShortcut only builds the shortcut object; nothing is written to disk until
                // Save is called.
                IWshShortcut shortCut = (IWshShortcut)shell.CreateShortcut(shortcutFile);
                shortCut.Description = "PBS";
                shortCut.TargetPath = Path.Combine(ifrFolder, AppConstants.PBSApplicationFilename);
                // The working directory is the PBS folder, so the program starts with its own
                // folder as the current directory.
                shortCut.WorkingDirectory = ifrFolder;
                shortCut.Save();
            }
            catch (System.Exception)
            {
                // Any failure, including COM errors, is reported through NotifyError and returns
                // Failed, without setting context.FailedMessage.
                messageNotifier.NotifyError(_jobDescription, "Πρόβλημα στην δημιουργία shorcut");
                return JobStatus.FailedTask;
            }

            return JobStatus.SuccessTask;
        }
    }
}
