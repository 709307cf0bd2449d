/*
 * Empties the temporary download folder while keeping the folder itself, and deletes the SQL temp
 * folder with everything in it; the job reports success whatever happens.
 */
using TaltaVik.Infrastructure;
using System.IO;
using System.Threading;
using System.Threading.Tasks;

namespace TaltaVik.Jobs
{
    internal sealed class CleanupJob : IAsyncJob
    {
        internal static readonly string JobName = nameof(CleanupJob);

        public string JobId => JobName;

        public Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default)
        {
            messageNotifier.Notify("Εφαρμογή", "Διαγραφή προσωρινών αρχείων");

            try
            {
                // Files are deleted first, then each subfolder recursively, so TemporaryFolder
                // remains in place but empty.
                if (Directory.Exists(AppConstants.TemporaryFolder))
                {
                    // remove any leftover files
                    foreach (string filePath in Directory.GetFiles(AppConstants.TemporaryFolder))
                    {
                        File.Delete(filePath);
                    }

                    // remove any leftover folders
                    foreach (string folderPath in Directory.GetDirectories(AppConstants.TemporaryFolder))
                    {
                        Directory.Delete(folderPath, true);
                    }
                }

                if (Directory.Exists(AppConstants.SqlTempFolder))
                {
                    Directory.Delete(AppConstants.SqlTempFolder, true);
                }
            }
            catch
            {
                // do nothing
            }

            // An IO or access error silently stops the remaining deletions, yet success is still
            // returned, so cleanup never fails the run.
            return JobStatus.SuccessTask;
        }
    }
}
