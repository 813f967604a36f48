/*
 * A serializable exception type that adds nothing beyond the usual constructor set: empty, with a
 * message, with a message and inner exception, and the protected constructor that serialization
 * uses to rebuild it.
 */
using System;
using System.Runtime.Serialization;

namespace Server.UACParts
{
    [Serializable]
    public class RegistrationFailedException : Exception
    {
        public RegistrationFailedException()
        {
        }

        public RegistrationFailedException(string message) : base(message)
        {
        }

        public RegistrationFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected RegistrationFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
