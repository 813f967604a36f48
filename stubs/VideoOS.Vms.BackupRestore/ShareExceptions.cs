// Stand-in for the outside backup/restore library: the exceptions of its share and SQL work.
using System;

namespace VideoOS.Vms.BackupRestore
{
    /// <summary>
    /// Six exception types, each only passing a message and an optional inner exception to
    /// Exception, with no members of their own.
    /// </summary>
    [Serializable]
    public class DeleteShareException : Exception
    {
        public DeleteShareException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    [Serializable]
    public class CreateShareException : Exception
    {
        public CreateShareException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    [Serializable]
    public class ShareNotAvailableException : Exception
    {
        public ShareNotAvailableException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    /// <summary>SQL Server runs as a local account, which cannot reach a share.</summary>
    [Serializable]
    public class SqlServerUseLocalUserAccountException : Exception
    {
        public SqlServerUseLocalUserAccountException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    [Serializable]
    public class ScriptingNotAvailableOnSqlServerException : Exception
    {
        public ScriptingNotAvailableOnSqlServerException(string message, Exception innerException = null) : base(message, innerException) { }
    }

    [Serializable]
    public class UnknownRestoreException : Exception
    {
        public UnknownRestoreException(string message, Exception innerException = null) : base(message, innerException) { }
    }
}
