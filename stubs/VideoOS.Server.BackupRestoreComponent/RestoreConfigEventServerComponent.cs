// Stand-in for the outside event server backup/restore component: restores the event server's database.
using System;
using System.Collections.Generic;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server.BackupRestoreComponent.EventServer.Restore
{
    public class RestoreConfigEventServerComponent : IConfigRestore
    {
        public string ComponentName => "EventServer";

        public RestoreValidationResult ValidateForRestore(string configData, IList<RegisteredService> registeredServices, ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            throw new NotImplementedException();
        }

        public RestoreComponentResult Restore(string path, ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            throw new NotImplementedException();
        }

        public bool StopServices(ReportComponentStatus reportStatus)
        {
            throw new NotImplementedException();
        }

        public bool StartServices(ReportComponentStatus reportStatus)
        {
            throw new NotImplementedException();
        }

        public string[] GetServiceAccounts(IList<RegisteredService> registeredServices)
        {
            throw new NotImplementedException();
        }
    }
}
