/*
 * Loads per-recorder details for the reporting web pages: the recorder's web address, its overview
 * row, and lists of its disks, network adapters and storages. Each public method prepares one
 * stored procedure, binds the recorder id, and reads the reader. Single-row methods return null
 * when nothing comes back. List methods return an array with one element per row, in reader order.
 * Nested static binder classes turn each row into a model object. The disk, adapter and storage
 * binders also pass byte or rate figures through DataUnitUtility.GetCalculatedUnit to get a
 * display value and unit, while keeping the unscaled number alongside. SqlExceptions pass through
 * MapException before being rethrown.
 */
using System;
using System.Collections.Generic;
using VideoOS.Management.Common.DataAccess;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Live;

namespace VideoOS.Reporting.Web.Plugin.DataAccess
{
    internal class RecorderOverviewComponent : ReportingResourceComponent
    {
        public string GetRecordingServerWebAddress(Guid recorderId)
        {
            try
            {
                PrepareStoredProcedure("reporting_web_recording_server_web_address");

                // This is the only method in the class that binds recorderId as a GUID type. The
                // other four send recorderId.ToString(), the 36-character hyphenated form, as an
                // NVarChar of size 100.
                BindGuidType("@recorder_id", recorderId);

                var reader = ExecuteReader();
                // With no row the method returns null. Otherwise only the first column of the
                // first row is read, and any further rows or columns are ignored.
                if (!reader.Read())
                {
                    return null;
                }

                // The cast throws if the first column comes back as something other than a string.
                return (string)reader[0];
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }

        public RecorderOverview GetRecorderOverview(Guid recorderId)
        {
            try
            {
                PrepareStoredProcedure("reporting_web_recorder_overview");
                BindString("@recorder_id", recorderId.ToString(), 100, false, System.Data.SqlDbType.NVarChar);

                var reader = ExecuteReader();
                // The null-on-empty rule matches GetRecordingServerWebAddress. Only the first row
                // is bound.
                if (!reader.Read())
                {
                    return null;
                }
                return RecorderOverviewColumns.Bind(reader);
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }

        public DiskOverview[] GetDiskOverview(Guid recorderId)
        {
            try
            {
                PrepareStoredProcedure("reporting_web_details_disks");
                BindString("@IDRecorder", recorderId.ToString(), 100, false, System.Data.SqlDbType.NVarChar);

                var reader = ExecuteReader();
                List<DiskOverview> items = new List<DiskOverview>();
                while (reader.Read())
                {
                    // Each row becomes one DiskOverview. The adapter and storage lists below
                    // follow the same loop.
                    items.Add(DiskOverviewColumns.Bind(reader));
                }
                return items.ToArray();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }

        public AdapterOverview[] GetAdapterOverview(Guid recorderId)
        {
            try
            {
                PrepareStoredProcedure("reporting_web_details_adapter");
                BindString("@IDRecorder", recorderId.ToString(), 100, false, System.Data.SqlDbType.NVarChar);

                var reader = ExecuteReader();
                List<AdapterOverview> items = new List<AdapterOverview>();
                while (reader.Read())
                {
                    items.Add(AdapterOverviewColumns.Bind(reader));
                }
                return items.ToArray();
            }
            catch (System.Data.SqlClient.SqlException ex)
            {
                MapException(ex);
                throw;
            }
        }

        public StorageOverview[] GetStorageOverview(Guid recorderId)
        {
            try
            {
                PrepareStoredProcedure("reporting_web_details_storages");
                BindString("@IDRecorder", recorderId.ToString(), 100, false, System.Data.SqlDbType.NVarChar);

                var reader = ExecuteReader();
                List<StorageOverview> items = new List<StorageOverview>();
                while (reader.Read())
                {
                    items.Add(StorageOverviewColumns.Bind(reader));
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
        /// IDRecorder arrives as a string and is read with GetStringAsGuid. The data collector id
        /// comes from the column named CollectorId, which differs from the DataCollectorId column
        /// used in ServerOverviewColumns.
        /// </summary>
        private static class RecorderOverviewColumns
        {
            private static SqlColumnBinder Name = new SqlColumnBinder("Name");
            private static SqlColumnBinder IDRecorder = new SqlColumnBinder("IDRecorder");
            private static SqlColumnBinder DataCollectorId = new SqlColumnBinder("CollectorId");
            private static SqlColumnBinder HostName = new SqlColumnBinder("HostName");
            private static SqlColumnBinder Authorized = new SqlColumnBinder("Authorized");
            private static SqlColumnBinder CpuInstanceId = new SqlColumnBinder("CpuInstanceId");
            private static SqlColumnBinder MemoryInstanceId = new SqlColumnBinder("MemoryInstanceId");

            public static RecorderOverview Bind(System.Data.SqlClient.SqlDataReader reader)
            {
                // Only the two instance ids use the three-argument form with 0. The other five
                // columns use the plain accessors.
                RecorderOverview retVal = new RecorderOverview()
                {
                    Name = Name.GetString(reader),
                    RecorderId = IDRecorder.GetStringAsGuid(reader),
                    DataCollectorId = DataCollectorId.GetInt32(reader),
                    HostName = HostName.GetString(reader),
                    Authorized = Authorized.GetBoolean(reader),
                    CpuInstanceId = CpuInstanceId.GetInt32(reader, true, 0),
                    MemoryInstanceId = MemoryInstanceId.GetInt32(reader, true, 0)
                };
                return retVal;
            }
        }
        private static class DiskOverviewColumns
        {
            private static SqlColumnBinder DriveName = new SqlColumnBinder("DriveName");
            private static SqlColumnBinder MediaDataUsed = new SqlColumnBinder("MediaDataUsed");
            private static SqlColumnBinder MediaDataUsedInstanceId = new SqlColumnBinder("MediaDataUsedInstanceId");
            private static SqlColumnBinder OtherDataUsed = new SqlColumnBinder("OtherDataUsed");
            private static SqlColumnBinder DiskOtherDataInstanceId = new SqlColumnBinder("DiskOtherDataInstanceId");
            private static SqlColumnBinder FreeData = new SqlColumnBinder("FreeData");
            private static SqlColumnBinder DiskFreeBytesInstanceId = new SqlColumnBinder("DiskFreeBytesInstanceId");
            private static SqlColumnBinder TotalSize = new SqlColumnBinder("TotalSize");
            private static SqlColumnBinder DiskWriteSpeedInstanceId = new SqlColumnBinder("DiskWriteSpeedInstanceId");
            private static SqlColumnBinder DiskWriteSpeedInstanceName = new SqlColumnBinder("DiskWriteSpeedInstanceName");
            private static SqlColumnBinder DiskReadSpeedInstanceId = new SqlColumnBinder("DiskReadSpeedInstanceId");
            private static SqlColumnBinder DiskReadSpeedInstanceName = new SqlColumnBinder("DiskReadSpeedInstanceName");
            public static DiskOverview Bind(System.Data.SqlClient.SqlDataReader reader)
            {
                // The three DiskCounter objects are created first because the steps below assign
                // into their members. Without them those assignments would hit null references.
                DiskOverview retVal = new DiskOverview()
                {
                    MediaDataUsed = new DiskCounter(),
                    OtherDataUsed = new DiskCounter(),
                    FreeData = new DiskCounter()
                };

                // Every column in this binder uses the three-argument form. Strings fall back to
                // "", byte counts to 0, and instance ids to -1.
                retVal.DiskName = DriveName.GetString(reader, true, "");

                var mediaDataUsed = MediaDataUsed.GetInt64(reader, true, 0);
                // Item1 of the tuple is the scaled value and Item2 the unit chosen from Bytes
                // through GB. Raw keeps the exact byte count, so callers can still compute with
                // bytes.
                var mdu = DataUnitUtility.GetCalculatedUnit(mediaDataUsed, new Unit[] { Unit.Bytes, Unit.KB, Unit.MB, Unit.GB }, 1024, 1024);
                retVal.MediaDataUsed.Raw = mediaDataUsed;
                retVal.MediaDataUsed.Unit = mdu.Item2;
                retVal.MediaDataUsed.Value = mdu.Item1;
                retVal.MediaDataUsed.InstanceId = MediaDataUsedInstanceId.GetInt32(reader, true, -1);

                var otherDataUsed = OtherDataUsed.GetInt64(reader, true, 0);
                var odu = DataUnitUtility.GetCalculatedUnit(otherDataUsed, new Unit[] { Unit.Bytes, Unit.KB, Unit.MB, Unit.GB }, 1024, 1024);
                retVal.OtherDataUsed.Raw = otherDataUsed;
                retVal.OtherDataUsed.Unit = odu.Item2;
                retVal.OtherDataUsed.Value = odu.Item1;
                retVal.OtherDataUsed.InstanceId = DiskOtherDataInstanceId.GetInt32(reader, true, -1);


                var freeData = FreeData.GetInt64(reader, true, 0);
                var fd = DataUnitUtility.GetCalculatedUnit(freeData, new Unit[] { Unit.Bytes, Unit.KB, Unit.MB, Unit.GB }, 1024, 1024);

                retVal.FreeData.Raw = freeData;
                retVal.FreeData.Unit = fd.Item2;
                retVal.FreeData.Value = fd.Item1;
                retVal.FreeData.InstanceId = DiskFreeBytesInstanceId.GetInt32(reader, true, -1);

                // TotalSize is not wrapped in a DiskCounter. Its value, unit and byte count go
                // into three separate DiskOverview fields, and it has no instance id.
                var totalSize = TotalSize.GetInt64(reader, true, 0);
                var td = DataUnitUtility.GetCalculatedUnit(totalSize, new Unit[] { Unit.Bytes, Unit.KB, Unit.MB, Unit.GB }, 1024, 1024);
                retVal.TotalDataSize = td.Item1;
                retVal.TotalDataSizeUnit = td.Item2;
                retVal.TotalSizeInBytes = totalSize;

                // The write and read speed counters carry both an instance id and an instance
                // name, unlike the three byte counters.
                retVal.DiskWriteSpeedInstanceId = DiskWriteSpeedInstanceId.GetInt32(reader, true, -1);
                retVal.DiskWriteSpeedInstanceName = DiskWriteSpeedInstanceName.GetString(reader, true, "");

                retVal.DiskReadSpeedInstanceId = DiskReadSpeedInstanceId.GetInt32(reader, true, -1);
                retVal.DiskReadSpeedInstanceName = DiskReadSpeedInstanceName.GetString(reader, true, "");
                return retVal;
            }
        }
        private static class AdapterOverviewColumns
        {
            private static SqlColumnBinder AdapterName = new SqlColumnBinder("AdapterName");
            private static SqlColumnBinder AdapterTotal = new SqlColumnBinder("AdapterTotal");
            private static SqlColumnBinder AdapterTotalInstanceId = new SqlColumnBinder("AdapterTotalInstanceId");
            private static SqlColumnBinder AdapterReceived = new SqlColumnBinder("AdapterReceived");
            private static SqlColumnBinder AdapterRecievedInstanceId = new SqlColumnBinder("AdapterReceivedInstanceId");
            private static SqlColumnBinder AdapterSent = new SqlColumnBinder("AdapterSent");
            private static SqlColumnBinder AdapterSentInstanceId = new SqlColumnBinder("AdapterSentInstanceId");

            public static AdapterOverview Bind(System.Data.SqlClient.SqlDataReader reader)
            {
                // The counters are created up front for the same reason as in
                // DiskOverviewColumns.Bind.
                AdapterOverview retVal = new AdapterOverview()
                {
                    AdapterTotal = new AdapterCounter(),
                    AdapterReceived = new AdapterCounter(),
                    AdapterSent = new AdapterCounter()
                };

                retVal.AdapterName = AdapterName.GetString(reader, true, "");

                // Adapter figures are doubles scaled over per-second units from BytesSec to MBSec,
                // with no GB step. Raw is set from the value exactly as read.
                var adapterTotal = AdapterTotal.GetDouble(reader, true, 0);
                retVal.AdapterTotal.Raw = adapterTotal;
                var at = DataUnitUtility.GetCalculatedUnit(adapterTotal, new Unit[] { Unit.BytesSec, Unit.KBSec, Unit.MBSec }, 1024, 1024);
                retVal.AdapterTotal.Unit = at.Item2;
                retVal.AdapterTotal.Value = at.Item1;
                // The instance id fallback passed here is 0, not the -1 used in
                // DiskOverviewColumns. Code comparing instance ids from both binders must allow
                // for this.
                retVal.AdapterTotal.InstanceId = AdapterTotalInstanceId.GetInt32(reader, true, 0);


                var adapterReceived = AdapterReceived.GetDouble(reader, true, 0);
                retVal.AdapterReceived.Raw = adapterReceived;

                var ar = DataUnitUtility.GetCalculatedUnit(adapterReceived, new Unit[] { Unit.BytesSec, Unit.KBSec, Unit.MBSec }, 1024, 1024);
                retVal.AdapterReceived.Unit = ar.Item2;
                retVal.AdapterReceived.Value = ar.Item1;
                retVal.AdapterReceived.InstanceId = AdapterRecievedInstanceId.GetInt32(reader, true, 0);


                var adapterSent = AdapterSent.GetDouble(reader, true, 0);
                retVal.AdapterSent.Raw = adapterSent;
                var asd = DataUnitUtility.GetCalculatedUnit(adapterSent, new Unit[] { Unit.BytesSec, Unit.KBSec, Unit.MBSec }, 1024, 1024);
                retVal.AdapterSent.Unit = asd.Item2;
                retVal.AdapterSent.Value = asd.Item1;
                retVal.AdapterSent.InstanceId = AdapterSentInstanceId.GetInt32(reader, true, 0);

                return retVal;
            }
        }

        private static class StorageOverviewColumns
        {
            private static SqlColumnBinder StorageId = new SqlColumnBinder("StorageId");
            private static SqlColumnBinder ArchiveId = new SqlColumnBinder("ArchiveId");
            private static SqlColumnBinder StorageName = new SqlColumnBinder("StorageName");
            private static SqlColumnBinder StoragePath = new SqlColumnBinder("StoragePath");
            private static SqlColumnBinder IsDefaultStorage = new SqlColumnBinder("IsDefaultStorage");
            private static SqlColumnBinder StorageSize = new SqlColumnBinder("StorageSize");
            private static SqlColumnBinder RetainDays = new SqlColumnBinder("RetainDays");
            private static SqlColumnBinder RecRetain = new SqlColumnBinder("RecRetain");
            private static SqlColumnBinder StorageUsed = new SqlColumnBinder("StorageUsed");
            private static SqlColumnBinder MaxRetain = new SqlColumnBinder("max_retain");
            private static SqlColumnBinder InstanceId = new SqlColumnBinder("instance_id");
            public static StorageOverview Bind(System.Data.SqlClient.SqlDataReader reader)
            {
                var retVal = new StorageOverview();


                // Only ArchiveId and the disk usage instance id use the three-argument form. The
                // other columns use the plain accessors.
                retVal.StorageId = StorageId.GetString(reader);
                retVal.ArchiveId = ArchiveId.GetString(reader, true, "");
                retVal.Name = StorageName.GetString(reader);
                retVal.Path = StoragePath.GetString(reader);
                retVal.IsDefault = IsDefaultStorage.GetBoolean(reader);

                // StorageSize is in megabytes: the unit list starts at MB, and SizeRaw multiplies
                // by 1024 twice, all in long arithmetic. For example, 500 becomes 524,288,000
                // bytes.
                var storageSize = StorageSize.GetInt64(reader);
                var ss = DataUnitUtility.GetCalculatedUnit(storageSize, new Unit[] { Unit.MB, Unit.GB, Unit.TB }, 1024, 1024);
                retVal.Size = ss.Item1;
                retVal.SizeUnit = ss.Item2;
                retVal.SizeRaw = storageSize * 1024 * 1024;

                retVal.RetainDays = RetainDays.GetInt32(reader);
                retVal.RecordingRetain = RecRetain.GetInt32(reader);

                long storageUsed = StorageUsed.GetInt64(reader);
                // StorageUsed is in bytes, unlike StorageSize, so its unit list starts at Bytes
                // and runs to TB.
                var su = DataUnitUtility.GetCalculatedUnit(storageUsed, new Unit[] { Unit.Bytes, Unit.KB, Unit.MB, Unit.GB, Unit.TB }, 1024, 1024);
                retVal.Used = su.Item1;
                retVal.UsedUnit = su.Item2;
                retVal.MaxRetain = MaxRetain.GetInt32(reader);
                retVal.DiskUsageInstanceId = InstanceId.GetInt32(reader, true, 0);

                // This must come after SizeRaw is set. The decimal cast keeps the fraction that
                // long division would drop, and the int cast truncates. For example, 262,144,000
                // used bytes over a SizeRaw of 524,288,000 gives 50, and a ratio of 0.999 gives
                // 99. A StorageSize of 0 makes the division throw DivideByZeroException.
                retVal.UsedPercent = (int)(storageUsed / (decimal)retVal.SizeRaw * 100);
                return retVal;
            }
        }
    }
}
