// Stand-in for the outside event server backup/restore component: restores the event server's
// database "EventServer" (which the event server makes when it first starts) on the SQL Server
// stand-in from the backup's "EventServer.bak". The event server's service is not controlled
// here; its account is the one the registry names for the service "EventServer".
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server.BackupRestoreComponent.EventServer.Restore
{
    public class RestoreConfigEventServerComponent : IConfigRestore
    {
        private const string DatabaseName = "EventServer";
        private const string BackupFileName = "EventServer.bak";

        public string ComponentName => "EventServer";

        public RestoreValidationResult ValidateForRestore(string configData, IList<RegisteredService> registeredServices, ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            if (abortRequested())
                return RestoreValidationResult.CreateErrorResult(RestoreConfigError.None, "Event server restore validation terminated due to an abort request.", null);
            reportStatus(ComponentName, 100);
            return RestoreValidationResult.CreateSuccessResult();
        }

        public RestoreComponentResult Restore(string path, ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            if (!SqlServer.Exists(DatabaseName))
                return RestoreComponentResult.CreateErrorResult(RestoreConfigError.SQL_DATABASE_NOT_FOUND, "The event server database {0} was not found.", new[] { DatabaseName }, null);
            string backupFile = Path.Combine(path, BackupFileName);
            if (!File.Exists(backupFile))
                return RestoreComponentResult.CreateErrorResult(RestoreConfigError.FILE_NOT_FOUND_ERROR, "The backup holds no event server database ({0}).", new[] { backupFile }, null);
            SqlServer.Restore(DatabaseName, backupFile);
            reportStatus(ComponentName, 100);
            return RestoreComponentResult.CreateSuccessResult();
        }

        public bool StopServices(ReportComponentStatus reportStatus)
        {
            reportStatus(ComponentName, 100);
            return true;
        }

        public bool StartServices(ReportComponentStatus reportStatus)
        {
            reportStatus(ComponentName, 100);
            return true;
        }

        public string[] GetServiceAccounts(IList<RegisteredService> registeredServices)
        {
            string account = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\EventServer", "ObjectName", null) as string;
            return string.IsNullOrWhiteSpace(account) ? new string[0] : new[] { account };
        }
    }
}
