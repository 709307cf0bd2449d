/*
 * Tests for ApplicationServerJob. A fresh run unzips the server into a folder under the working
 * folder. It records a service named obtavelAPS.Server in SERVICES_DIR, with a binPath relative to
 * the working folder, and that service reaches running. A record that already exists for the
 * service fails the job with the service-creation prefix. A non-empty install folder is refused
 * before anything is downloaded.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using TaltaVik.Infrastructure;
using TaltaVik.Jobs;
using Xunit;

namespace TaltaVik.Tests
{
    public class ApplicationServerJobTests
    {
        /// <summary>
        /// The install folder name, taken relative to the working folder that Stand.EnterNewFolder
        /// sets.
        /// </summary>
        private const string Folder = "Ixmerix Application Server";

        [Fact]
        public async Task UnzipsTheServerAndCreatesAndStartsItsService()
        {
            Stand.UseUpdateServer();
            var work = Stand.EnterNewFolder();
            // SERVICES_DIR chooses the folder where service records are written as key=value
            // lines. The variable stays set for later tests in the same process.
            Environment.SetEnvironmentVariable("SERVICES_DIR", Path.Combine(work, "services"));
            var context = new SharedContext();
            var notifier = new RecordingNotifier();

            await Stand.Run(context, notifier, new ApplicationServerJob());

            var binary = Path.Combine(work, Folder, "obtavel.APS.Host.WS.exe");
            Assert.True(File.Exists(binary));
            var service = Path.Combine(work, "services", "obtavelAPS.Server");
            Assert.Contains("binPath=" + Path.Combine(Folder, "obtavel.APS.Host.WS.exe"), File.ReadAllLines(service));
            // The record may reach state=running only after the job has returned, so this polls up
            // to 50 times at 100 ms, about 5 seconds.
            for (var i = 0; i < 50 && !File.ReadAllText(service).Contains("state=running"); i++)
            {
                Thread.Sleep(100);
            }
            Assert.Contains("state=running", File.ReadAllText(service));
            // EndsWith requires the completion message to be the last one recorded.
            Assert.EndsWith("[Application Server]  Η εγκατάσταση ολοκληρώθηκε", notifier.Log);
        }

        [Fact]
        public async Task AServiceThatCannotBeCreatedFailsTheJob()
        {
            Stand.UseUpdateServer();
            var work = Stand.EnterNewFolder();
            Environment.SetEnvironmentVariable("SERVICES_DIR", Path.Combine(work, "services"));
            Directory.CreateDirectory(Path.Combine(work, "services"));
            // A record already present under the service name makes creating the service fail.
            File.WriteAllText(Path.Combine(work, "services", "obtavelAPS.Server"), "state=stopped\n");
            var context = new SharedContext();

            Assert.Equal(JobStatus.Failed, await new ApplicationServerJob().ExecuteAsync(context, new RecordingNotifier()));

            Assert.StartsWith("Service creation error: ", context.FailedMessage);
        }

        [Fact]
        public async Task ANonEmptyTargetFolderIsRefusedBeforeAnyDownload()
        {
            Stand.UseUpdateServer();
            var work = Stand.EnterNewFolder();
            Directory.CreateDirectory(Path.Combine(work, Folder, "old"));
            var context = new SharedContext();

            Assert.Equal(JobStatus.Failed, await new ApplicationServerJob().ExecuteAsync(context, new RecordingNotifier()));

            Assert.Equal("Πρόβλημα στην εγκατάσταση του Application Server βρέθηκαν αρχεία προεγκατεστημένα", context.FailedMessage);
            // TemporaryFolder was emptied by UseUpdateServer, so a missing package file shows that
            // the refusal came before any download.
            Assert.False(File.Exists(Path.Combine(AppConstants.TemporaryFolder, AppConstants.APSInstallFile)));
        }
    }
}
