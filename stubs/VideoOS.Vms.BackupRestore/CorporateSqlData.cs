// Stand-in for the outside backup/restore library: the SQL Server work on the management database,
// done on the SQL Server stand-in (VideoOS.Utilities.Database.SqlServer): its "Version", its
// "RegisteredServices" and its "Tasks".
using System;
using System.Collections.Generic;
using Newtonsoft.Json.Linq;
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
            JObject server = SqlServer.Read();
            return new SqlServerInfo((string)server["MachineName"] ?? Environment.MachineName, (string)server["ServiceAccount"]);
        }

        public string QueryVersion()
        {
            return (string)SqlServer.Database(_sqlConnectionManager.DatabaseName)["Version"];
        }

        /// <summary>Restores the database from the backup file, as SQL Server reads it; deleteTasks drops its stored tasks.</summary>
        public void DoRestore(string backupFile, bool deleteTasks)
        {
            SqlServer.Restore(_sqlConnectionManager.DatabaseName, backupFile);
            if (deleteTasks)
                SqlServer.Change(_sqlConnectionManager.DatabaseName, database => database.Remove("Tasks"));
        }

        public IList<RegisteredService> GetRegisteredServices()
        {
            return SqlServer.Table(SqlServer.Database(_sqlConnectionManager.DatabaseName), "RegisteredServices").ToObject<List<RegisteredService>>();
        }

        /// <summary>The registered services of the database become these.</summary>
        public void ImportRegisteredServices(IList<RegisteredService> registeredServices)
        {
            SqlServer.Change(_sqlConnectionManager.DatabaseName, database => database["RegisteredServices"] = JArray.FromObject(registeredServices));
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
