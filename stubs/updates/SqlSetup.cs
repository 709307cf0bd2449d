// Stand-in for the SQL Server Express installer (SQLEXPR_x64_ENU.exe), built by make-updates.sh:
// reads /INSTANCENAME and /SAPWD, starts the SQL Server stand-in (tds_server.py, carried as a
// resource) for that instance with the login sa, waits till it answers, records the instance under
// HKLM\SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL and exits 0; 1 when it can't.
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using Microsoft.Win32;

/// <summary>
/// Ignores every argument except /INSTANCENAME and /SAPWD (first match of each wins), whereas the
/// real SQL Server setup also requires options such as /ACTION; it installs no Windows service,
/// unlike the real setup, and leaves the server running as a plain process.
/// </summary>
internal static class SqlSetup
{
    private static int Main(string[] args)
    {
        Func<string, string> arg = name => args
            .Where(a => a.StartsWith("/" + name + "=", StringComparison.OrdinalIgnoreCase))
            .Select(a => a.Substring(name.Length + 2).Trim('"')).FirstOrDefault();
        string instance = arg("INSTANCENAME"), password = arg("SAPWD");
        if (string.IsNullOrEmpty(instance) || string.IsNullOrEmpty(password))
        {
            Console.Error.WriteLine("/INSTANCENAME and /SAPWD are required.");
            return 1;
        }

        var folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "Microsoft SQL Server", instance);
        Directory.CreateDirectory(folder);
        var script = Path.Combine(folder, "tds_server.py");
        using (var resource = typeof(SqlSetup).Assembly.GetManifestResourceStream("tds_server.py"))
        using (var file = File.Create(script))
        {
            resource.CopyTo(file);
        }

        var listener = new TcpListener(IPAddress.Loopback, 0);
        listener.Start();
        var port = ((IPEndPoint)listener.LocalEndpoint).Port;
        listener.Stop();

        var server = Process.Start(new ProcessStartInfo("python3",
            $"\"{script}\" --port {port} --instance {instance} --login \"sa:{password}\" --data \"{Path.Combine(folder, "DATA")}\"")
        { UseShellExecute = false });
        File.WriteAllText(Path.Combine(folder, "server.pid"), server.Id.ToString());

        for (var i = 0; i < 100 && !server.HasExited; i++)
        {
            try
            {
                using (new TcpClient("127.0.0.1", port))
                {
                }
                using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL"))
                {
                    key.SetValue(instance, "MSSQL16." + instance);
                }
                return 0;
            }
            catch (SocketException)
            {
                Thread.Sleep(200);
            }
        }

        Console.Error.WriteLine("The SQL Server stand-in did not start.");
        return 1;
    }
}
