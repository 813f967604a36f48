// Stand-in for the outside database utilities library: its exceptions.
using System;
using System.Collections.Generic;

namespace VideoOS.Utilities.Database
{
    public class DatabaseError
    {
        public DatabaseError(int number, string message)
        {
            Number = number;
            Message = message;
        }

        public int Number { get; }
        public string Message { get; }
    }

    [Serializable]
    public class DatabaseException : Exception
    {
        public DatabaseException(string message, int errorCode, IList<DatabaseError> errors, Exception innerException = null) : base(message, innerException)
        {
            ErrorCode = errorCode;
            Errors = errors ?? new List<DatabaseError>();
        }

        public int ErrorCode { get; }
        public IList<DatabaseError> Errors { get; }
    }

    /// <summary>The user may not connect to SQL Server; not a DatabaseException.</summary>
    [Serializable]
    public class SqlPermissionOnConnectException : Exception
    {
        public SqlPermissionOnConnectException(string message, Exception innerException) : base(message, innerException)
        {
        }
    }
}
