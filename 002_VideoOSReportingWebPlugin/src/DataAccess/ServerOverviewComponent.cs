/*
 * Fetches one server's overview by running reporting_web_non_recorder_overview with the server id
 * and mapping the first returned row onto a ServerOverview through the nested binder. It returns
 * null when no row comes back, and SqlExceptions go through MapException as in the other
 * components.
 */
using System;
using System.Data.SqlClient;
using VideoOS.Management.Common.DataAccess;
using VideoOS.Reporting.Web.Plugin.Business.Model;

namespace VideoOS.Reporting.Web.Plugin.DataAccess
{
    internal class ServerOverviewComponent : ReportingResourceComponent
    {
        public ServerOverview GetServerOverview(Guid serverId)
        {
            try
            {
                PrepareStoredProcedure("reporting_web_non_recorder_overview");
                // The id is sent as its ToString() form in an NVarChar of size 100, the same way
                // the recorder overview procedures receive theirs.
                BindString("@server_id", serverId.ToString(), 100, false, System.Data.SqlDbType.NVarChar);

                var reader = ExecuteReader();
                // Only the first row is bound. Any further rows are ignored.
                if (!reader.Read())
                {
                    return null;
                }
                return ServerOverviewColumns.Bind(reader);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }

        /// <summary>
        /// Column names differ from RecorderOverviewColumns: DataCollectorId instead of
        /// CollectorId, and ServerName instead of Name. IDServer is read as a string and converted
        /// with GetStringAsGuid. Only the two instance ids use the three-argument form with 0, and
        /// every other column uses a plain accessor.
        /// </summary>
        private static class ServerOverviewColumns
        {
            private static SqlColumnBinder IDServer = new SqlColumnBinder("IDServer");
            private static SqlColumnBinder DataCollectorId = new SqlColumnBinder("DataCollectorId");
            private static SqlColumnBinder Type = new SqlColumnBinder("ServerType");
            private static SqlColumnBinder ServerName = new SqlColumnBinder("ServerName");
            private static SqlColumnBinder HostName = new SqlColumnBinder("HostName");
            private static SqlColumnBinder CpuInstanceId = new SqlColumnBinder("CpuInstanceId");
            private static SqlColumnBinder MemoryInstanceId = new SqlColumnBinder("MemoryInstanceId");

            public static ServerOverview Bind(System.Data.SqlClient.SqlDataReader reader)
            {
                return new ServerOverview
                {
                    ServerId = IDServer.GetStringAsGuid(reader),
                    DataCollectorId = DataCollectorId.GetInt32(reader),
                    ServerType = Type.GetString(reader),
                    ServerName = ServerName.GetString(reader),
                    HostName = HostName.GetString(reader),
                    CpuInstanceId = CpuInstanceId.GetInt32(reader, true, 0),
                    MemoryInstanceId = MemoryInstanceId.GetInt32(reader, true, 0),
                };
            }
        }
    }
}
