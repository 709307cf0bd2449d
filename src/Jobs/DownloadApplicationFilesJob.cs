/*
 * Downloads the application package from AppConstants.PBSUrlAddress into the temporary folder and
 * reports progress through the notifier. Any failure becomes a Failed status with
 * context.FailedMessage set, and nothing is thrown. The cancellation token aborts the transfer
 * through the WebClient.
 */
using System;
using System.IO;
using System.Net;
using System.Threading;
using System.Threading.Tasks;

using TaltaVik.Infrastructure;

namespace TaltaVik.Jobs
{
	internal sealed class DownloadApplicationFilesJob : IAsyncJob
	{
		internal static readonly string JobName = nameof(DownloadApplicationFilesJob);

		private const string _jobDescription = "Εφαρμογή";

		public string JobId { get => JobName; }

		public async Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default)
		{
			// A copy of the install file in the working directory counts as already present, so
			// the job succeeds without downloading. The download itself writes to the temporary
			// folder.
			if (File.Exists(AppConstants.PBSInstallFile))
			{
				return JobStatus.Success;
			}

			messageNotifier.Notify(_jobDescription, "Έναρξη λήψης εφαρμογής");

			if (!Directory.Exists(AppConstants.TemporaryFolder))
			{
				Directory.CreateDirectory(AppConstants.TemporaryFolder);
			}

			var fullPath = Path.Combine(AppConstants.TemporaryFolder, AppConstants.PBSInstallFile);
			int progressPrevious = -1;
			try
			{
				using var webClient = new WebClient();

				// Progress events can repeat a percentage. Comparing against the last value sent
				// means each percentage is reported once, and starting at -1 lets 0% through.
				webClient.DownloadProgressChanged += (sender, e) =>
				{
					if (progressPrevious != e.ProgressPercentage)
					{
						messageNotifier.Notify(_jobDescription, "Downloading", e.ProgressPercentage);
						progressPrevious = e.ProgressPercentage;
					}
				};

				// Cancelling the token calls CancelAsync, which makes the awaited download fail
				// with a RequestCanceled WebException. The registration is disposed before the
				// client, in reverse declaration order.
				using var registration = cancellationToken.Register(() => webClient.CancelAsync());

				await webClient.DownloadFileTaskAsync(new Uri(AppConstants.PBSUrlAddress), fullPath);
			}
			catch (WebException webex) when (webex.Status == WebExceptionStatus.RequestCanceled)
			{
				messageNotifier.Notify(_jobDescription, webex.Message);

				context.FailedMessage = $"Πρόβλημα στην λήψη της εφαρμογής με μήνυμα λάθους: {webex.Message}";
				return JobStatus.Failed;
			}
			catch (Exception ex)
			{
				messageNotifier.Notify(_jobDescription, ex.Message);

				context.FailedMessage = $"Πρόβλημα στην λήψη της εφαρμογής με μήνυμα λάθους: {ex.Message}";
				return JobStatus.Failed;
			}

			messageNotifier.Notify(_jobDescription, "Η λήψη της εφαρμογής ολοκληρώθηκε επιτυχώς");
			return JobStatus.Success;
		}
	}
}
