/*
 * Recorder status queries: each data call takes a token, and some also take an array of device
 * ids. Abort cancels the service connection.
 */
namespace VideoOS.Reporting.Web.Plugin.Communication
{
    using System;
    using System.Xml.Serialization;

    using VideoOS.RecorderWebservice.Shared.Status2;

    public interface IRecorderStatusService2
    {
        Status GetCurrentDeviceStatus(string token, Guid[] deviceIds);

        AttachAndConnectionState GetRecorderStatus(string token);

        VideoDeviceStatistics[] GetVideoDeviceStatistics(string token, Guid[] deviceIds);

        void Abort();
    }
}
