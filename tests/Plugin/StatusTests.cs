using System;
using System.Linq;
using System.Net;
using Tests.UACParts;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Communication;
using VideoOS.Reporting.Web.Plugin.Live;
using Xunit;
using static Tests.Plugin.PluginStandIns;

namespace Tests.Plugin
{
    [Collection("StandInState")]
    public class StatusTests
    {
        public StatusTests()
        {
            _ = Port;
        }

        /// <summary>
        /// One failover server on localhost; only its connection status changes between writes.
        /// </summary>
        private static string Failover(string connectStatus) =>
            "<FailoverServers><FailoverServer Host='localhost' ConnectStatus='" + connectStatus + "' Status='Running' WatchingState='Watching' /></FailoverServers>";

        [Fact]
        public void FailoverStatus_IsUnknownFirstThenRefreshedWhenStaleAndPurgedWhenUnused()
        {
            using (new StandInState())
            {
                Write("FailoverServers.xml", Failover("Connected"));
                Guid serverId = Guid.NewGuid();
                // The first read for a server returns an Unknown placeholder and starts a fetch.
                Assert.True(LiveStatusProvider.GetFailoverStatus(serverId, "localhost").Unknown);
                var status = WaitFor(() => LiveStatusProvider.GetFailoverStatus(serverId, "localhost"), s => !s.Unknown);
                Assert.Equal(new object[] { ConnectStatus.Connected, ServiceStatus.Running, WatchingState.Watching }, new object[] { status.ConnectStatus, status.ServiceStatus, status.WatchingState });

                // The provider's private static cache, reached by reflection so that its entries
                // can be backdated.
                var cache = Field(typeof(ServerStatusProvider), "FailoverStatusCacheDic");
                Write("FailoverServers.xml", Failover("Reconnecting"));
                // At 11 seconds old the entry is stale. The next read still returns the cached
                // Connected while it refreshes, and a later read sees Reconnecting.
                Age(cache, serverId, TimeSpan.FromSeconds(11));
                Assert.Equal(ConnectStatus.Connected, LiveStatusProvider.GetFailoverStatus(serverId, "localhost").ConnectStatus);
                WaitFor(() => LiveStatusProvider.GetFailoverStatus(serverId, "localhost"), s => s.ConnectStatus == ConnectStatus.Reconnecting);

                // Ages the entry to 101 seconds. After reads for another server, this server reads
                // Unknown again, because its aged entry was dropped.
                Age(cache, serverId, TimeSpan.FromSeconds(101));
                Guid unknownServer = Guid.NewGuid();
                LiveStatusProvider.GetFailoverStatus(unknownServer, "no-such-host");
                // A host that can't be reached ends up marked ServerUnavailable.
                WaitFor(() => LiveStatusProvider.GetFailoverStatus(unknownServer, "no-such-host"), s => s.ServerUnavailable);
                Assert.True(LiveStatusProvider.GetFailoverStatus(serverId, "localhost").Unknown);
            }
        }

        [Fact]
        public void DeviceStatusByRecorder_IsSeededFromSqlServerThenFilledInFromTheRecorder()
        {
            using (ReportingState())
            {
                Guid recorder = new Guid("6f1c4a52-0c57-4e2b-9d64-1a9a5d3c0010");
                // The first read lists the recorder's cameras from SQL Server, each StatusUnknown
                // until the recorder answers.
                var seeded = LiveStatusProvider.GetDeviceStatusByRecorder(recorder).DeviceStatus;
                Assert.Equal(new[] { "Camera 1", "Camera 2" }, seeded.Select(s => s.DeviceName));
                Assert.All(seeded, s => Assert.Equal(ErrorState.StatusUnknown, s.ErrorState));

                var cache = Field(typeof(DeviceStatusProvider), "DeviceStatusCacheByRecorderDic");
                // Each try backdates the entry, so that the read starts a refresh, until the
                // recorder's answer has arrived.
                var filled = WaitFor(() =>
                {
                    Age(cache, recorder, TimeSpan.FromSeconds(11));
                    return LiveStatusProvider.GetDeviceStatusByRecorder(recorder).DeviceStatus;
                }, status => status[0].ErrorState != ErrorState.StatusUnknown);
                // Camera 1 is OK and Camera 2 in error; the order and names from the seed are
                // kept.
                Assert.Equal(new[] { ErrorState.StatusOk, ErrorState.StatusError }, filled.Select(s => s.ErrorState).ToArray());
                Assert.Equal("Camera 2", filled[1].DeviceName);
            }
        }
    }

