using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;

namespace Server.UACParts
{
    /// <summary>
    /// Class for restoring of the Identity Server database
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Don't want to do this now")]
    public class RestoreConfigIdentityServerComponent : RestoreConfigComponentBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RestoreConfigIdentityServerComponent"/> class.
        /// </summary>
        /// <param name="serverLogic">The server logic.</param>
        /// <param name="sqlConnectionManager">The SQL connection.</param>
        public RestoreConfigIdentityServerComponent(ServerLogic serverLogic, ISqlConnectionManager sqlConnectionManager)
            : base(serverLogic, sqlConnectionManager, BackupResources.SurveillanceIdentityServerBackupFileName, "IdentityServer")
        {
        }

        /// <summary>
        /// Validates for restore.
        /// </summary>
        /// <param name="configData">The config data.</param>
        /// <param name="registeredServices">RegisteredServices service may be null</param>
        /// <param name="reportStatus">The report status.</param>
        /// <param name="abortRequested">The abort requested.</param>
        /// <returns></returns>
        public override RestoreValidationResult ValidateForRestore(string configData, IList<RegisteredService> registeredServices, ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            if (reportStatus == null)
            {
                throw new System.ArgumentNullException("reportStatus");
            }

            // No checks are made for this database, so validation always succeeds, and configData,
            // registeredServices and abortRequested are ignored.
            reportStatus(ComponentName, 100);
            return RestoreValidationResult.CreateSuccessResult();
        }

        /// <summary>
        /// Restores the specified path.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <param name="reportStatus">The report status.</param>
        /// <param name="abortRequested">The abort requested.</param>
        /// <returns></returns>
        public override RestoreComponentResult Restore(string path, ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            // Stored tasks are kept (deleteTasks false) when this database is restored, unlike the
            // Corporate restore.
            return RestoreInternal(path, reportStatus, false);
        }
    }
}
