// Stand-in for the outside recording server library: the data types of the status service
// (version 2).
using System;
using System.Xml.Serialization;

namespace VideoOS.RecorderWebservice.Shared.Status2
{
    [XmlType(Namespace = RecorderStatusService2.Namespace)]
    public class AttachAndConnectionState
    {
        public string ConnectionState { get; set; }
        public string AttachState { get; set; }
    }

    [XmlType(Namespace = RecorderStatusService2.Namespace)]
    public class Status
    {
        public CameraDeviceStatus[] CameraDeviceStatusArray { get; set; }
    }

    [XmlType(Namespace = RecorderStatusService2.Namespace)]
    public class CameraDeviceStatus
    {
        public Guid DeviceId { get; set; }
        public bool Enabled { get; set; }
        public bool Started { get; set; }
        public bool Error { get; set; }
        public bool Recording { get; set; }
        public bool Motion { get; set; }
        public bool DbMoveInProgress { get; set; }
        public bool DbRepairInProgress { get; set; }
    }

    [XmlType(Namespace = RecorderStatusService2.Namespace)]
    public class VideoDeviceStatistics
    {
        public Guid DeviceId { get; set; }
        public ulong UsedSpaceInBytes { get; set; }
        public VideoStreamStatistics[] VideoStreamStatisticsArray { get; set; }
    }

    [XmlType(Namespace = RecorderStatusService2.Namespace)]
    public class VideoStreamStatistics
    {
        /// <summary>The codec name, e.g. "JPEG" or "H264".</summary>
        public string VideoFormat { get; set; }
        /// <summary>Bytes per second.</summary>
        public ulong BPS { get; set; }
        public double FPS { get; set; }
        public bool LiveStreamDefault { get; set; }
        public bool RecordingStream { get; set; }
    }
}
