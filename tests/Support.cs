/*
 * Shared test support. RecordingNotifier keeps messages as text. Stand points AppConstants at the
 * update server, runs job chains that must all succeed, makes fresh working folders, finds
 * controls, picks free ports and removes installed SQL instances. SqlServerStandIn runs
 * tds_server.py from the stubs folder as a SQL Server reachable over TCP. Tests run one at a time
 * because they share the current directory, environment variables and the static AppConstants.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using TaltaVik.Infrastructure;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace TaltaVik.Tests
{
    /// <summary>
    /// Only the message overloads are recorded, as "[job]  message" with two spaces, and errors use
    /// the same form. Percentage updates are only checked to be within 0 to 100.
    /// </summary>
    internal sealed class RecordingNotifier : IMessageNotifier
    {
        private readonly List<string> messages = new List<string>();

        /// <summary>
        /// Messages are joined with new lines, so Contains matches within any recorded message and
        /// EndsWith checks the last one.
        /// </summary>
        public string Log => string.Join(Environment.NewLine, messages);

        public void Notify(string jobName, string message) => messages.Add("[" + jobName + "]  " + message);

        public void Notify(string jobName, string message, int percentage) => Assert.InRange(percentage, 0, 100);

        public void NotifyError(string jobName, string message) => Notify(jobName, message);

        public void SetProgressStyle(ProgressBarStyle style)
        {
        }
    }

    internal static class Stand
    {
        /// <summary>
        /// Root is the nearest folder at or above the test assembly's folder that contains a stubs
        /// folder.
        /// </summary>
        public static readonly string Root = FindRoot(Path.GetDirectoryName(typeof(Stand).Assembly.Location));

        /// <summary>Points the download addresses at the update-server stand-in that the test command serves.</summary>
        public static void UseUpdateServer(string packageFile = "pbssetup.zip")
        {
            var url = Environment.GetEnvironmentVariable("UPDATES_URL");
            AppConstants.PBSInstallFile = packageFile;
            AppConstants.DBScriptFileZip = "ixmerix_create_script.zip";
            AppConstants.SqlInstallFile = "SQLEXPR_x64_ENU.exe";
            AppConstants.APSInstallFile = "APS_1.19.2.1.zip";
            // Each address is UPDATES_URL + "/" + file name. For example, base U and
            // "pbssetup.zip" give "U/pbssetup.zip"; an unset variable leaves just "/pbssetup.zip".
            AppConstants.PBSUrlAddress = url + "/" + packageFile;
            AppConstants.DBScriptUrlAddress = url + "/" + AppConstants.DBScriptFileZip;
            AppConstants.SQLUrlAddress = url + "/" + AppConstants.SqlInstallFile;
            AppConstants.APSUrlAddress = url + "/" + AppConstants.APSInstallFile;
            // Deleting the temporary folder keeps downloads from earlier tests from being picked
            // up.
            if (Directory.Exists(AppConstants.TemporaryFolder))
            {
                Directory.Delete(AppConstants.TemporaryFolder, true);
            }
        }

        public static async Task Run(SharedContext context, IMessageNotifier notifier, params IAsyncJob[] jobs)
        {
            foreach (var job in jobs)
            {
                // The first job that does not succeed fails the test with its JobId and
                // FailedMessage, and later jobs are not run.
                Assert.True(JobStatus.Success == await job.ExecuteAsync(context, notifier), job.JobId + ": " + context.FailedMessage);
            }
        }

        /// <summary>A new empty folder, made the working folder.</summary>
        public static string EnterNewFolder()
        {
            // The "N" GUID format gives 32 hex digits without hyphens, so each call gets its own
            // folder; the folders are not deleted afterwards.
            var folder = Path.Combine(Path.GetTempPath(), "taltavik-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            Directory.SetCurrentDirectory(folder);
            return folder;
        }

        public static T Find<T>(Control control, string name) where T : Control
        {
            // The search covers nested controls, and Single throws unless exactly one control has
            // the name.
            return (T)control.Controls.Find(name, true).Single();
        }

        public static int FreePort()
        {
            // Port 0 lets the system choose a free port. The listener is stopped so the caller can
            // bind that port, though another process could take it first.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }

        public static void WaitForPort(int port)
        {
            // Up to 100 connection attempts 100 ms apart, about 10 seconds, before a
            // TimeoutException names the port.
            for (var i = 0; i < 100; i++)
            {
                try
                {
                    using (new TcpClient("127.0.0.1", port))
                    {
                        return;
                    }
                }
                catch (SocketException)
                {
                    Thread.Sleep(100);
                }
            }
            throw new TimeoutException("port " + port);
        }

        /// <summary>Stops an instance that the installer stand-in started and forgets it.</summary>
        public static void RemoveInstance(string instance)
        {
            // Pooled connections are released before the instance is stopped and its files are
            // deleted.
            SqlConnection.ClearAllPools();
            using (var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL", true))
            {
                // The key may be absent, and DeleteValue with false does not throw when the value
                // is missing.
                key?.DeleteValue(instance, false);
            }
            var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft SQL Server", instance);
            var pid = Path.Combine(folder, "server.pid");
            if (File.Exists(pid))
            {
                // The process named in server.pid is killed and awaited before its folder is
                // deleted, so its files are no longer in use.
                using (var server = Process.GetProcessById(int.Parse(File.ReadAllText(pid))))
                {
                    server.Kill();
                    server.WaitForExit();
                }
            }
            if (Directory.Exists(folder))
            {
                Directory.Delete(folder, true);
            }
        }

        private static string FindRoot(string folder)
        {
            while (!Directory.Exists(Path.Combine(folder, "stubs")))
            {
                // The trailing separator is trimmed so that GetDirectoryName moves up one folder
                // instead of only dropping the separator.
                folder = Path.GetDirectoryName(folder.TrimEnd(Path.DirectorySeparatorChar));
            }
            return folder;
        }
    }

    /// <summary>The SQL Server stand-in on a free port, with the login sa / Secret1 and its own data folder.</summary>
    internal sealed class SqlServerStandIn : IDisposable
    {
        private readonly Process process;

        public SqlServerStandIn()
        {
            Port = Stand.FreePort();
            var data = Path.Combine(Path.GetTempPath(), "taltavik-sql-" + Guid.NewGuid().ToString("N"));
            // The server gets its own fresh data folder and the login sa:Secret1, and the
            // constructor returns only once the port accepts connections.
            process = Process.Start(new ProcessStartInfo("python3",
                $"\"{Path.Combine(Stand.Root, "stubs", "sqlserver", "tds_server.py")}\" --port {Port} --login sa:Secret1 --data \"{data}\"")
            { UseShellExecute = false, RedirectStandardOutput = true });
            Stand.WaitForPort(Port);
        }

        public int Port { get; }

        public string ConnectionString(string password = "Secret1")
        {
            return new UISettings { ServerName = "127.0.0.1," + Port, Username = "sa", Password = password }.GetConnectionString();
        }

        public void Dispose()
        {
            // Pools are cleared before the process is killed and awaited.
            SqlConnection.ClearAllPools();
            process.Kill();
            process.WaitForExit();
            process.Dispose();
        }
    }
}
