using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;

namespace Server.UACParts
{
    /// <summary>
    /// Class for restoring the Corporate database
    /// </summary>
    [SuppressMessage("Microsoft.StyleCop.CSharp.MaintainabilityRules", "SA1402:FileMayOnlyContainASingleClass", Justification = "Don't want to do this now")]
    public class RestoreConfigCorporateComponent : RestoreConfigComponentBase
    {
        /// <summary>
        /// The name of the component.
        /// </summary>
        public const string Name = "Corporate";

        /// <summary>
        /// Initializes a new instance of the <see cref="RestoreConfigCorporateComponent"/> class.
        /// </summary>
        /// <param name="serverLogic">The server logic.</param>
        /// <param name="sqlConnectionManager">The SQL connection.</param>
        public RestoreConfigCorporateComponent(ServerLogic serverLogic, ISqlConnectionManager sqlConnectionManager)
            : base(serverLogic, sqlConnectionManager, BackupResources.SurveillanceBackupFileName, Name)
        {
        }

        /// <summary>
        /// Validates for restore.
        /// </summary>
        /// <param name="configData">The config data.</param>
        /// <param name="registeredServices">RegisteredServices from current backup or backup data.</param>
        /// <param name="reportStatus">The report status.</param>
        /// <param name="abortRequested">The abort requested.</param>
        /// <returns></returns>
        public override RestoreValidationResult ValidateForRestore(string configData, IList<RegisteredService> registeredServices, ReportComponentStatus reportStatus, AbortRequested abortRequested)
        {
            if (reportStatus == null)
            {
                throw new ArgumentNullException("reportStatus");
            }

            if (abortRequested == null)
            {
                throw new ArgumentNullException("abortRequested");
            }

            reportStatus(ComponentName, 0);

            // Abort is checked once, before the XML is read and the database queried; an abort is
            // reported with RestoreConfigError.None.
            if (abortRequested())
            {
                return RestoreValidationResult.CreateErrorResult(RestoreConfigError.None, "Corporate restore validation terminated due to an abort request.", null);
            }

            CorporateConfigData corporateConfigData = CorporateConfigData.ReadCorporateConfigDataFromXml(configData);
            string version = new CorporateSqlData(SqlConnectionManager).QueryVersion();
            // The backup can only be restored into a database of exactly the same version,
            // compared without regard to case.
            if (string.Compare(version, corporateConfigData.DBVersion, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return RestoreValidationResult.CreateErrorResult(RestoreConfigError.CorporateDatabaseVersionsDoesNotMatch, "Corporate version in target system ({0}) is different from the version in the backup ({1}).", new string[] { version, corporateConfigData.DBVersion });
            }

            // The backup must come from the same computer name as the current machine, compared
            // without regard to case.
            if (string.Compare(corporateConfigData.ComputerName, Environment.MachineName, StringComparison.OrdinalIgnoreCase) != 0)
            {
                return RestoreValidationResult.CreateErrorResult(RestoreConfigError.InstallationComputerDoesNotMatch, "Corporate in target system is installed on a different machine ({0}) than the source system ({1}).", new string[] { Environment.MachineName, corporateConfigData.ComputerName});
            }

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
            // Restoring Corporate also deletes any stored tasks (deleteTasks true).
            return RestoreInternal(path, reportStatus, true);
        }
    }
}
