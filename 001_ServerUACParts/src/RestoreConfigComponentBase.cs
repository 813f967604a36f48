using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.IO;
using System.ServiceProcess;
using VideoOS.Common.Integration;
using VideoOS.Management.Common;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;

namespace Server.UACParts
{
    /// <summary>
    /// Base class used for restoring of a specific database.
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Don't want to do this now")]
    public abstract class RestoreConfigComponentBase : IConfigRestore
    {
        private readonly ServerLogic _serverLogic;
        private readonly string _backupFileName;

        /// <summary>
        /// Initializes a new instance of the <see cref="RestoreConfigComponentBase"/> class.
        /// </summary>
        /// <param name="serverLogic">The server logic.</param>
        /// <param name="sqlConnectionManager">The SQL connectionManager.</param>
        /// <param name="backupFileName">Name of the backup file.</param>
        /// <param name="componentName">Name of the component.</param>
        protected RestoreConfigComponentBase(ServerLogic serverLogic, ISqlConnectionManager sqlConnectionManager, string backupFileName, string componentName)
        {
            SqlConnectionManager = sqlConnectionManager;
            _serverLogic = serverLogic;
            _backupFileName = backupFileName;
            ComponentName = componentName;
        }

        /// <summary>
        /// Gets the SQL connection manager.
        /// </summary>
        protected ISqlConnectionManager SqlConnectionManager { get; }

        /// <summary>
        /// Gets the name of the component.
        /// </summary>
        public string ComponentName { get; }

        /// <summary>
        /// Do validation for restore
        /// </summary>
        /// <param name="configData">Configuration data from backup.</param>
        /// <param name="registeredServices">Registered services from current backup or backup data.</param>
        /// <param name="reportStatus">Method for reporting progress.</param>
        /// <param name="abortRequested">Method for determining if abort is requested.</param>
        /// <returns></returns>
        public abstract RestoreValidationResult ValidateForRestore(string configData, IList<RegisteredService> registeredServices, ReportComponentStatus reportStatus, AbortRequested abortRequested);

        /// <summary>
        /// Restore the backup from the path.
        /// </summary>
        /// <param name="path">Path to restore backup from.</param>
        /// <param name="reportStatus">Method for reporting progress.</param>
        /// <param name="abortRequested">Method for determining if abort is requested.</param>
        /// <returns></returns>
        public abstract RestoreComponentResult Restore(string path, ReportComponentStatus reportStatus, AbortRequested abortRequested);

