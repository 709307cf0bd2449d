/*
 * Tests for the database and SQL Server jobs. RestoreDatabaseJob runs against SqlServerStandIn: it
 * creates Ixmerix and runs the downloaded script, and fails on an existing database or a refused
 * login. ReadFileInChunks splits a script on GO lines. DownloadSqlFileJob and
 * SqlServerInstallationJob install and register a localhost\Ixmerix instance that accepts
 * connections, and an installer exit code other than success fails the install with that code.
 * CreateOptionsJob writes this machine's name into options.json.
 */
using System;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using TaltaVik.Infrastructure;
using TaltaVik.Jobs;
using Xunit;

namespace TaltaVik.Tests
{
    public class DatabaseJobTests
    {
        [Fact]
        public async Task CreatesTheDatabaseAndRunsEveryChunkOfTheScript()
        {
            Stand.UseUpdateServer();
            Stand.EnterNewFolder();
            // An earlier run that stopped before the database was created left its script behind.
            Directory.CreateDirectory(AppConstants.TemporaryFolder);
            // The leftover "SELECT 1;" creates no Accounts table. The row checks below can pass
            // only if the job uses the downloaded script instead of this file.
            File.WriteAllText(Path.Combine(AppConstants.TemporaryFolder, AppConstants.DBScriptFileSql), "SELECT 1;");
            using var server = new SqlServerStandIn();
            var context = new SharedContext { ConnectionString = server.ConnectionString() };
            var notifier = new RecordingNotifier();

            await Stand.Run(context, notifier, new RestoreDatabaseJob());

            Assert.Contains("[Database]  Δημιουργία της βάσης Ixmerix ολοκληρώθηκε", notifier.Log);
            // This uses the job's own connection string with only the catalog switched to Ixmerix.
            using var connection = new SqlConnection(new SqlConnectionStringBuilder(context.ConnectionString) { InitialCatalog = "Ixmerix" }.ToString());
            connection.Open();
            using var command = new SqlCommand("SELECT Description FROM Accounts WHERE CompanyId = @company ORDER BY Code", connection);
            // Two rows for company 1, in Code order, with these descriptions are expected from the
            // downloaded script.
            command.Parameters.AddWithValue("@company", 1);
            using var reader = command.ExecuteReader();
            Assert.True(reader.Read());
            Assert.Equal("Πελάτες", reader.GetString(0));
            Assert.True(reader.Read());
            Assert.Equal("Προμηθευτές", reader.GetString(0));
        }

        [Fact]
        public async Task AnExistingDatabaseFailsWithItsMessage()
        {
            Stand.UseUpdateServer();
            using var server = new SqlServerStandIn();
            using (var connection = new SqlConnection(server.ConnectionString()))
            {
                connection.Open();
                // With Ixmerix already created, the job must fail with the exact "already exists"
                // message.
                new SqlCommand("CREATE DATABASE Ixmerix", connection).ExecuteNonQuery();
            }
            var context = new SharedContext { ConnectionString = server.ConnectionString() };

            Assert.Equal(JobStatus.Failed, await new RestoreDatabaseJob().ExecuteAsync(context, new RecordingNotifier()));

            Assert.Equal("Η βάση Ixmerix υπάρχει ήδη.", context.FailedMessage);
        }

        [Fact]
        public async Task ARefusedLoginFailsWithTheServerMessage()
        {
            using var server = new SqlServerStandIn();
            // ConnectionString("wrong") keeps the user sa but changes the password, so the
            // server's login-failure text must reach FailedMessage.
            var context = new SharedContext { ConnectionString = server.ConnectionString("wrong") };

            Assert.Equal(JobStatus.Failed, await new RestoreDatabaseJob().ExecuteAsync(context, new RecordingNotifier()));

            Assert.Contains("Login failed for user 'sa'.", context.FailedMessage);
        }

        [Fact]
        public void ScriptIsSplitOnGoLinesWhateverTheirCaseAndSpaces()
        {
            Stand.EnterNewFolder();
            // The script is written under the working folder. "  go  ", "GO" and "Go" all count as
            // separators. The back-to-back "GO" and "Go" yield no empty chunk, so three chunks
            // remain, and they are trimmed because they may keep line breaks.
            File.WriteAllLines(AppConstants.DBScriptFileSql, new[] { "SELECT 1;", "  go  ", "SELECT 2;", "GO", "Go", "SELECT 3;" });

            var chunks = RestoreDatabaseJob.ReadFileInChunks().ToArray();

            Assert.Equal(new[] { "SELECT 1;", "SELECT 2;", "SELECT 3;" }, chunks.Select(c => c.Trim()));
        }

        [Fact]
        public async Task NewInstanceIsInstalledRegisteredAndAnswers()
        {
            Stand.UseUpdateServer();
            Stand.EnterNewFolder();
            var context = new SharedContext();
            var notifier = new RecordingNotifier();
            // The finally block removes the instance even when an assertion fails, so a later run
            // can install it again.
            try
            {
                await Stand.Run(context, notifier, new DownloadSqlFileJob(), new SqlServerInstallationJob());

                Assert.Contains("[SQL Server]  Επιτυχής σύνδεση", notifier.Log);
                using var connection = new SqlConnection(context.ConnectionString);
                connection.Open();
                Assert.Equal(@"localhost\Ixmerix", new SqlConnectionStringBuilder(context.ConnectionString).DataSource);
            }
            finally
            {
                Stand.RemoveInstance("Ixmerix");
            }
        }

        [Fact]
        public async Task AnInstallerExitCodeOtherThanSuccessFailsWithThatCode()
        {
            Stand.UseUpdateServer();
            Stand.EnterNewFolder();
            // A shell script that exits with code 5 is put where the job runs its installer. chmod
            // makes it executable, and code 5 must appear in the message.
            File.WriteAllText(AppConstants.SqlInstallFile, "#!/bin/sh\nexit 5\n");
            Process.Start("chmod", "+x " + AppConstants.SqlInstallFile).WaitForExit();
            var context = new SharedContext();

            Assert.Equal(JobStatus.Failed, await new SqlServerInstallationJob().ExecuteAsync(context, new RecordingNotifier()));

            Assert.Equal("Πρόβλημα στην εγκατάσταση του SQL Server με κωδικό λάθους: 5", context.FailedMessage);
        }

        [Fact]
        public async Task OptionsNameThisMachineAsTheApplicationServer()
        {
            var folder = Stand.EnterNewFolder();
            // The PBS folder must exist beforehand, since options.json is written inside it with
            // PC_NAME replaced by the machine name.
            Directory.CreateDirectory(Path.Combine(folder, "PBS"));

            await Stand.Run(new SharedContext { InstallationPath = folder }, new RecordingNotifier(), new CreateOptionsJob());

            var options = File.ReadAllText(Path.Combine(folder, "PBS", "options.json"));
            Assert.Contains(Environment.MachineName, options);
            Assert.DoesNotContain("PC_NAME", options);
        }
    }
}
