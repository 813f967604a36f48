/*
 * Holds one device's status: id, name and storage and server names, an ErrorState, flags for
 * recording, motion, started, enabled and database repair or move in progress, a kbps value, frame
 * rates and video formats for live and recording streams, used space, and recorder and data
 * collector ids.
 */
using System;

namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    public class DeviceStatus
    {
        /// <summary>
        /// DeviceId can be set only through the constructor; every other property is open to
        /// callers.
        /// </summary>
        public Guid DeviceId { get; private set; }
        public string DeviceName { get; set; }
        public string RecordingStorageName { get; set; }
        public string RecordingServerName { get; set; }

        public ErrorState ErrorState { get; set; }
        public bool Recording { get; set; }
        public bool Motion { get; set; }
        public bool Started { get; set; }
        public bool Enabled { get; set; }
        public bool DbRepairInProgress { get; set; }
        public bool DbMoveInProgress { get; set; }

        public double KbpsValue { get; set; }
        public double DefaultLiveStreamFpsValue { get; set; }
        public double RecordingStreamFpsValue { get; set; }
        public VideoFormat DefaultLiveStreamFormat { get; set; }
        public VideoFormat RecordingStreamFormat { get; set; }

        public float UsedSpace { get; set; }
        public Live.Unit UsedSpaceUnit { get; set; }
        public ulong UsedSpaceInBytesRaw { get; set; }

        public string DeviceHostName { get; set; }
        public Guid RecorderId { get; set; }
        public int DataCollectorId { get; set; }

        public DeviceStatus(Guid deviceId)
        {
            DeviceId = deviceId;
        }
    }
}
