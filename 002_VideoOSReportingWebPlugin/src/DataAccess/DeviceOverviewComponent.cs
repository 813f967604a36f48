/*
 * Reads device overview rows and per-device instance ids from stored procedures and maps each row
 * into model objects. Every query method follows the same sequence on the inherited base: prepare
 * the named procedure, bind its single GUID parameter, execute a reader, then bind rows through a
 * nested static column map. The nested column classes hold one SqlColumnBinder per result column,
 * created once per type and shared by every call. A SqlException is passed to MapException and
 * then rethrown, so callers see the original exception unless MapException throws its own.
 */
using System;
using System.Data.SqlClient;
using System.Collections.Generic;
using VideoOS.Management.Common.DataAccess;
using VideoOS.Reporting.Web.Plugin.Business.Model;

namespace VideoOS.Reporting.Web.Plugin.DataAccess
{
    class DeviceOverviewComponent : ReportingResourceComponent
    {
        /// <summary>
        /// Gets the device overview for devices located in the recorder.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <returns></returns>
        public DeviceOverview[] GetDeviceOverviewByRecorder(Guid recorderId)
        {
            // The three overview methods differ only in procedure name and parameter name. Each
            // returns an empty array, not null, when the procedure yields no rows.
            try
            {
                this.PrepareStoredProcedure("reporting_web_device_overview_by_recorder_id");
                this.BindGuidType("@recorder_id", recorderId);

                SqlDataReader reader = this.ExecuteReader();

                List<DeviceOverview> devices = new List<DeviceOverview>();
                while (reader.Read())
                {
                    // Each Read advances one row, and Bind reads the current row's columns by
                    // name.
                    devices.Add(DeviceOverviewColumns.Bind(reader));
                }
                return devices.ToArray();
            }
            catch (SqlException ex)
            {
                // A bare throw keeps the original stack trace, whereas throw ex would reset it.
                MapException(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the device overview for devices located in the recorder with the specified group.
        /// </summary>
        /// <param name="groupId">The group id.</param>
        /// <returns></returns>
        public DeviceOverview[] GetDeviceOverviewByGroup(Guid groupId)
        {
            try
            {
                this.PrepareStoredProcedure("reporting_web_device_overview_by_group_id");
                // This procedure takes @device_group_id, not @group_id, and the bound name must
                // match the procedure's declaration.
                this.BindGuidType("@device_group_id", groupId);

                SqlDataReader reader = this.ExecuteReader();

                List<DeviceOverview> devices = new List<DeviceOverview>();
                while (reader.Read())
                {
                    devices.Add(DeviceOverviewColumns.Bind(reader));
                }
                return devices.ToArray();
            }
            catch (SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the device overview for devices located in the recorder with the specified device.
        /// </summary>
        /// <param name="deviceId">The device id.</param>
        /// <returns></returns>
        public DeviceOverview[] GetDeviceOverview(Guid deviceId)
        {
            try
            {
                // Although it takes one device id, this method returns an array like the other
                // overview methods.
                this.PrepareStoredProcedure("reporting_web_device_overview_by_device_id");
                this.BindGuidType("@device_id", deviceId);

                SqlDataReader reader = this.ExecuteReader();

                List<DeviceOverview> devices = new List<DeviceOverview>();
                while (reader.Read())
                {
                    devices.Add(DeviceOverviewColumns.Bind(reader));
                }
                return devices.ToArray();
            }
            catch (SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }

        /// <summary>
        /// Gets the device instance ids overview.
        /// </summary>
        /// <param name="deviceId">The device identifier.</param>
        /// <returns></returns>
        public DeviceInstancesOverview GetDeviceInstancesOverview(Guid deviceId)
        {
            try
            {
                this.PrepareStoredProcedure("reporting_web_device_instances");
                this.BindGuidType("@device_id", deviceId);

                SqlDataReader reader = this.ExecuteReader();

                // Only the first row is read. An empty result gives null, so callers must handle a
                // device with no instance row.
                if (!reader.Read())
                    return null;

                return DeviceInstancesOverviewColumns.Bind(reader);
            }
            catch (SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }

        /// <summary>
        /// These column names must match the result set of all three overview procedures, because
        /// the same Bind serves each of them.
        /// </summary>
        private static class DeviceOverviewColumns
        {
            private static SqlColumnBinder DeviceId = new SqlColumnBinder("DeviceId");
            private static SqlColumnBinder DeviceName = new SqlColumnBinder("DeviceName");
            private static SqlColumnBinder RecorderWebServerUri = new SqlColumnBinder("RecorderWebServerUri");
            private static SqlColumnBinder RecordingStorageName = new SqlColumnBinder("RecordingStorageName");
            private static SqlColumnBinder RecorderName = new SqlColumnBinder("RecorderName");
            private static SqlColumnBinder CameraHostName = new SqlColumnBinder("CameraHostName");
            private static SqlColumnBinder RecorderId = new SqlColumnBinder("RecorderId");
            private static SqlColumnBinder CollectorId = new SqlColumnBinder("CollectorId");

            /// <summary>
            /// Some result column names differ from the model: RecorderName fills
            /// RecordingServerName, CameraHostName fills DeviceHostName and CollectorId fills
            /// DataCollectorId. The two id columns are read as strings and converted to Guid.
            /// </summary>
            public static DeviceOverview Bind(SqlDataReader reader)
            {
                return new DeviceOverview
                {
                    DeviceId = DeviceId.GetStringAsGuid(reader),
                    DeviceName = DeviceName.GetString(reader),
                    RecorderWebserverUri = RecorderWebServerUri.GetString(reader),
                    RecordingStorageName = RecordingStorageName.GetString(reader),
                    RecordingServerName = RecorderName.GetString(reader),
                    DeviceHostName = CameraHostName.GetString(reader),
                    RecorderId = RecorderId.GetStringAsGuid(reader),
                    DataCollectorId = CollectorId.GetInt32(reader)
                };
            }
        }

        private static class DeviceInstancesOverviewColumns
        {
            /// <summary>
            /// Both ids are read with the GetInt32 overload that takes true and 0, unlike
            /// CollectorId above, which uses the single-argument form.
            /// </summary>
            private static SqlColumnBinder NetworkLoadInstanceId = new SqlColumnBinder("NetworkLoadInstanceId");
            private static SqlColumnBinder StorageUsageInstanceId = new SqlColumnBinder("StorageUsageInstanceId");

            public static DeviceInstancesOverview Bind(SqlDataReader reader)
            {
                return new DeviceInstancesOverview
                {
                    NetworkLoadInstanceId = NetworkLoadInstanceId.GetInt32(reader, true, 0),
                    StorageUsageInstanceId = StorageUsageInstanceId.GetInt32(reader, true, 0)
                };
            }
        }
    }
}
