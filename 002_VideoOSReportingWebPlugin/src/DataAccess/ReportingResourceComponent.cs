/*
 * Ties the data-access components to ConfigSettings.CorporateDBConnectionString and fills in the
 * base class's hooks. The logging and trace overrides do nothing and debug reports false, so the
 * base class logs nothing through them.
 */
using System;
using System.Data.SqlClient;
using VideoOS.Management.Common.DataAccess;
using VideoOS.Reporting.Web.Plugin.Settings;
namespace VideoOS.Reporting.Web.Plugin.DataAccess
{
    internal class ReportingResourceComponent : SqlResourceComponent
    {
        public ReportingResourceComponent() : base(ConfigSettings.CorporateDBConnectionString, 0, 0)
        {
        }
        protected override void MapException(SqlException ex)
        {
            // Throwing the caught exception here means the bare throw in each subclass's catch
            // block is never reached.
            throw ex;
        }
        protected override void AddLogEntryDatabaseConnectionLost()
        {
        }

        protected override bool IsDebugEnabled
        {
            get
            {
                return false;
            }
        }

        protected override void LogDebug(string entry)
        {
        }

        protected override void LogWarning(string entryFormat, params object[] args)
        {
        }

        protected override void Trace(Exception ex)
        {
        }

        protected override void Trace(string entry)
        {
        }
    }
}
