/*
 * Builds live status for recorders and their devices by calling each recording server's status web
 * service with a user token. GetDeviceStatus groups the requested devices by recorder URI, asks
 * each recorder for stream statistics and current camera status, and merges those with the names
 * and ids in each DeviceOverview. A failure on one recorder is logged and turns only that
 * recorder's devices into StatusUnknown entries, so the call still returns one entry per distinct
 * device. GetRecorderStatus maps a recorder's attach and connection text to enums, and on an
 * invalid-token answer starts a background refresh of the shared app-pool token.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Net;
using System.Web.Services.Protocols;
using VideoOS.Management.Common;
using VideoOS.RecorderWebservice.Shared.Status2;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Live;

namespace VideoOS.Reporting.Web.Plugin.Communication
{
    internal static class RecorderStatusService
    {
        /// <summary>
        /// Get status of VideoOS recorder device.
        /// </summary>
        /// <param name="token">Authenticated user token.</param>
        /// <param name="deviceOverviewList">Device id of interest.</param>
        /// <param name="serviceLogger">Handles logging to ServerLog.</param>
        /// <returns>Device status.</returns>
        public static List<DeviceStatus> GetDeviceStatus(string token, DeviceOverview[] deviceOverviewList, IServiceLogger serviceLogger)
        {
            // Groups devices by RecorderWebserverUri so each recorder is called once with all its
            // device ids; e.g. three devices on two recorders give two outer entries holding two
            // devices and one device.
            var recorderDeviceDic = new Dictionary<string, Dictionary<Guid, DeviceOverview>>();
            foreach (var deviceOverview in deviceOverviewList)
            {
                if (!recorderDeviceDic.ContainsKey(deviceOverview.RecorderWebserverUri))
                {
                    recorderDeviceDic.Add(deviceOverview.RecorderWebserverUri, new Dictionary<Guid, DeviceOverview>());
                }
                // A device id repeated under the same URI makes Add throw here, outside any try,
                // so the whole call fails before any recorder is contacted.
                recorderDeviceDic[deviceOverview.RecorderWebserverUri].Add(deviceOverview.DeviceId, deviceOverview);
            }

            // Keyed by device id so the unknown fallbacks and the final sweep below can overwrite
            // or fill in entries per device.
            var result = new Dictionary<Guid, DeviceStatus>();
            IRecorderStatusService2 recorderStatusSvcProxy = null;
            // Candidate units passed to DataUnitUtility when used space is converted for display.
            var allUnits = new[] { Unit.Bytes, Unit.KB, Unit.MB, Unit.GB };
            foreach (var recorderUri in recorderDeviceDic.Keys)
            {
                // If recorderUri is not defined in recorderDeviceDic,
                // This could happen when a device has no management control access to Recording Server.
                if (string.IsNullOrEmpty(token) || string.IsNullOrEmpty(recorderUri))
                {
                    // Merged by key, as in the catch block, so recorders handled before keep their
                    // entries.
                    foreach (var unknownStatus in CreateUnknownStatus(recorderDeviceDic, recorderUri))
                    {
                        result[unknownStatus.Key] = unknownStatus.Value;
                    }
                    continue;
                }

                try
                {
                    recorderStatusSvcProxy = GetRecorderStatusServiceProxy(recorderUri);
                    // Statistics and current status are requested for the same id array;
                    // statistics are indexed by device id so each camera status can find its own.
                    var videoDeviceStatistics = recorderStatusSvcProxy.GetVideoDeviceStatistics(token, recorderDeviceDic[recorderUri].Keys.ToArray());
                    var deviceId2Statistics = new Dictionary<Guid, VideoDeviceStatistics>();
                    foreach (var stat in videoDeviceStatistics)
                    {
                        // A repeated DeviceId in the statistics makes Add throw, and the catch
                        // then reports every device of this recorder as unknown.
                        deviceId2Statistics.Add(stat.DeviceId, stat);
                    }

                    var vmsStatus = recorderStatusSvcProxy.GetCurrentDeviceStatus(token, recorderDeviceDic[recorderUri].Keys.ToArray());
                    // Only cameras present in the response get an entry here; requested devices
                    // the recorder leaves out are filled in by the sweep after the loop.
                    foreach (var cameraStatus in vmsStatus.CameraDeviceStatusArray)
                    {
                        var deviceStatus = new DeviceStatus(cameraStatus.DeviceId);

                        // The indexer throws if the recorder returns a device id that wasn't
                        // requested, which sends the whole recorder to the catch.
                        deviceStatus.DeviceName = recorderDeviceDic[recorderUri][cameraStatus.DeviceId].DeviceName;
                        deviceStatus.DeviceHostName = recorderDeviceDic[recorderUri][cameraStatus.DeviceId].DeviceHostName;
                        deviceStatus.RecordingServerName = recorderDeviceDic[recorderUri][cameraStatus.DeviceId].RecordingServerName;
                        deviceStatus.RecordingStorageName = recorderDeviceDic[recorderUri][cameraStatus.DeviceId].RecordingStorageName;
                        deviceStatus.DataCollectorId = recorderDeviceDic[recorderUri][cameraStatus.DeviceId].DataCollectorId;
                        deviceStatus.RecorderId = recorderDeviceDic[recorderUri][cameraStatus.DeviceId].RecorderId;
                        deviceStatus.Enabled = cameraStatus.Enabled;
                        deviceStatus.ErrorState = GetErrorState(cameraStatus);
                        deviceStatus.DbMoveInProgress = cameraStatus.DbMoveInProgress;
                        deviceStatus.DbRepairInProgress = cameraStatus.DbRepairInProgress;
                        deviceStatus.Motion = cameraStatus.Motion;
                        deviceStatus.Recording = cameraStatus.Recording;
                        deviceStatus.Started = cameraStatus.Started;
                        VideoDeviceStatistics stat = null;
                        // A camera without statistics is still added, with its space, rate, frame
                        // rate and format fields left at their defaults.
                        if (deviceId2Statistics.TryGetValue(cameraStatus.DeviceId, out stat))
                        {
                            // Item1 is the converted amount and Item2 its unit; the raw byte count
                            // is kept alongside.
                            var usedSpaceInfo = DataUnitUtility.GetCalculatedUnit(stat.UsedSpaceInBytes, allUnits, 999, 1024);
                            deviceStatus.UsedSpace = usedSpaceInfo.Item1;
                            deviceStatus.UsedSpaceUnit = usedSpaceInfo.Item2;
                            deviceStatus.UsedSpaceInBytesRaw = stat.UsedSpaceInBytes;
                            ulong totalBytes = 0;
                            double defaultLiveFps = 0;
                            double recordingFps = 0;
                            VideoFormat defaultLiveFormat = VideoFormat.Unknown;
                            VideoFormat recordingFormat = VideoFormat.Unknown;
                            // Bit rates of all streams are summed; if several streams are flagged
                            // as default live or as recording, the last one in the array wins.
                            foreach (var streamStat in stat.VideoStreamStatisticsArray)
                            {
                                // Only a format text equal to JPEG, ignoring case, counts as JPEG;
                                // every other value, null included, is treated as MPEG.
                                VideoFormat format = (string.Compare(streamStat.VideoFormat, "JPEG", StringComparison.OrdinalIgnoreCase) == 0) ? VideoFormat.VideoFormatJpeg : VideoFormat.VideoFormatMpeg;
                                totalBytes += streamStat.BPS;
                                if (streamStat.LiveStreamDefault)
                                {
                                    defaultLiveFps = streamStat.FPS;
                                    defaultLiveFormat = format;
                                }
                                if (streamStat.RecordingStream)
                                {
                                    recordingFps = streamStat.FPS;
                                    recordingFormat = format;
                                }
                            }
                            // Rate, frame rate and format are only filled for devices that are
                            // enabled, started and not in error, so other devices show none of
                            // them.
                            if (deviceStatus.ErrorState != ErrorState.StatusError && deviceStatus.Enabled && deviceStatus.Started)
                            {
                                // Division happens in ulong before the cast, so the fraction is
                                // dropped: a sum of 3000 gives 2, not 2.93.
                                deviceStatus.KbpsValue = (float)(totalBytes / 1024);
                                deviceStatus.DefaultLiveStreamFormat = defaultLiveFormat;
                                deviceStatus.DefaultLiveStreamFpsValue = defaultLiveFps;
                                deviceStatus.RecordingStreamFormat = recordingFormat;
                                deviceStatus.RecordingStreamFpsValue = recordingFps;
                            }

                        }

                        // Add throws if another recorder already added this device id; the catch
                        // then overwrites this recorder's devices with unknown entries.
                        result.Add(deviceStatus.DeviceId, deviceStatus);
                    }
                }
                catch (Exception e)
                {
                    // Assigning by key replaces any entries this recorder had added before the
                    // failure, so a partly read recorder reports all of its devices as unknown.
                    foreach (var unknownStatus in CreateUnknownStatus(recorderDeviceDic, recorderUri))
                    {
                        result[unknownStatus.Key] = unknownStatus.Value;
                    }
                    if (recorderStatusSvcProxy != null)
                    {
                        recorderStatusSvcProxy.Abort();
                    }
                    serviceLogger.LogToServerLog(e, "", LogType.Error);
                }
            }

            // set status for devices whose recorderUri is not valid.
            foreach (var deviceOverview in deviceOverviewList)
            {
                // Catches devices that no recorder call produced, such as those missing from a
                // recorder's camera status array, and gives each an unknown entry.
                if (!result.ContainsKey(deviceOverview.DeviceId))
                {
                    result.Add(deviceOverview.DeviceId, CreateUnknownStatusElement(deviceOverview));
                }
            }

            return result.Values.ToList();
        }

        /// <summary>
        /// Checks run in priority order: a disabled camera reports StatusDisabled even when it also
        /// has an error, and an error outranks being stopped.
        /// </summary>
        private static ErrorState GetErrorState(CameraDeviceStatus cameraStatus)
        {
            if (!cameraStatus.Enabled)
            {
                return ErrorState.StatusDisabled;
            }

            if (cameraStatus.Error)
            {
                return ErrorState.StatusError;
            }

            if (!cameraStatus.Started)
            {
                return ErrorState.StatusStopped;
            }

            return ErrorState.StatusOk;
        }

        /// <summary>
        /// Get status of VideoOS recorder.
        /// </summary>
        /// <param name="token">Authenticated user token.</param>
        /// <param name="recorderUri">Recorder uri.</param>
        /// <param name="serviceLogger">Handles logging to ServerLog.</param>
        /// <returns>Recorder status.</returns>
        internal static RecorderStatus GetRecorderStatus(string token, string recorderUri, IServiceLogger serviceLogger)
        {
            var result = new RecorderStatus();

            // Without a token the recorder isn't called and the defaults of a new RecorderStatus
            // are returned.
            if (string.IsNullOrEmpty(token))
            {
                return result;
            }

            // An empty URI is reported as a known state, disconnected and unavailable, rather than
            // as unknown.
            if (string.IsNullOrEmpty(recorderUri))
            {
                result.AttachState = Business.Model.RecorderAttachState.NotConnected;
                result.ConnectionState = Business.Model.RecorderConnectionState.Disconnected;
                result.ServerUnavailable = true;
                result.Unknown = false;
                return result;
            }

            IRecorderStatusService2 recorderStatusSvcProxy = null;
            try
            {
                recorderStatusSvcProxy = GetRecorderStatusServiceProxy(recorderUri);
                var stat = recorderStatusSvcProxy.GetRecorderStatus(token);
                // Text that doesn't match an enum member, including null, maps to Unknown instead
                // of failing.
                if (!Enum.TryParse(stat.ConnectionState, out RecorderConnectionState recorderConnectionState))
                {
                    recorderConnectionState = RecorderConnectionState.Unknown;
                }

                if (!Enum.TryParse(stat.AttachState, out RecorderAttachState recorderAttachState))
                {
                    recorderAttachState = RecorderAttachState.Unknown;
                }

                result.ConnectionState = recorderConnectionState;
                result.AttachState = recorderAttachState;
                result.Unknown = false;
            }
            catch (Exception e)
            {
                if (recorderStatusSvcProxy != null)
                {
                    recorderStatusSvcProxy.Abort();
                }

                // Unknown is not set on failure, so a failed call keeps whatever the constructor
                // set, alongside ServerUnavailable.
                result.ServerUnavailable = true;
                // Network errors are logged with only their message, other exceptions in full.
                if (e is WebException)
                {
                    serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "GetRecorderStatus for '{0}' failed: {1}", recorderUri, e.Message), LogType.Error);
                }
                else
                {
                    serviceLogger.LogToServerLog(e, null, LogType.Error);
                    // An invalid-token answer starts a background token refresh; this call still
                    // returns the unavailable result.
                    if (e is SoapException && e.Message == "Token invalid")
                    {
                        serviceLogger.LogToServerLog("Invalid token response received in GetRecorderStatus(), refreshing token now...", LogType.Information);
                        ServerCommandService.RefreshAppPoolSecurityToken(serviceLogger);
                    }
                }
            }

            return result;
        }

        /// <summary>
        /// Builds a StatusUnknown entry for every device grouped under the given URI; the URI must
        /// be a key of recorderDeviceDic or the lookup throws.
        /// </summary>
        private static Dictionary<Guid, DeviceStatus> CreateUnknownStatus(Dictionary<string, Dictionary<Guid, DeviceOverview>> recorderDeviceDic, string recorderUri)
        {
            var result = new Dictionary<Guid, DeviceStatus>();
            foreach (var deviceId in recorderDeviceDic[recorderUri].Keys)
            {
                var deviceStatus = CreateUnknownStatusElement(recorderDeviceDic[recorderUri][deviceId]);
                result.Add(deviceId, deviceStatus);
            }

            return result;
        }

        private static DeviceStatus CreateUnknownStatusElement(DeviceOverview devInfo)
        {
            // Copies only the identifying fields from the overview; all status and statistics
            // fields stay at their defaults.
            return new DeviceStatus(devInfo.DeviceId)
            {
                DeviceName = devInfo.DeviceName,
                DeviceHostName = devInfo.DeviceHostName,
                RecordingServerName = devInfo.RecordingServerName,
                RecordingStorageName = devInfo.RecordingStorageName,
                ErrorState = ErrorState.StatusUnknown,
                RecorderId = devInfo.RecorderId,
                DataCollectorId = devInfo.DataCollectorId
            };
        }

        /// <summary>
        /// Creates a new proxy on each call; both callers abort it when a request fails.
        /// </summary>
        private static IRecorderStatusService2 GetRecorderStatusServiceProxy(string webServerUrl)
        {
            return new RecorderStatusServiceProxy(webServerUrl);
        }
    }
}
