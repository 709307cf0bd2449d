/*
 * Property bag that jobs share during a run. It keeps its values in a concurrent dictionary keyed
 * by the property name, so threads can read and write without extra locking.
 */
using System.Collections.Concurrent;

namespace TaltaVik.Infrastructure
{
    internal sealed class SharedContext
    {
        /// <summary>
        /// Keys are the property names, given through nameof, so each property maps to its own
        /// slot.
        /// </summary>
        private readonly ConcurrentDictionary<string, object> _data = new ConcurrentDictionary<string, object>();

        public string ConnectionString
        {
            get
            {
                object v;
                _data.TryGetValue(nameof(ConnectionString), out v);
                // Returns null when the key was never set, when it was set to null, or when the
                // stored value is not a string.
                return v as string;
            }
            set { _data[nameof(ConnectionString)] = value; }
        }

        public string InstallationPath
        {
            get
            {
                object v;
                _data.TryGetValue(nameof(InstallationPath), out v);
                return v as string;
            }
            set { _data[nameof(InstallationPath)] = value; }
        }

        public string FailedMessage
        {
            get
            {
                object v;
                _data.TryGetValue(nameof(FailedMessage), out v);
                return v as string;
            }
            set { _data[nameof(FailedMessage)] = value; }
        }
    }
}
