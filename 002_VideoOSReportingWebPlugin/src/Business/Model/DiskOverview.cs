/*
 * Describes one disk: its name, DiskCounter readings for media, other and free data, and instance
 * ids and names for write and read speed.
 */
using VideoOS.Reporting.Web.Plugin.Live;

namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    public class DiskOverview
    {
        public string DiskName { get; set; }
        public DiskCounter MediaDataUsed { get; set; }
        public DiskCounter OtherDataUsed { get; set; }
        public DiskCounter FreeData { get; set; }
        /// <summary>
        /// Total size comes twice: as a float with TotalDataSizeUnit, and as a long byte count in
        /// TotalSizeInBytes.
        /// </summary>
        public float TotalDataSize { get; set; }
        public Unit TotalDataSizeUnit { get; set; }
        public long TotalSizeInBytes { get; set; }
        public int DiskWriteSpeedInstanceId { get; set; }
        public string DiskWriteSpeedInstanceName { get; set; }
        public int DiskReadSpeedInstanceId { get; set; }
        public string DiskReadSpeedInstanceName { get; set; }

    }
}
