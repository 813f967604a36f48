// Stand-in for the outside management server client library: its exceptions.
using System;

namespace VideoOS.Management.VmoClient
{
    [Serializable]
    public class VmoException : Exception
    {
        public VmoException(string message, Exception innerException = null) : base(message, innerException)
        {
        }
    }

    [Serializable]
    public class VmoInsufficientPermissionsException : VmoException
    {
        public VmoInsufficientPermissionsException(string message) : base(message)
        {
        }
    }

    [Serializable]
    public class VmoUnauthorizedAccessException : VmoException
    {
        public VmoUnauthorizedAccessException(string message) : base(message)
        {
        }
    }
}
