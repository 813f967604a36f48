/*
 * Runs three stored procedures against the reporting database and turns their results into either
 * a single number or arrays of time-stamped samples. Each public method prepares a procedure,
 * binds its parameters, and then does one of two things: it reads one scalar, or it walks every
 * row of a reader and hands each row to a nested static binder that maps named columns onto a
 * model object. The two history methods pass the same minute offset to the procedure and to the
 * binder. The binder adds that offset to every collection time. Any SqlException goes to
 * MapException first.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Globalization;
using VideoOS.Management.Common.DataAccess;
using VideoOS.Reporting.Web.Plugin.Business.Model;

namespace VideoOS.Reporting.Web.Plugin.DataAccess
{
    internal class PerformanceCounterComponent : ReportingResourceComponent
    {
        public int GetMaxPhysicalMemory(int datacollectorId)
        {
            try
            {
                PrepareStoredProcedure("reporting_web_max_physical_memory");
                BindInt("@data_collector_id", datacollectorId);

                // Only the first column of the first row is used, parsed with the invariant
                // culture. Convert.ToInt32 gives 0 for a null scalar and throws
                // InvalidCastException for DBNull.
                return Convert.ToInt32(ExecuteScalar(), CultureInfo.InvariantCulture);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                // The inherited MapException throws the exception itself, so the bare rethrow
                // after it only runs if an override returns normally.
                MapException(ex);
                throw;
            }
        }

        public HistoryData[] GetHistoryData(Business.Model.Timescale timeScale, int instanceId, int offsetMinutes)
        {
            try
            {
                PrepareStoredProcedure("reporting_web_history_performance_data");
                BindEnumType("@time_scale", typeof(Business.Model.Timescale), timeScale);
                BindInt("@instance_id", instanceId);
                BindInt("@offset_minutes", offsetMinutes);

                // Rows are read to the end with no limit. An empty result gives an empty array,
                // not null.
                var reader = ExecuteReader();
                List<HistoryData> items = new List<HistoryData>();
                while (reader.Read())
                {
                    // Each sample's Time is the stored collection time shifted by offsetMinutes.
                    // For example, 08:00 with an offset of 60 becomes 09:00, and with -60 it
                    // becomes 07:00.
                    items.Add(HistoryDataColumns.Bind(reader, offsetMinutes));
                }
                return items.ToArray();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }
        public DiskHistoryData[] GetDiskHistoryData(Business.Model.Timescale timeScale, string driveName, Guid recorderId, int offsetMinutes, long maxValue)
        {
            try
            {
                PrepareStoredProcedure("reporting_web_history_performance_data_disk");
                BindEnumType("@time_scale", typeof(Business.Model.Timescale), timeScale);
                BindString("@disk_name", driveName, 100, false, System.Data.SqlDbType.NVarChar);
                // The recorder is bound as a GUID type here, while the drive name goes in as an
                // NVarChar of size 100.
                BindGuidType("@IDrecorder", recorderId);
                BindInt("@offset_minutes", offsetMinutes);
                BindLong("@max_value", maxValue);

                var reader = ExecuteReader();
                List<DiskHistoryData> items = new List<DiskHistoryData>();
                while (reader.Read())
                {
                    items.Add(DiskHistoryDataColumns.Bind(reader, offsetMinutes));
                }
                return items.ToArray();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }
        /// <summary>
        /// The column binders are static fields, so they are created once and shared by every call.
        /// </summary>
        private static class HistoryDataColumns
        {
            private static SqlColumnBinder CalculatedValue = new SqlColumnBinder("calculated_value");
            private static SqlColumnBinder CollectionTime = new SqlColumnBinder("collection_time");

            public static HistoryData Bind(System.Data.SqlClient.SqlDataReader reader, int offset)
            {
                var retVal = new HistoryData
                {
                    Value = CalculatedValue.GetDouble(reader),
                    Time = CollectionTime.GetDateTime(reader).AddMinutes(offset)
                };
                return retVal;
            }
        }

        private static class DiskHistoryDataColumns
        {
            private static SqlColumnBinder MediaBytes = new SqlColumnBinder("MediaBytes");
            private static SqlColumnBinder FreeBytes = new SqlColumnBinder("FreeBytes");
            private static SqlColumnBinder OtherBytes = new SqlColumnBinder("OtherBytes");
            private static SqlColumnBinder CollectionTime = new SqlColumnBinder("collection_time");

            public static DiskHistoryData Bind(System.Data.SqlClient.SqlDataReader reader, int offset)
            {
                // All three byte columns are read as doubles, not longs. The time gets the same
                // offset shift as in HistoryDataColumns.Bind.
                var mediaBytes = MediaBytes.GetDouble(reader);
                var freeBytes = FreeBytes.GetDouble(reader);
                var otherBytes = OtherBytes.GetDouble(reader);
                var time = CollectionTime.GetDateTime(reader).AddMinutes(offset);

                var retVal = new DiskHistoryData
                {
                    MediaBytes = mediaBytes,
                    FreeBytes = freeBytes,
                    OtherBytes = otherBytes,
                    Time = time
                };
                return retVal;
            }
        }
    }
}
