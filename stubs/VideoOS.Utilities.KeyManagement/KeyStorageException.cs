// Stand-in for the outside key management library: its exception and error codes.
using System;

namespace VideoOS.Utilities.KeyManagement
{
    public enum KeyStorageErrorCode
    {
        UNKNOWN,
        KEY_MISSING,
        NotFound,
        SecureStorageError
    }

    [Serializable]
    public class KeyStorageException : Exception
    {
        public KeyStorageException(KeyStorageErrorCode errorType, string message, Exception innerException = null) : base(message, innerException)
        {
            ErrorType = errorType;
        }

        public KeyStorageErrorCode ErrorType { get; }
    }
}
