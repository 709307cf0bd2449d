/*
 * Kills every running process named PBS and waits for each one to exit, reporting a message before
 * and after each.
 */
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

using TaltaVik.Infrastructure;

namespace TaltaVik.Jobs
{
	internal sealed class KillProcessJob : IAsyncJob
	{
		internal static readonly string JobName = nameof(KillProcessJob);

		public string JobId { get => JobName; }

		/// <summary>
		/// Runs synchronously, so it returns the task-valued JobStatus members. An exception on any
		/// process stops the loop and is reported as FailedTask with its message.
		/// </summary>
		public Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default)
		{
			try
			{
				var processes = Process.GetProcessesByName("PBS");

				foreach (var process in processes)
				{
					messageNotifier.Notify("Εφαρμογή", "Διακοπή εκτέλεσης εφαρμογής PBS");

					process.Kill();
					process.WaitForExit();

					messageNotifier.Notify("Εφαρμογή", "Η διακοπή επιτεύχθηκε");
				}

			}
			catch (System.Exception ex)
			{
				messageNotifier.NotifyError("Εφαρμογή", ex.Message);

				context.FailedMessage = ex.Message;
				return JobStatus.FailedTask;
			}

			return JobStatus.SuccessTask;
		}

	}
}
