/*
 * Gives static one-call access to the data-access components. Each method creates a new component
 * in a using block, forwards its arguments unchanged to one query method, and returns that result.
 * The component is disposed as soon as the call returns or throws. No state is kept between calls,
 * so the methods can be called in any order. Each call builds and disposes its own component.
 * DeviceStatusProvider uses the device-overview lookups both to build placeholder lists and to
 * feed its background status queries.
 */
using System;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.DataAccess;

namespace VideoOS.Reporting.Web.Plugin.Business
{
    public static class Database
    {
        /// <summary>
        /// Keyed by the int data-collector id rather than a Guid; the value comes straight from
        /// PerformanceCounterComponent, with nothing added here.
        /// </summary>
        public static int GetMaxPhysicalMemory(int dataCollectorId)
        {
            using (PerformanceCounterComponent performanceCounterComponent = new PerformanceCounterComponent())
            {
                return performanceCounterComponent.GetMaxPhysicalMemory(dataCollectorId);
            }
        }

        public static ServerOverview ServerOverview(Guid serverId)
        {
            using (ServerOverviewComponent serverOverviewComponent = new ServerOverviewComponent())
            {
                return serverOverviewComponent.GetServerOverview(serverId);
            }
        }

        public static RecorderOverview RecorderOverview(Guid recorderId)
        {
            using (RecorderOverviewComponent recorderOverviewComponent = new RecorderOverviewComponent())
            {
                return recorderOverviewComponent.GetRecorderOverview(recorderId);
            }
        }

        /// <summary>
        /// DiskOverview, AdapterOverview and StorageOverview each open their own
        /// RecorderOverviewComponent, so a page showing all three for one recorder creates and
        /// disposes three components.
        /// </summary>
        public static DiskOverview[] DiskOverview(Guid recorderId)
        {
            using (RecorderOverviewComponent recorderOverviewComponent = new RecorderOverviewComponent())
            {
                return recorderOverviewComponent.GetDiskOverview(recorderId);
            }
        }

        public static AdapterOverview[] AdapterOverview(Guid recorderId)
        {
            using (RecorderOverviewComponent recorderOverviewComponent = new RecorderOverviewComponent())
            {
                return recorderOverviewComponent.GetAdapterOverview(recorderId);
            }
        }

        public static StorageOverview[] StorageOverview(Guid recorderId)
        {
            using (RecorderOverviewComponent recorderOverviewComponent = new RecorderOverviewComponent())
            {
                return recorderOverviewComponent.GetStorageOverview(recorderId);
            }
        }

        /// <summary>
        /// timescale, instanceId and offsetMinutes pass through unchecked; any range rules belong
        /// to the component.
        /// </summary>
        public static HistoryData[] GetHistoryData(Timescale timescale, int instanceId, int offsetMinutes)
        {
            using (PerformanceCounterComponent performanceCounterComponent = new PerformanceCounterComponent())
            {
                return performanceCounterComponent.GetHistoryData(timescale, instanceId, offsetMinutes);
            }
        }

        /// <summary>
        /// driveName and recorderId together select the disk, and maxValue is forwarded as given,
        /// with no scaling here.
        /// </summary>
        public static DiskHistoryData[] GetDiskHistoryData(Timescale timescale, string driveName, Guid recorderId, int offsetMinutes, long maxValue)
        {
            using (PerformanceCounterComponent performanceCounterComponent = new PerformanceCounterComponent())
            {
                return performanceCounterComponent.GetDiskHistoryData(timescale, driveName, recorderId, offsetMinutes, maxValue);
            }
        }

        /// <summary>
        /// Returns the web-address of a recording server.
        /// </summary>
        internal static string GetRecordingServerWebAddress(Guid recorderId)
        {
            // The component's result is returned unchanged once the component has been disposed.
            using (RecorderOverviewComponent recorderOverviewComponent = new RecorderOverviewComponent())
            {
                return recorderOverviewComponent.GetRecordingServerWebAddress(recorderId);
            }
        }

        /// <summary>
        /// DeviceStatusProvider calls this both for placeholder lists and for background refreshes,
        /// and it iterates the returned array directly.
        /// </summary>
        internal static DeviceOverview[] GetDeviceOverviewByRecorderId(Guid recorderId)
        {
            using (DeviceOverviewComponent deviceOverviewComponent = new DeviceOverviewComponent())
            {
                return deviceOverviewComponent.GetDeviceOverviewByRecorder(recorderId);
            }
        }

        /// <summary>
        /// Same as the recorder lookup but scoped to a device group id; it feeds the group-keyed
        /// status cache.
        /// </summary>
        internal static DeviceOverview[] GetDeviceOverviewByGroupId(Guid groupId)
        {
            using (DeviceOverviewComponent deviceOverviewComponent = new DeviceOverviewComponent())
            {
                return deviceOverviewComponent.GetDeviceOverviewByGroup(groupId);
            }
        }

        /// <summary>
        /// Returns an array even for one device id, and DeviceStatusProvider builds one status for
        /// each element it contains.
        /// </summary>
        public static DeviceOverview[] GetDeviceOverview(Guid deviceId)
        {
            using (DeviceOverviewComponent deviceOverviewComponent = new DeviceOverviewComponent())
            {
                return deviceOverviewComponent.GetDeviceOverview(deviceId);
            }
        }

        public static DeviceInstancesOverview GetDeviceInstancesOverview(Guid deviceId)
        {
            using (DeviceOverviewComponent deviceOverviewComponent = new DeviceOverviewComponent())
            {
                return deviceOverviewComponent.GetDeviceInstancesOverview(deviceId);
            }
        }

        /// <summary>
        /// Returns the incidents for one failover server over the given timescale, both values
        /// forwarded unchanged to the incident component.
        /// </summary>
        public static FailoverIncident[] GetFailoverIncidents(Guid failoverServerId, Timescale timescale)
        {
            using (FailoverIncidenceComponent incidentComponent = new FailoverIncidenceComponent())
            {
                return incidentComponent.GetFailoverIncidentsByFailoverServer(failoverServerId, timescale);
            }
        }
    }
}
