/*
 * Two-valued result type for jobs, with a shared instance and a completed task for each outcome.
 */
using System.Threading.Tasks;

namespace TaltaVik.Infrastructure
{
    internal sealed class JobStatus
    {
        public static readonly JobStatus Success = new JobStatus(true);
        public static readonly JobStatus Failed = new JobStatus(false);
        /// <summary>
        /// Completed tasks built once, so a job that finishes synchronously can return one of
        /// these.
        /// </summary>
        public static readonly Task<JobStatus> SuccessTask = Task.FromResult(Success);
        public static readonly Task<JobStatus> FailedTask = Task.FromResult(Failed);
        private readonly bool _success;
        /// <summary>
        /// The private constructor limits instances to the two static fields.
        /// </summary>
        private JobStatus(bool success) { _success = success; }
        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            var other = obj as JobStatus;
            // Equality depends only on the success flag, so it holds even for a different instance
            // with the same flag.
            return other != null && other._success == _success;
        }

        public override int GetHashCode() => _success.GetHashCode();
        /// <summary>
        /// The static object.Equals handles nulls first, so null == null is true and null ==
        /// Success is false, then it calls the override.
        /// </summary>
        public static bool operator ==(JobStatus left, JobStatus right) => Equals(left, right);
        public static bool operator !=(JobStatus left, JobStatus right) => !Equals(left, right);
    }
}
