/*
 * A serializable exception derived from InvalidOperationException, so handlers for that type also
 * catch it. The parameterless constructor supplies a fixed message about a connection string
 * missing from the registry.
 */
using System;
using System.Runtime.Serialization;

namespace Server.UACParts
{
    [Serializable]
    public class ConnectionStringNotFoundException : InvalidOperationException
    {
        public ConnectionStringNotFoundException() : base("Connection string was not found in registry.")
        {
        }

        public ConnectionStringNotFoundException(string message) : base(message)
        {
        }

        public ConnectionStringNotFoundException(string message, Exception exception) : base(message, exception)
        {
        }

        protected ConnectionStringNotFoundException(SerializationInfo info, StreamingContext context) : base(info, context)
        {
        }
    }
}
