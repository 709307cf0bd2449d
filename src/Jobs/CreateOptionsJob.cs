/*
 * Writes options.json into the PBS subfolder of the installation path, built from an embedded
 * resource with the PC_NAME placeholder replaced by this machine's name.
 */
using System.Threading;
using System.Threading.Tasks;
using TaltaVik.Infrastructure;
using System.IO;
using System.Text;

namespace TaltaVik.Jobs
{
    internal sealed class CreateOptionsJob : IAsyncJob
    {
        internal static readonly string JobName = nameof(CreateOptionsJob);

        private const string _jobDescription = "Παραμετροποίηση";

        public string JobId => JobName;

        public Task<JobStatus> ExecuteAsync(SharedContext context, IMessageNotifier messageNotifier, CancellationToken cancellationToken = default)
        {
            try
            {
                messageNotifier.Notify(_jobDescription, "Δημιουργία παραμέτρων");
                var array = Properties.Resources.options;
                // The resource bytes are decoded as UTF-8 and every occurrence of PC_NAME is
                // replaced with Environment.MachineName.
                string txt = Encoding.UTF8.GetString(array).Replace("PC_NAME", System.Environment.MachineName);
                // WriteAllText overwrites an existing file and throws if the PBS folder is
                // missing; the catch then stores the message and returns Failed.
                File.WriteAllText(Path.Combine(context.InstallationPath, "PBS", "options.json"), txt);
                messageNotifier.Notify(_jobDescription, "Δημιουργία παραμέτρων ολοκληρώθηκε");
            }
            catch (System.Exception ex)
            {
                messageNotifier.NotifyError(_jobDescription, ex.Message);
                context.FailedMessage = ex.Message;
                return JobStatus.FailedTask;
            }

            return JobStatus.SuccessTask;
        }
    }
}
