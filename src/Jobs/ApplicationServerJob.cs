/*
 * Installs an application server as a Windows service through steps that each end the job with
 * JobStatus.Failed and a message in context.FailedMessage when they fail. It only proceeds into a
 * missing or empty folder under Program Files (x86). It uses a local archive if one exists, or
 * else downloads it into the temporary folder with progress reports and cancellation. It then
 * extracts the archive, calls Firewall.AddRulesAPS, creates an auto-start service with sc.exe and
 * launches net start for it.
 */
using TaltaVik.Infrastructure;
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

namespace TaltaVik.Jobs
{
    internal sealed class ApplicationServerJob : IAsyncJob
    {
        public static readonly string JobName = nameof(ApplicationServerJob);

        private const string _jobDescription = "Application Server";

        public string JobId => JobName;

        public async Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default)
        {
            // The emptiness check below also keeps ZipFile.ExtractToDirectory from throwing on
            // files that already exist at the destination.
            string toFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86), "Ixmerix Application Server");

            if (!Directory.Exists(toFolder))
                Directory.CreateDirectory(toFolder);
            else if (Directory.GetFiles(toFolder).Length > 0 || Directory.GetDirectories(toFolder).Length > 0)
            {
                // Progress is reset to 0 and the bar to blocks style before the failure is
                // reported, so the UI does not stay in a running state.
                messageNotifier.Notify(_jobDescription, string.Empty, 0);
                messageNotifier.SetProgressStyle(ProgressBarStyle.Blocks);
                messageNotifier.Notify(_jobDescription, "Πρόβλημα στην εγκατάσταση βρέθηκαν αρχεία προεγκατεστημένα");
                context.FailedMessage = "Πρόβλημα στην εγκατάσταση του Application Server βρέθηκαν αρχεία προεγκατεστημένα";
                return JobStatus.Failed;
            }

            string zipFile;
            // A file named APSInstallFile, resolved against the current directory, skips the
            // download; otherwise the archive is fetched into TemporaryFolder under the same name.
            if (!File.Exists(AppConstants.APSInstallFile))
            {
                messageNotifier.Notify(_jobDescription, "Έναρξη λήψης αρχείου");

                if (!Directory.Exists(AppConstants.TemporaryFolder))
                    Directory.CreateDirectory(AppConstants.TemporaryFolder);

                // The progress handler captures the last reported percentage so each value reaches
                // the notifier once; starting at -1 lets the first event through, even at 0.
                int previous = -1;

                try
                {
                    using (WebClient webClient = new WebClient())
                    {
                        webClient.DownloadProgressChanged += (sender, e) =>
                        {
                            if (previous != e.ProgressPercentage)
                            {
                                messageNotifier.Notify(_jobDescription, "Downloading", e.ProgressPercentage);
                                previous = e.ProgressPercentage;
                            }
                        };

                        // Cancelling the token calls CancelAsync, which makes the awaited download
                        // throw a WebException with status RequestCanceled. The registration is
                        // disposed after the await, so a later cancellation no longer touches the
                        // client.
                        using (CancellationTokenRegistration registration = cancellationToken.Register(callback: () => webClient.CancelAsync()))
                            await webClient.DownloadFileTaskAsync(new System.Uri(AppConstants.APSUrlAddress), Path.Combine(AppConstants.TemporaryFolder, AppConstants.APSInstallFile));
                    }
                }
                catch (WebException ex) when (ex.Status == WebExceptionStatus.RequestCanceled)
                {
                    // Both handlers report the exception message and store it in FailedMessage, so
                    // a cancelled download fails the job the same way a network error does.
                    messageNotifier.Notify(_jobDescription, ex.Message);
                    context.FailedMessage = string.Concat("Κατά την λήψη του Application Server δημιουργήθηκε σφάλμα. (", ex.Message, ")");
                    return JobStatus.Failed;
                }
                catch (System.Exception ex)
                {
                    messageNotifier.Notify(_jobDescription, ex.Message);
                    context.FailedMessage = string.Concat("Κατά την λήψη του Application Server δημιουργήθηκε σφάλμα. (", ex.Message, ")");
                    return JobStatus.Failed;
                }

                messageNotifier.Notify(_jobDescription, "Λήψη αρχείου ολοκληρώθηκε");
                zipFile = Path.Combine(AppConstants.TemporaryFolder, AppConstants.APSInstallFile);
            }
            else
                zipFile = AppConstants.APSInstallFile;
            
            // The bar switches to marquee for extraction. Extraction and the firewall call sit
            // outside any try block, so their exceptions propagate out of ExecuteAsync instead of
            // returning Failed.
            messageNotifier.SetProgressStyle(ProgressBarStyle.Marquee);
            messageNotifier.Notify(_jobDescription, "Αποσυμπίεση αρχείων");
            // Code page 737 decodes the entry names that the archive does not mark as UTF-8.
            ZipFile.ExtractToDirectory(zipFile, toFolder, Encoding.GetEncoding(737));
            messageNotifier.Notify(_jobDescription, "Η αποσυμπίεση ολοκληρώθηκε");

            Firewall.AddRulesAPS(messageNotifier);

            //create service
            string serviceName = "obtavelAPS.Server";
            string binPath = Path.Combine(toFolder, "obtavel.APS.Host.WS.exe");
            // sc.exe needs a space after each "name=" token, so "binPath= ", "start= " and "obj= "
            // must keep that spacing; the path is quoted because Program Files (x86) contains
            // spaces.
            string arg = "create " + serviceName + " binPath= \"" + binPath + "\" start= auto obj= \"LocalSystem\"";

            try
            {
                using Process proc = new Process()
                {
                    StartInfo =
                        {
                            FileName = "sc.exe",
                            Arguments = arg,
                            UseShellExecute = false,
                            RedirectStandardOutput = false,
                            RedirectStandardError = false
                        }
                };

                proc.Start();
                // Waiting for exit is needed to read ExitCode; any non-zero code is turned into an
                // exception and reported through the catch below.
                proc.WaitForExit();
                if (proc.ExitCode != 0)
                    throw new Exception("sc.exe exit code " + proc.ExitCode);
                messageNotifier.Notify(_jobDescription, "Service created successfully");
            }
            catch (System.Exception ex)
            {
                messageNotifier.Notify(_jobDescription, "Service creation error: " + ex.Message + ".");
                context.FailedMessage = "Service creation error: " + ex.Message + ".";
                return JobStatus.Failed;
            }

            try
            {
                using Process proc = new Process()
                {
                    StartInfo =
                        {
                            FileName = "net",
                            Arguments = "start " + serviceName,
                            UseShellExecute = false,
                            RedirectStandardOutput = false,
                            RedirectStandardError = false
                        }
                };

                // The net process is started but not waited on, so success means only that the
                // start command was launched, not that the service is running.
                proc.Start();
                messageNotifier.Notify(_jobDescription, "Start command sent");
            }
            catch (System.Exception ex)
            {
                messageNotifier.Notify(_jobDescription, "Error starting service: " + ex.Message);
                context.FailedMessage = "Error starting service: " + ex.Message + ".";
                return JobStatus.Failed;
            }

            messageNotifier.Notify(_jobDescription, string.Empty, 0);
            messageNotifier.SetProgressStyle(ProgressBarStyle.Blocks);
            messageNotifier.Notify(_jobDescription, "Η εγκατάσταση ολοκληρώθηκε");
            // Completed.
            return JobStatus.Success;
        }
    }
}
