// Stand-in for the outside backup/restore library: the SQL Server work on the management database.
using System;
using System.Collections.Generic;
using VideoOS.Utilities.Database;

namespace VideoOS.Vms.BackupRestore
{
    public class SqlServerInfo
    {
        public SqlServerInfo(string machineName, string serviceAccount)
        {
            MachineName = machineName;
            ServiceAccount = serviceAccount;
        }

        /// <summary>The machine SQL Server runs on.</summary>
        public string MachineName { get; }
        /// <summary>The account the SQL Server service runs as.</summary>
        public string ServiceAccount { get; }
    }

    public class CorporateSqlData
    {
        private readonly ISqlConnectionManager _sqlConnectionManager;

        public CorporateSqlData(ISqlConnectionManager sqlConnectionManager)
        {
            _sqlConnectionManager = sqlConnectionManager;
        }

        public SqlServerInfo SqlServiceAccount()
        {
            throw new NotImplementedException();
        }

        public string QueryVersion()
        {
            throw new NotImplementedException();
        }

        public void DoRestore(string backupFile, bool deleteTasks)
        {
            throw new NotImplementedException();
        }

        public IList<RegisteredService> GetRegisteredServices()
        {
            throw new NotImplementedException();
        }

        public void ImportRegisteredServices(IList<RegisteredService> registeredServices)
        {
            throw new NotImplementedException();
        }

        /// <summary>Lets SQL Server write a text file at the path (as its service account sees it).</summary>
        public void WriteToFile(string path, string text)
        {
            // A write through a share the service account may not use leaves no file.
            string localPath = DirectoryUtilities.LocalPath(path, SqlServiceAccount().ServiceAccount);
            if (localPath != null)
                System.IO.File.WriteAllText(localPath, text);
        }
    }
}
