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
    public class ConnectionFailedException : Exception
    {
        public ConnectionFailedException()
        {
        }

        public ConnectionFailedException(string message) : base(message)
        {
        }

        public ConnectionFailedException(string message, Exception innerException) : base(message, innerException)
        {
        }

        protected ConnectionFailedException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
