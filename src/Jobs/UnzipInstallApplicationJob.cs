/*
 * Unpacks the application package into a PBS folder under context.InstallationPath. The run is
 * reported as a new installation when that folder did not exist beforehand, and as an update
 * otherwise.
 */
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;

using TaltaVik.Infrastructure;

namespace TaltaVik.Jobs
{
	internal sealed class UnzipInstallApplicationJob : IAsyncJob
	{
		internal static readonly string JobName = nameof(UnzipInstallApplicationJob);

		public string JobId { get => JobName; }

		public Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default)
		{
			var applicationFolder = Path.Combine(context.InstallationPath, "PBS");
			var filepath = Path.Combine(AppConstants.TemporaryFolder, AppConstants.PBSInstallFile);

			// A package in the working directory overrides the copy in the temporary folder.
			if (File.Exists(AppConstants.PBSInstallFile))
            {
				filepath = AppConstants.PBSInstallFile;
			}

			var isNewInstallation = false;

			// isNewInstallation is decided here, before the folder is created, so the folder's
			// earlier existence determines the wording.
			if (!Directory.Exists(applicationFolder))
			{
				isNewInstallation = true;
				Directory.CreateDirectory(applicationFolder);
			}

			// A missing package throws JobException instead of returning a failed status, so the
			// caller must handle it.
			if (!File.Exists(filepath))
			{
				throw new JobException($"Application installation file does not exist. File: {filepath}");
			}

			messageNotifier.SetProgressStyle(ProgressBarStyle.Marquee);
			messageNotifier.Notify("Εφαρμογή", isNewInstallation ? "Έναρξη εγκατάστασης" : "Έναρξη επανενημέρωσης");

			try
			{
				ZipFile2.UnzipFile(filepath, applicationFolder);
			}
			catch (Exception e)
			{
				context.FailedMessage = e.Message;
				return JobStatus.FailedTask;
			}

			messageNotifier.Notify("Εφαρμογή", string.Empty, 0);
			messageNotifier.SetProgressStyle(ProgressBarStyle.Blocks);
			messageNotifier.Notify("Εφαρμογή", isNewInstallation ? "Η εγκατάσταση ολοκληρώθηκε" : "Η επανενημέρωση ολοκληρώθηκε");

			return JobStatus.SuccessTask;
		}
	}
}
