/*
 * Describes one recording server: an Authorized flag, its id, name, host name, data collector id,
 * and instance ids for CPU and memory counters.
 */
using System;

namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    /// <summary>
    /// Our implementation of RecordingServer object
    /// </summary>
    public class RecorderOverview
    {
        public bool Authorized { get; set; }        // Was FQID authorized
        public Guid RecorderId { get; set; }
        public string Name { get; set; }
        public int DataCollectorId { get; set; }
        public string HostName { get; set; }
        public int CpuInstanceId { get; set; }
        public int MemoryInstanceId { get; set; }
    }
}