    [Collection("StandInState")]
    public class RecorderStatusTests
    {
        public RecorderStatusTests()
        {
            _ = Port;
        }

        private static readonly Guid RecordingCamera = new Guid("6f1c4a52-0c57-4e2b-9d64-1a9a5d3c0001");
        private static readonly Guid FailingCamera = new Guid("6f1c4a52-0c57-4e2b-9d64-1a9a5d3c0002");

        /// <summary>
        /// Only the device id and its recorder address are set; that is all GetDeviceStatus needs
        /// here.
        /// </summary>
        private static DeviceOverview Device(Guid id, string recorderUri) => new DeviceOverview { DeviceId = id, RecorderWebserverUri = recorderUri };

        [Fact]
        public void RecorderStatus_ComesFromTheRecorderForAnIssuedTokenOnly()
        {
            using (new StandInState())
            {
                string token = ReportSecurity.GetCorporateToken(CredentialCache.DefaultCredentials);
                var status = RecorderStatusService.GetRecorderStatus(token, ManagementServerUri, ServiceLogger.Instance);
                Assert.False(status.Unknown);
                Assert.Equal(RecorderConnectionState.Connected, status.ConnectionState);
                Assert.Equal(RecorderAttachState.Attached, status.AttachState);

                // A made-up token leaves the server reported unavailable. An empty address gives
                // NotConnected rather than an exception.
                Assert.True(RecorderStatusService.GetRecorderStatus("TOKEN#made-up#", ManagementServerUri, ServiceLogger.Instance).ServerUnavailable);
                Assert.Equal(RecorderAttachState.NotConnected, RecorderStatusService.GetRecorderStatus(token, "", ServiceLogger.Instance).AttachState);
            }
        }

        [Fact]
        public void DeviceStatus_KeepsEachRecordersDevicesAndTheRecordingStreamsFormat()
        {
            using (new StandInState())
            {
                string token = ReportSecurity.GetCorporateToken(CredentialCache.DefaultCredentials);
                Guid unreachable = Guid.NewGuid();
                var devices = new[] { Device(RecordingCamera, ManagementServerUri), Device(FailingCamera, ManagementServerUri), Device(unreachable, "") };
                // Keyed by device id so that each camera's status can be looked up.
                var status = RecorderStatusService.GetDeviceStatus(token, devices, ServiceLogger.Instance).ToDictionary(s => s.DeviceId);

                var recording = status[RecordingCamera];
                Assert.Equal(ErrorState.StatusOk, recording.ErrorState);
                // The default live stream and the recording stream are reported separately: MPEG
                // for live, JPEG for recording.
                Assert.Equal(VideoFormat.VideoFormatMpeg, recording.DefaultLiveStreamFormat);
                Assert.Equal(VideoFormat.VideoFormatJpeg, recording.RecordingStreamFormat);
                Assert.Equal(768, recording.KbpsValue);
                // 5 GB of used space, the same figure DiskOverview shows for disk C:.
                Assert.Equal(Tuple.Create(5f, Unit.GB), Tuple.Create(recording.UsedSpace, recording.UsedSpaceUnit));
                Assert.Equal(ErrorState.StatusError, status[FailingCamera].ErrorState);
                // A device with no recorder address stays StatusUnknown, while the other devices
                // in the same call are still filled in.
                Assert.Equal(ErrorState.StatusUnknown, status[unreachable].ErrorState);
            }
        }
    }
}
