/*
 * Downloads the SQL Server setup file from AppConstants.SQLUrlAddress into the temporary folder,
 * creating that folder if needed. Progress is sent to the notifier, and errors are returned as a
 * Failed status with context.FailedMessage filled in.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using TaltaVik.Infrastructure;

namespace TaltaVik.Jobs
{
	internal sealed class DownloadSqlFileJob : IAsyncJob
	{
		internal static readonly string JobName = nameof(DownloadSqlFileJob);

		private const string _jobDescription = "SQL Server";

		public string JobId { get => JobName; }

		public async Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default)
		{
			// The job is skipped when the setup file already sits in the working directory,
			// although the download target is the temporary folder.
			if (File.Exists(AppConstants.SqlInstallFile))
			{
				return JobStatus.Success;
			}

			messageNotifier.Notify(_jobDescription, "Έναρξη λήψης αρχείου εγκατάστασης");

			if (!Directory.Exists(AppConstants.TemporaryFolder))
			{
				Directory.CreateDirectory(AppConstants.TemporaryFolder);
			}

			var progressPrevious = -1;
			try
			{
				using var webClient = new WebClient();

				// Only changes in the percentage are forwarded. The -1 start value guarantees the
				// first event, even at 0%, is reported.
				webClient.DownloadProgressChanged += (sender, e) =>
				{
					if (progressPrevious != e.ProgressPercentage)
					{
						messageNotifier.Notify(_jobDescription, "Downloading", e.ProgressPercentage);
						progressPrevious = e.ProgressPercentage;
					}
				};

				// A cancelled token stops the transfer through CancelAsync, and the awaited call
				// then throws a WebException with status RequestCanceled.
				using var registration = cancellationToken.Register(() => webClient.CancelAsync());

				await webClient.DownloadFileTaskAsync(new Uri(AppConstants.SQLUrlAddress), Path.Combine(AppConstants.TemporaryFolder, AppConstants.SqlInstallFile));
			}
			catch (WebException webex) when (webex.Status == WebExceptionStatus.RequestCanceled)
			{
				messageNotifier.Notify(_jobDescription, webex.Message);

				context.FailedMessage = $"Πρόβλημα στην λήψη του αρχείου εγκατάστασης SQL Server με μήνυμα λάθους: {webex.Message}";
				return JobStatus.Failed;
			}
			catch (Exception ex)
			{
				messageNotifier.Notify(_jobDescription, ex.Message);

				context.FailedMessage = $"Πρόβλημα στην λήψη του αρχείου εγκατάστασης SQL Server με μήνυμα λάθους: {ex.Message}";
				return JobStatus.Failed;
			}

			messageNotifier.Notify(_jobDescription, "Λήψη αρχείου ολοκληρώθηκε");
			return JobStatus.Success;
		}
	}
}
