/*
 * Sealed exception type for job failures, with the message, inner-exception and serialization
 * constructors of Exception.
 */
using System;
using System.Runtime.Serialization;


namespace TaltaVik.Infrastructure
{
    public sealed class JobException : Exception
    {
        public JobException() { }
        public JobException(string message) : base(message) { }
        public JobException(string message, Exception innerException) : base(message, innerException) { }
        public JobException(SerializationInfo info, StreamingContext context) : base(info, context) { }
    }
}
