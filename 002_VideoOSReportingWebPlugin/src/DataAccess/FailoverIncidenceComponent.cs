/*
 * Fetches failover incidents for one failover server over a chosen period by calling a stored
 * procedure and mapping each row to a FailoverIncident. The Timescale enum is turned into the text
 * the procedure expects, the offset is fixed at zero, and rows are bound through a nested static
 * column map.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using VideoOS.Management.Common.DataAccess;
using VideoOS.Reporting.Web.Plugin.Business.Model;

namespace VideoOS.Reporting.Web.Plugin.DataAccess
{
    class FailoverIncidenceComponent : ReportingResourceComponent
    {
        /// <summary>
        /// Gets the failover incidents for the failover server.
        /// </summary>
        /// <param name="failoverServerId">The failover server identifier.</param>
        /// <param name="timeScale">The time scale.</param>
        /// <returns></returns>
        public FailoverIncident[] GetFailoverIncidentsByFailoverServer(Guid failoverServerId, Timescale timeScale)
        {
            try
            {
                this.PrepareStoredProcedure("reporting_web_query_failover_incidence");
                this.BindGuidType("@IDFailover", failoverServerId);
                // TranslateTimescale runs inside the try, but its NotImplementedException is not a
                // SqlException. It therefore skips MapException and reaches the caller directly.
                this.BindStringMax("@time_scale", TranslateTimescale(timeScale), false);
                // No offset parameter is exposed, so every query sends 0.
                this.BindInt("@time_offset", 0);

                SqlDataReader reader = this.ExecuteReader();

                List<FailoverIncident> failoverIncidents = new List<FailoverIncident>();
                while (reader.Read())
                {
                    failoverIncidents.Add(FailoverIncidentColumns.Bind(reader));
                }
                return failoverIncidents.ToArray();
            }
            catch (SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }

        /// <summary>
        /// Maps Day, Week and Month to their names. Any other Timescale value throws, so adding an
        /// enum member needs a matching case here.
        /// </summary>
        private static string TranslateTimescale(Timescale timescale)
        {
            switch (timescale)
            {
                case Timescale.Day:
                    return "Day";
                case Timescale.Month:
                    return "Month";
                case Timescale.Week:
                    return "Week";
                default:
                    throw new NotImplementedException("This timescale is not implemented");
            }
        }

        private static class FailoverIncidentColumns
        {
            private static SqlColumnBinder RecorderName = new SqlColumnBinder("RecorderName");
            private static SqlColumnBinder StartTime = new SqlColumnBinder("StartTime");
            private static SqlColumnBinder EndTime = new SqlColumnBinder("EndTime");

            public static FailoverIncident Bind(SqlDataReader reader)
            {
                // Each column is read with the overload that takes true and a value: "Not found"
                // for the name and DateTime.MinValue for both times.
                return new FailoverIncident
                {
                    RecorderName = RecorderName.GetString(reader, true, "Not found"),
                    StartTime = StartTime.GetDateTime(reader, true, DateTime.MinValue),
                    EndTime = EndTime.GetDateTime(reader, true, DateTime.MinValue)
                };
            }
        }
    }
}
