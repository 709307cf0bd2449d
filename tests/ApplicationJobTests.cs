/*
 * Tests for the application jobs. The install chain downloads, unzips and puts a shortcut on the
 * desktop, and the update chain stops a running PBS and unzips over it. A missing package fails
 * the download with the server's 404, and unzipping without a package throws. Zip entries that
 * escape the target are skipped, and cleanup empties the temporary folder. Each test first points
 * the download addresses at the update server through Stand.UseUpdateServer and works in a fresh
 * current folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Threading.Tasks;
using TaltaVik.Infrastructure;
using TaltaVik.Jobs;
using Xunit;

namespace TaltaVik.Tests
{
    public class ApplicationJobTests
    {
        [Fact]
        public async Task InstallDownloadsUnzipsAndPutsTheShortcutOnTheDesktop()
        {
            Stand.UseUpdateServer();
            var folder = Stand.EnterNewFolder();
            var context = new SharedContext { InstallationPath = folder };
            var notifier = new RecordingNotifier();

            await Stand.Run(context, notifier, new DownloadApplicationFilesJob(), new UnzipInstallApplicationJob(), new CreateDesktopShortcutJob());

            var application = Path.Combine(folder, "PBS", "PBS.exe");
            Assert.True(File.Exists(application));
            var shortcut = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory), "PBS.lnk");
            // The .lnk is read as text lines. This relies on the saved shortcut holding key=value
            // lines such as TargetPath=<path of PBS.exe>.
            Assert.Contains("TargetPath=" + application, File.ReadAllLines(shortcut));
            Assert.Contains("[Εφαρμογή]  Η εγκατάσταση ολοκληρώθηκε", notifier.Log);
        }

        [Fact]
        public async Task UpdateStopsTheRunningApplicationAndUnzipsOverIt()
        {
            Stand.UseUpdateServer();
            var folder = Stand.EnterNewFolder();
            var application = Path.Combine(folder, "PBS", "PBS.exe");
            Directory.CreateDirectory(Path.GetDirectoryName(application));
            // The "old" content lets the test tell afterwards that the unzip replaced this file.
            File.WriteAllText(application, "old");
            var running = Path.Combine(folder, "PBS", "PBS");
            // A copy of /bin/sleep named PBS, started for 300 seconds, keeps a process of that
            // name alive when KillProcessJob runs. HasExited then shows that the job stopped it.
            File.Copy("/bin/sleep", running);
            using var process = Process.Start(running, "300");
            var context = new SharedContext { InstallationPath = folder };
            var notifier = new RecordingNotifier();

            await Stand.Run(context, notifier, new KillProcessJob(), new DownloadApplicationFilesJob(), new UnzipInstallApplicationJob());

            Assert.True(process.HasExited);
            Assert.NotEqual("old", File.ReadAllText(application));
            Assert.Contains("Η επανενημέρωση ολοκληρώθηκε", notifier.Log);
        }

        [Fact]
        public async Task DownloadOfAPackageTheServerLacksFailsWithItsMessage()
        {
            // The server is expected to lack this package name. The download should return Failed
            // with a message that starts with the job's prefix and carries the 404 status.
            Stand.UseUpdateServer("beta_pbssetup.zip");
            Stand.EnterNewFolder();
            var context = new SharedContext();

            Assert.Equal(JobStatus.Failed, await new DownloadApplicationFilesJob().ExecuteAsync(context, new RecordingNotifier()));

            Assert.StartsWith("Πρόβλημα στην λήψη της εφαρμογής", context.FailedMessage);
            Assert.Contains("404", context.FailedMessage);
        }

        [Fact]
        public async Task UnzipWithoutThePackageThrows()
        {
            // No package of this name is ever downloaded, and UseUpdateServer has just deleted the
            // temporary folder. The unzip job must therefore throw JobException rather than return
            // a Failed status.
            Stand.UseUpdateServer("missing.zip");
            var context = new SharedContext { InstallationPath = Stand.EnterNewFolder() };

            await Assert.ThrowsAsync<JobException>(() => new UnzipInstallApplicationJob().ExecuteAsync(context, new RecordingNotifier()));
        }

        [Fact]
        public void UnzipSkipsAnEntryThatWouldLandOutsideTheTarget()
        {
            var folder = Stand.EnterNewFolder();
            var zip = Path.Combine(folder, "package.zip");
            using (var archive = ZipFile.Open(zip, ZipArchiveMode.Create))
            {
                // "../outside.txt" would resolve to folder/outside.txt, one level above target.
                // Only sub/inside.txt, together with its subfolder, is expected to be written.
                archive.CreateEntry("../outside.txt");
                archive.CreateEntry("sub/inside.txt");
            }

            ZipFile2.UnzipFile(zip, Path.Combine(folder, "target"));

            Assert.True(File.Exists(Path.Combine(folder, "target", "sub", "inside.txt")));
            Assert.False(File.Exists(Path.Combine(folder, "outside.txt")));
        }

        [Fact]
        public async Task CleanupEmptiesTheTemporaryFolder()
        {
            // CleanupJob works on AppConstants.TemporaryFolder whatever the context holds. A
            // subfolder and a file are seeded there to show that both kinds of entry are removed.
            Directory.CreateDirectory(Path.Combine(AppConstants.TemporaryFolder, "sub"));
            File.WriteAllText(Path.Combine(AppConstants.TemporaryFolder, "left.zip"), "");

            Assert.Equal(JobStatus.Success, await new CleanupJob().ExecuteAsync(new SharedContext(), new RecordingNotifier()));

            // GetFileSystemEntries throws if the folder is gone, so the job must keep the folder
            // itself and only empty it.
            Assert.Empty(Directory.GetFileSystemEntries(AppConstants.TemporaryFolder));
        }
    }
}
