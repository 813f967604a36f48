/*
 * Describes one server by id, name, type string and host name, with a data collector id and
 * instance ids for CPU and memory counters.
 */
using System;

namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    /// <summary>
    /// Our implementation of Management Server object
    /// </summary>
    public class ServerOverview
    {
        public Guid ServerId { get; set; }
        public string ServerName { get; set; }
        public int DataCollectorId { get; set; }
        public string ServerType { get; set; }
        public string HostName { get; set; }
        public int CpuInstanceId { get; set; }
        public int MemoryInstanceId { get; set; }
    }
}
