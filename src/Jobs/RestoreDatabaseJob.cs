/*
 * Creates and fills the Ixmerix database on the server in context.ConnectionString, which
 * SqlServerInstallationJob sets on success. ExecuteAsync first checks that the database is absent
 * and gets the zipped script, either a local copy or a download. It then extracts the script,
 * creates the database, and reconnects with the catalog switched. Finally it runs the script batch
 * by batch from ReadFileInChunks, using ChuncksCount as the total for the percentage bar.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.IO;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using TaltaVik.Infrastructure;

namespace TaltaVik.Jobs
{
	internal sealed class RestoreDatabaseJob : IAsyncJob
	{
		public static readonly string JobName = nameof(RestoreDatabaseJob);
		private const string DefaultDatabaseName = "Ixmerix";
		private const string _jobDescription = "Database";

		public string JobId { get => JobName; }

		public async Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default)
		{
			try
			{
				// An existing Ixmerix database ends the job as Failed, so the script never runs
				// against it.
				if (await IsDatabaseExists(context.ConnectionString, cancellationToken))
				{
					messageNotifier.Notify(_jobDescription, "Η βάση Ixmerix υπάρχει ήδη");

					context.FailedMessage = $"Η βάση Ixmerix υπάρχει ήδη.";
					return JobStatus.Failed;
				}

				messageNotifier.SetProgressStyle(ProgressBarStyle.Marquee);

				var filePath = AppConstants.DBScriptFileZip;

				// A zip in the working directory is used as is. Otherwise it is downloaded to the
				// temporary folder and filePath is pointed there.
				if (!File.Exists(filePath))
				{
					using (var webClient = new WebClient())
					{
						messageNotifier.Notify(_jobDescription, "Λήψη των απαραίτητων αρχείων");

						if (!Directory.Exists(AppConstants.TemporaryFolder))
						{
							Directory.CreateDirectory(AppConstants.TemporaryFolder);
						}
						await webClient.DownloadFileTaskAsync(new Uri(AppConstants.DBScriptUrlAddress), Path.Combine(AppConstants.TemporaryFolder, AppConstants.DBScriptFileZip));
						filePath = Path.Combine(AppConstants.TemporaryFolder, AppConstants.DBScriptFileZip);
					}
				}

				messageNotifier.Notify(_jobDescription, "Αποσυμπίεση αρχείων");
				var path = AppConstants.TemporaryFolder;
				// ZipFile.ExtractToDirectory throws if an extracted file already exists, so a
				// script left from an earlier run is deleted first. Entry names are decoded with
				// code page 737.
				if (File.Exists(Path.Combine(path, AppConstants.DBScriptFileSql)))
					File.Delete(Path.Combine(path, AppConstants.DBScriptFileSql));
				ZipFile.ExtractToDirectory(filePath, path, Encoding.GetEncoding(737));

				using var connection = new SqlConnection(context.ConnectionString);

				try
				{
					messageNotifier.Notify(_jobDescription, "Δημιουργία της βάσης Ixmerix");
					await connection.OpenAsync(cancellationToken);

					using var command = connection.CreateCommand();
					// The collation is Greek, case-insensitive and accent-insensitive. This
					// connection keeps the catalog given in context.ConnectionString.
					command.CommandText = "CREATE DATABASE Ixmerix COLLATE GREEK_CI_AI";

					await command.ExecuteNonQueryAsync(cancellationToken);
				}
				finally
				{
					connection.Close();
				}

				try
				{
					// The second connection opens directly on Ixmerix and keeps the server and
					// credentials of context.ConnectionString.
					using var connectionDB = new SqlConnection(CreateIxmerixConnectionString(context.ConnectionString));
					messageNotifier.Notify(_jobDescription, "Εγκατάσταση δεδομένων");
					messageNotifier.SetProgressStyle(ProgressBarStyle.Blocks);
					messageNotifier.Notify(_jobDescription, string.Empty, 0);

					await connectionDB.OpenAsync(cancellationToken);

					var chunckCount = ChuncksCount();
					var position = 0;
					foreach (var chunck in ReadFileInChunks())
					{
						using var command = connectionDB.CreateCommand();
						command.CommandText = chunck;
						await command.ExecuteNonQueryAsync(cancellationToken);
						// Example: a script with 3 GO lines and text after the last one yields 4
						// batches, while ChuncksCount returns 3. The fourth batch computes 133,
						// which is clamped to 100.
						var percentage = (int)(++position * 100.0 / chunckCount);
						messageNotifier.Notify(_jobDescription, string.Empty, percentage > 100 ? 100 : percentage);
					}

					messageNotifier.Notify(_jobDescription, "Δημιουργία της βάσης Ixmerix ολοκληρώθηκε");
					messageNotifier.SetProgressStyle(ProgressBarStyle.Blocks);
					messageNotifier.Notify(_jobDescription, string.Empty, 0);
				}
				catch (Exception ex)
				{
					messageNotifier.Notify(_jobDescription, $"Πρόβλημα κατά την δημιουργία της βάσης Ixmerix. ({ex.Message})");
					messageNotifier.SetProgressStyle(ProgressBarStyle.Blocks);
					messageNotifier.Notify(_jobDescription, string.Empty, 0);

					context.FailedMessage = $"Πρόβλημα κατά την δημιουργία της βάσης Ixmerix. {Environment.NewLine}{Environment.NewLine}{ex.Message}";
					return JobStatus.Failed;
				}

				return JobStatus.Success;
			}
			catch (Exception ex)
			{
				messageNotifier.NotifyError(_jobDescription, ex.Message);
				messageNotifier.SetProgressStyle(ProgressBarStyle.Blocks);
				messageNotifier.Notify(_jobDescription, string.Empty, 0);

				context.FailedMessage = $"Πρόβλημα κατά την δημιουργία της βάσης Ixmerix. {Environment.NewLine}{Environment.NewLine}{ex.Message}";
				return JobStatus.Failed;
			}
		}

		/// <summary>
		/// Swaps only the catalog and keeps the server, login and other settings from the given
		/// string.
		/// </summary>
		private static string CreateIxmerixConnectionString(string defaultConnectionString)
		{
			var builder = new SqlConnectionStringBuilder(defaultConnectionString);
			builder.InitialCatalog = DefaultDatabaseName;

			return builder.ToString();
		}

		/// <summary>
		/// Splits the script into batches on lines that are only GO after trimming, in any case,
		/// because GO is a client batch separator that SqlCommand cannot execute. The file lookup
		/// runs lazily, on the first iteration. Consecutive GO lines add no empty batch, and a
		/// trailing batch without GO is still returned. For the lines A, go, B it yields A and B,
		/// each ending in a newline.
		/// </summary>
		public static IEnumerable<string> ReadFileInChunks()
		{
			var filePath = AppConstants.DBScriptFileSql;

			if (!File.Exists(filePath))
			{
				filePath = Path.Combine(AppConstants.TemporaryFolder, AppConstants.DBScriptFileSql);

				if (!File.Exists(filePath))
				{
					throw new FileNotFoundException("File not found", AppConstants.DBScriptFileSql);
				}
			}

			var sb = new StringBuilder();

			using var reader = new StreamReader(filePath);
			string line;
			while ((line = reader.ReadLine()) != null)
			{
				var lineCleaned = line.Trim();

				if (lineCleaned.Equals("GO", StringComparison.OrdinalIgnoreCase))
				{
					if (sb.Length > 0)
					{
						yield return sb.ToString();
						sb.Clear();
					}
				}
				else
				{
					sb.AppendLine(line);
				}
			}

			if (sb.Length > 0)
			{
				yield return sb.ToString();
			}
		}

		/// <summary>
		/// Counts GO lines exactly as ReadFileInChunks detects them, after the same lookup in the
		/// working directory and then the temporary folder. The count excludes a final batch with
		/// no trailing GO.
		/// </summary>
		private static long ChuncksCount()
		{
			var filePath = AppConstants.DBScriptFileSql;

			if (!File.Exists(filePath))
			{
				filePath = Path.Combine(AppConstants.TemporaryFolder, AppConstants.DBScriptFileSql);

				if (!File.Exists(filePath))
				{
					throw new FileNotFoundException("File not found", AppConstants.DBScriptFileSql);
				}
			}


			var count = 0L;
			foreach (var item in File.ReadLines(filePath))
			{
				if (item.Trim().Equals("GO", StringComparison.OrdinalIgnoreCase))
				{
					++count;
				}
			}

			return count;
		}

		/// <summary>
		/// ExecuteScalarAsync returns null when no row in sys.databases matches, so null means the
		/// database is absent.
		/// </summary>
		private static async Task<bool> IsDatabaseExists(string connectionString, CancellationToken cancellationToken = default)
		{
			using var connection = new SqlConnection(connectionString);
			await connection.OpenAsync(cancellationToken);
			using var cmd = connection.CreateCommand();

			cmd.CommandText = "SELECT 1 FROM sys.databases where [name] =@DBNAME";
			cmd.Parameters.AddWithValue("@DBNAME", DefaultDatabaseName);

			var result = await cmd.ExecuteScalarAsync();
			return result != null;
		}
	}
}
