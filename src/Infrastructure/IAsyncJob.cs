using System.Threading;
using System.Threading.Tasks;

namespace TaltaVik.Infrastructure
{
    /// <summary>
    /// Represents a job that can be executed by the workflow processor.
    /// Implementations must provide a unique job identifier
    /// and execute asynchronously producing a success / failed status.
    /// </summary>
    internal interface IAsyncJob
    {
        /// <summary>Unique, stable identifier for the job.</summary>
        string JobId { get; }

        /// <summary>Execute the job. Should honor CancellationToken when possible.</summary>
        Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default(CancellationToken));
    }
}
