using System;
using VideoOS.Reporting.Web.Plugin.Business;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business.Model;

namespace VideoOS.Reporting.Web.Plugin.Live
{
    /// <summary>
    /// Gets the status for specified XProtect Database object
    /// </summary>
    public static class LiveStatusProvider
    {
        /// <summary>
        /// Get the recorder status for the recording server, connection to recording server
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <returns></returns>
        public static RecorderStatus GetRecorderStatus(Guid recorderId)
        {
            // Each call uses the shared service logger; the overloads taking a logger live in the
            // server and device status providers.
            return ServerStatusProvider.GetRecorderStatus(recorderId, ServiceLogger.Instance);
        }

        /// <summary>
        /// Get the failover status for the failover recording server, connection to recording server
        /// </summary>
        /// <param name="serverId">The failover server id (resource id in database)</param>
        /// <param name="hostName">The host name of the failover server</param>
        /// <returns></returns>
        public static FailoverStatus GetFailoverStatus(Guid serverId, string hostName)
        {
            return ServerStatusProvider.GetFailoverStatus(serverId, hostName, ServiceLogger.Instance);
        }

        /// <summary>
        /// Gets the device status by recorder.
        /// </summary>
        /// <param name="recorderId">The recorder id.</param>
        /// <returns></returns>
        public static DeviceStatusResult GetDeviceStatusByRecorder(Guid recorderId)
        {
            // The three device status lookups differ only in which identifier selects the devices:
            // recorder, camera group or camera.
            return DeviceStatusProvider.GetDeviceStatusByRecorderId(recorderId, ServiceLogger.Instance);
        }

        /// <summary>
        /// Gets the device status by camera group.
        /// </summary>
        /// <param name="cameraGroupId">The camera group id.</param>
        /// <returns></returns>
        public static DeviceStatusResult GetDeviceStatusByCameraGroup(Guid cameraGroupId)
        {
            return DeviceStatusProvider.GetDeviceStatusByCameraGroupId(cameraGroupId, ServiceLogger.Instance);
        }

        /// <summary>
        /// Gets the device status by camera.
        /// </summary>
        /// <param name="cameraId">The camera id.</param>
        /// <returns></returns>
        public static DeviceStatusResult GetDeviceStatusByCamera(Guid cameraId)
        {
            return DeviceStatusProvider.GetDeviceStatusByCameraId(cameraId, ServiceLogger.Instance);
        }
    }
}
