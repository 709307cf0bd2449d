/*
 * Makes sure a SQL Server instance named Ixmerix exists and can be reached, then stores its
 * connection string in context.ConnectionString. GetSqlInstances reads the installed instance
 * names from the registry. If Ixmerix is missing, setup runs silently and firewall rules are added
 * afterwards. Whether or not setup ran, the job succeeds only if CheckSqlConnection can open the
 * connection built by GenerateSqlConnectionString.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using Microsoft.Win32;

using TaltaVik.Infrastructure;

namespace TaltaVik.Jobs
{
	internal sealed class SqlServerInstallationJob : IAsyncJob
	{
		public static readonly string JobName = nameof(SqlServerInstallationJob);
		private const string DefaultSQLInstanceName = "Ixmerix";
		private const string _jobDescription = "SQL Server";

		public string JobId { get => JobName; }

		public async Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default)
		{
			var sqlInstancesFounded = GetSqlInstances();

			// Names are compared ignoring case. An empty list, including one left by a registry
			// error, triggers installation.
			if (!sqlInstancesFounded.Any(e => string.Equals(e, DefaultSQLInstanceName, StringComparison.InvariantCultureIgnoreCase)))
			{
				messageNotifier.SetProgressStyle(ProgressBarStyle.Marquee);
				messageNotifier.Notify(_jobDescription, "Έναρξη εγκατάστασης SQL Server 2022");

				var file = Path.Combine(AppConstants.TemporaryFolder, AppConstants.SqlInstallFile);

				// A setup file in the working directory takes precedence over the downloaded copy
				// in the temporary folder.
				if (File.Exists(AppConstants.SqlInstallFile))
                {
					file = AppConstants.SqlInstallFile;
				}

				using var p = new Process();
				p.StartInfo.FileName = file;
				// The instance name and SA password here must match those in
				// GenerateSqlConnectionString, or the later connection check fails.
				p.StartInfo.Arguments = "/Q /ACTION=Install /FEATURES=SQLEngine /INSTANCENAME=Ixmerix /SECURITYMODE=SQL /SAPWD=\"SA_PASSWORD_PLACEHOLDER\" /SQLSVCACCOUNT=\"NT AUTHORITY\\NETWORK SERVICE\" /SQLSYSADMINACCOUNTS=\"BUILTIN\\ADMINISTRATORS\" /TCPENABLED=1 /IACCEPTSQLSERVERLICENSETERMS";
				p.StartInfo.UseShellExecute = false;
				p.StartInfo.RedirectStandardOutput = false;
				p.StartInfo.RedirectStandardError = false;

				try
				{
					p.Start();
					// Blocks the calling thread until setup exits. Exit code 3010 is the Windows
					// code for success that needs a restart, so it is accepted like 0.
					p.WaitForExit();
					if (p.ExitCode != 0 && p.ExitCode != 3010)
					{
						messageNotifier.Notify(_jobDescription, string.Empty, 0);
						messageNotifier.SetProgressStyle(ProgressBarStyle.Blocks);
						messageNotifier.Notify(_jobDescription, $"Πρόβλημα στην εγκατάσταση ({p.ExitCode})");

						context.FailedMessage = $"Πρόβλημα στην εγκατάσταση του SQL Server με κωδικό λάθους: {p.ExitCode}";
						return JobStatus.Failed;
					}
				}
				catch (Exception ex)
				{
					messageNotifier.Notify(_jobDescription, string.Empty, 0);
					messageNotifier.SetProgressStyle(ProgressBarStyle.Blocks);
					messageNotifier.Notify(_jobDescription, $"Πρόβλημα στην εγκατάσταση ({ex.Message})");

					context.FailedMessage = $"Πρόβλημα στην εγκατάσταση του SQL Server με μήνυμα λάθους: {ex.Message}";
					return JobStatus.Failed;
				}

				Infrastructure.Firewall.AddRulesSQL(messageNotifier);

				messageNotifier.Notify(_jobDescription, string.Empty, 0);
				messageNotifier.SetProgressStyle(ProgressBarStyle.Blocks);
				messageNotifier.Notify(_jobDescription, "Η εγκατάσταση ολοκληρώθηκε");
			}

			var connectionString = GenerateSqlConnectionString();

			// This check runs even when the instance already existed, so a reachable server is
			// required in every case.
			if (!(await CheckSqlConnection(connectionString, cancellationToken)))
			{
				messageNotifier.Notify(_jobDescription, $"Can not connect to the server");

				context.FailedMessage = $"Πρόβλημα στην εγκατάσταση του SQL Server με μήνυμα λάθους: Can not connect to the server";
				return JobStatus.Failed;
			}
			messageNotifier.Notify(_jobDescription, $"Επιτυχής σύνδεση στον SQL Server 2022");
			// Set only on success, and RestoreDatabaseJob reads this value.
			context.ConnectionString = connectionString;
			return JobStatus.Success;
		}

		/// <summary>
		/// Only SqlException yields false. Other exceptions, such as a cancellation, propagate to
		/// the caller.
		/// </summary>
		private static async Task<bool> CheckSqlConnection(string connectionString, CancellationToken cancellation)
		{
			try
			{
				using (var con = new SqlConnection(connectionString))
				{
					await con.OpenAsync(cancellation);
				}

				return true;
			}
			catch (SqlException)
			{
				return false;
			}
		}

		/// <summary>
		/// Targets the named instance on the local machine with catalog master, SQL authentication
		/// and a 10-second connect timeout.
		/// </summary>
		private static string GenerateSqlConnectionString()
		{
			var sqlConnectionStringBuilder = new SqlConnectionStringBuilder
			{
				DataSource = $"localhost\\{DefaultSQLInstanceName}",
				InitialCatalog = "master",
				UserID = "sa",
				Password = "SA_PASSWORD_PLACEHOLDER",
				ConnectTimeout = 10
			};

			return sqlConnectionStringBuilder.ToString();
		}

		/// <summary>
		/// Each value name under the SQL Instance Names key is one instance. A missing key or any
		/// exception yields an empty list.
		/// </summary>
		private static IList<string> GetSqlInstances()
		{
			IList<string> instanceNames = new List<string>();

			try
			{
				using var key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Microsoft SQL Server\Instance Names\SQL");
				if (key != null)
				{
					foreach (var name in key.GetValueNames())
					{
						instanceNames.Add(name);
					}
				}
			}
			catch (Exception ex)
			{
				Console.WriteLine($"Error: {ex.Message}");
			}

			return instanceNames;
		}
	}
}