        /// <summary>
        /// Perform restore operation for the component.
        /// </summary>
        /// <param name="path">Path to restore backup from.</param>
        /// <param name="reportStatus">Method for reporting progress.</param>
        /// <param name="deleteTasks">If true delete any stored tasks.</param>
        /// <returns>Result from the restore</returns>
        internal RestoreComponentResult RestoreInternal(string path, ReportComponentStatus reportStatus, bool deleteTasks)
        {
            if (reportStatus == null)
            {
                throw new ArgumentNullException("reportStatus");
            }

            reportStatus(ComponentName, 0);
            CorporateSqlData corporateSqlData = new CorporateSqlData(SqlConnectionManager);
            SqlServerInfo sqlServerInfo;
            try
            {
                // The SQL service account lookup also serves as the connection check, so
                // permission and connection failures are turned into results here before any
                // restore is tried.
                sqlServerInfo = corporateSqlData.SqlServiceAccount();
            }
            catch (SqlPermissionOnConnectException ex)
            {
                // The inner exception's message is used here, unlike the other branches; this
                // assumes the exception always has an inner exception.
                return RestoreComponentResult.CreateErrorResult(RestoreConfigError.MissingSqlPermissionToConnect, ex.InnerException.Message, null, ex);
            }
            catch (DatabaseException ex)
            {
                return RestoreComponentResult.CreateErrorResult(RestoreConfigError.GenericError, ex.Message, null, ex);
            }

            // When SQL Server runs on another machine it cannot read the local folder, so the
            // backup is read through the restore share on this machine instead.
            if (string.Compare(sqlServerInfo.MachineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                path = Path.Combine("\\\\" + Environment.MachineName, BackupResources.RestoreShareName);
            }

            try
            {
                corporateSqlData.DoRestore(Path.Combine(path, _backupFileName), deleteTasks);
            }
            catch (DatabaseException ex)
            {
                // Only the first error whose number is listed decides the result; any other errors
                // fall through to the generic error below.
                foreach (DatabaseError error in ex.Errors)
                {
                    switch (error.Number)
                    {
                        case 121: // The semaphore timeout period has expired
                            return RestoreComponentResult.CreateErrorResult(RestoreConfigError.BackupAndRestoreDoNotCommunicate, ex.Message, null, ex);
                        case 262: // Cannot connect to SQL. Possibly because of permissions missing
                            return RestoreComponentResult.CreateErrorResult(RestoreConfigError.MissingSqlPermissionToConnect, ex.Message, null, ex);
                        case 5133: // Failed during restoring the database
                            return RestoreComponentResult.CreateErrorResult(RestoreConfigError.FailedToRestoreDatabase, ex.Message, null, ex); 
                    }
                }

                return RestoreComponentResult.CreateErrorResult(RestoreConfigError.GenericError, ex.Message, null, ex);
            }
            catch (SqlPermissionOnConnectException ex)
            {
                return RestoreComponentResult.CreateErrorResult(RestoreConfigError.MissingSqlPermission, ex.Message, null, ex);
            }

            // 100 is reported only on success; every error path returns without a final progress
            // report.
            reportStatus(ComponentName, 100);
            return RestoreComponentResult.CreateSuccessResult();
        }

        /// <summary>
        /// Stop any services before backup is performed.
        /// </summary>
        /// <param name="reportStatus">Method for reporting progress.</param>
        /// <returns></returns>
        public bool StopServices(ReportComponentStatus reportStatus)
        {
            if (reportStatus == null)
            {
                throw new ArgumentNullException("reportStatus");
            }

            // The service is stopped before the websites, and StartServices starts them in the
            // same order; progress goes 0, 50, 100.
            reportStatus(ComponentName, 0);
            _serverLogic.StopService(true);
            reportStatus(ComponentName, 50);
            AppMain.StopWebsites(true);
            reportStatus(ComponentName, 100);
            return true;
        }

        /// <summary>
        /// Start any services after backup is performed.
        /// </summary>
        /// <param name="reportStatus">Method for reporting progress.</param>
        /// <returns></returns>
        public bool StartServices(ReportComponentStatus reportStatus)
        {
            if (reportStatus == null)
            {
                throw new ArgumentNullException("reportStatus");
            }

            reportStatus(ComponentName, 0);
            _serverLogic.StartService(true);
            reportStatus(ComponentName, 50);
            AppMain.StartWebsites(true);
            reportStatus(ComponentName, 100);
            return true;
        }

        /// <summary>
        /// Get the service accounts used on the machine
        /// </summary>
        /// <param name="registeredServices"></param>
        /// <returns>An array of service account names</returns>
        public string[] GetServiceAccounts(IList<RegisteredService> registeredServices)
        {
            List<string> serviceAccounts = new List<string>();
            string serviceAccount = string.Empty;

            // Add the ManagementServer account if it is installed
            if (AppMain.ManagementServerServiceInstalled())
            {
                using (ServiceController serviceController = new ServiceController(OemResources.Instance.Server.ServiceName))
                {
                    string serviceName = serviceController.ServiceName;

                    // The account a Windows service runs as is stored in the ObjectName value of
                    // its registry key; a missing or blank value adds nothing.
                    serviceAccount = Microsoft.Win32.Registry.GetValue(
                        string.Format(CultureInfo.InvariantCulture,
                            @"HKEY_LOCAL_MACHINE\SYSTEM\CurrentControlSet\Services\{0}",
                            serviceName), "ObjectName", null) as string;
                    if (!string.IsNullOrWhiteSpace(serviceAccount))
                    {
                        serviceAccounts.Add(serviceAccount);
                    }
                }
            }

            // Add the pool account if it is set
            string websiteName = Microsoft.Win32.Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Installation\Server", "WebSiteName", null) as string;
            if (!string.IsNullOrEmpty(websiteName))
            {
                string poolAccount = string.Empty;

                using (Microsoft.Web.Administration.ServerManager serverManager = new Microsoft.Web.Administration.ServerManager())
                {
                    // This assumes the site has a "/ManagementServer" application and that its
                    // pool exists; other identity types add no account.
                    string appPoolName = serverManager.Sites[websiteName].Applications["/ManagementServer"].ApplicationPoolName;
                    if (serverManager.ApplicationPools[appPoolName].ProcessModel.IdentityType == Microsoft.Web.Administration.ProcessModelIdentityType.SpecificUser)
                    {
                        poolAccount = serverManager.ApplicationPools[appPoolName].ProcessModel.UserName;
                    }
                    else if (serverManager.ApplicationPools[appPoolName].ProcessModel.IdentityType == Microsoft.Web.Administration.ProcessModelIdentityType.NetworkService)
                    {
                        // Network Service is turned into its localized NT account name by its
                        // well-known SID, so the name does not depend on the OS language.
                        poolAccount = new System.Security.Principal.SecurityIdentifier(System.Security.Principal.WellKnownSidType.NetworkServiceSid, null).Translate(typeof(System.Security.Principal.NTAccount)).Value;
                    }
                }

                if (!string.IsNullOrWhiteSpace(poolAccount))
                {
                    serviceAccounts.Add(poolAccount);
                }
            }

            return serviceAccounts.ToArray();
        }
    }
}
