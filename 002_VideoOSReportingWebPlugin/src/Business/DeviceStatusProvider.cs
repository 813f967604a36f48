/*
 * Keeps device status lists in three caches, keyed by recorder, by camera group and by single
 * camera, and each dictionary also serves as its own lock. A Get call always answers at once from
 * its cache. On a miss it builds placeholder statuses from the database overview, stores them with
 * PendingUpdate set and starts a background query. On a hit older than CacheRetention seconds with
 * no update pending, it starts a refresh and still returns the cached list. The background query
 * fetches live status through RecorderStatusService with the app-pool token and replaces the
 * entry, or on failure clears the pending flag and restamps the entry; both paths purge entries
 * older than 100 seconds.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Threading.Tasks;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Communication;
using VideoOS.Reporting.Web.Plugin.Live;

namespace VideoOS.Reporting.Web.Plugin.Business
{
    public static class DeviceStatusProvider
    {
        /// <summary>
        /// Keyed by recorder id; read and written only while this same dictionary is locked, by the
        /// Get call and by the background writers.
        /// </summary>
        private static Dictionary<Guid, CacheEntry<List<DeviceStatus>>> DeviceStatusCacheByRecorderDic = new Dictionary<Guid, CacheEntry<List<DeviceStatus>>>();
        private static Dictionary<Guid, CacheEntry<List<DeviceStatus>>> DeviceStatusCacheByDevGroupDic = new Dictionary<Guid, CacheEntry<List<DeviceStatus>>>();
        private static Dictionary<Guid, CacheEntry<List<DeviceStatus>>> DeviceStatusCacheByDeviceDic = new Dictionary<Guid, CacheEntry<List<DeviceStatus>>>();

        /// <summary>
        /// Seconds before a cached entry counts as stale; the purge below uses a literal
        /// 100-second span.
        /// </summary>
        private const int CacheRetention = 10;

        /// <summary>
        /// Returns either the cached statuses with a computed total, or placeholders with a zero,
        /// Unknown total; it never waits for live status.
        /// </summary>
        internal static DeviceStatusResult GetDeviceStatusByRecorderId(Guid recorderId, IServiceLogger serviceLogger)
        {
            CacheEntry<List<DeviceStatus>> cacheEntry = null;
            DeviceStatusResult deviceStatusResult = new DeviceStatusResult();

            // The lock covers the whole body, including the database query on a miss, so
            // concurrent callers on this cache wait for each other.
            lock (DeviceStatusCacheByRecorderDic)
            {
                if (DeviceStatusCacheByRecorderDic.TryGetValue(recorderId, out cacheEntry))
                {
                    // PendingUpdate keeps a second refresh from starting while one runs. For
                    // example, an entry stamped at t=0 and read at t=11 s is past 10 s, so a
                    // refresh starts and the flag is set; a read at t=12 s sees the flag and only
                    // returns cached data.
                    if (!cacheEntry.PendingUpdate && DateTime.UtcNow - cacheEntry.Timestamp > TimeSpan.FromSeconds(CacheRetention))
                    {
                        // start update task
                        cacheEntry.PendingUpdate = true;
                        // The lambda ignores the task state, which is only a label string, and
                        // captures recorderId and serviceLogger. The task's cache write needs this
                        // same lock, so it cannot land before this call returns.
                        Task.Factory.StartNew(state => QueryDeviceStatusByRecorderId(recorderId, serviceLogger), "QueryDeviceStatusByRecorderId task");
                    }
                    // else return cached data
                    long totalInBytes = 0;
                    // Stale data is still returned here; the refresh only affects later calls.
                    foreach (DeviceStatus deviceStatus in cacheEntry.Entry)
                    {
                        // Each raw byte count is cast to long before summing, so the total is kept
                        // as a 64-bit byte count.
                        totalInBytes += (long)deviceStatus.UsedSpaceInBytesRaw;
                    }

                    // ToArray gives the caller a new array, so later changes to the cached list do
                    // not show up in it, though the DeviceStatus objects are shared.
                    deviceStatusResult.DeviceStatus = cacheEntry.Entry.ToArray();
                    // The byte total and the unit ladder from bytes to GB are passed to
                    // DataUnitUtility.GetCalculatedUnit; its float and unit become the reported
                    // total.
                    Tuple<float, Unit> summedValues = DataUnitUtility.GetCalculatedUnit(totalInBytes,
                        new[] { Unit.Bytes, Unit.KB, Unit.MB, Unit.GB }, 999, 1024);
                    deviceStatusResult.TotalUsedSpace = summedValues.Item1;
                    deviceStatusResult.TotalUsedSpaceUnit = summedValues.Item2;
                }
                else
                {
                    serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "DeviceStatus by RecorderId, no cache yet for: '{0}'", recorderId), LogType.Information);
                    // no cache yet - create placeholders and start async task for getting actual values
                    DeviceOverview[] deviceOverviewList = Database.GetDeviceOverviewByRecorderId(recorderId);
                    List<DeviceStatus> deviceStatusList = new List<DeviceStatus>();
                    foreach (DeviceOverview deviceOverview in deviceOverviewList)
                    {
                        DeviceStatus deviceStatus = DeviceOverviewDeviceStatus(deviceOverview);
                        deviceStatusList.Add(deviceStatus);
                    }
                    cacheEntry = new CacheEntry<List<DeviceStatus>>(deviceStatusList);
                    // The flag is set before the entry is stored, so a Get that runs after the
                    // lock is released will not start a second refresh for the same key.
                    cacheEntry.PendingUpdate = true;
                    DeviceStatusCacheByRecorderDic[recorderId] = cacheEntry;
                    // start update task
                    Task.Factory.StartNew(state => QueryDeviceStatusByRecorderId(recorderId, serviceLogger), "QueryDeviceStatusByRecorderId task");

                    deviceStatusResult.DeviceStatus = deviceStatusList.ToArray();
                    // Until the first refresh replaces the placeholders, the total is reported as
                    // 0 with Unit.Unknown.
                    deviceStatusResult.TotalUsedSpace = 0;
                    deviceStatusResult.TotalUsedSpaceUnit = Unit.Unknown;
                }
                return deviceStatusResult;
            }
        }

        /// <summary>
        /// Same flow as GetDeviceStatusByRecorderId, but keyed by camera group id against its own
        /// dictionary and lock.
        /// </summary>
        internal static DeviceStatusResult GetDeviceStatusByCameraGroupId(Guid cameraGroupId, IServiceLogger serviceLogger)
        {
            CacheEntry<List<DeviceStatus>> cacheEntry = null;
            DeviceStatusResult deviceStatusResult = new DeviceStatusResult();

            lock (DeviceStatusCacheByDevGroupDic)
            {
                if (DeviceStatusCacheByDevGroupDic.TryGetValue(cameraGroupId, out cacheEntry))
                {
                    if (!cacheEntry.PendingUpdate && DateTime.UtcNow - cacheEntry.Timestamp > TimeSpan.FromSeconds(CacheRetention))
                    {
                        // start update task
                        cacheEntry.PendingUpdate = true;
                        Task.Factory.StartNew(state => QueryDeviceStatusByCameraGroupId(cameraGroupId, serviceLogger), "QueryDeviceStatusByCameraGroupId task");
                    }
                    // else return cached data
                    long totalInBytes = 0;
                    foreach (DeviceStatus deviceStatus in cacheEntry.Entry)
                    {
                        totalInBytes += (long)deviceStatus.UsedSpaceInBytesRaw;
                    }

                    deviceStatusResult.DeviceStatus = cacheEntry.Entry.ToArray();
                    Tuple<float, Unit> summedValues = DataUnitUtility.GetCalculatedUnit(totalInBytes,
                        new[] { Unit.Bytes, Unit.KB, Unit.MB, Unit.GB }, 999, 1024);
                    deviceStatusResult.TotalUsedSpace = summedValues.Item1;
                    deviceStatusResult.TotalUsedSpaceUnit = summedValues.Item2;
                }
                else
                {
                    serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "DeviceStatus by group, no cache yet for: '{0}'", cameraGroupId), LogType.Information);
                    // no cache yet - create placeholders and start async task for getting actual values
                    DeviceOverview[] deviceOverviewList = Database.GetDeviceOverviewByGroupId(cameraGroupId);
                    List<DeviceStatus> deviceStatusList = new List<DeviceStatus>();
                    foreach (DeviceOverview deviceOverview in deviceOverviewList)
                    {
                        DeviceStatus deviceStatus = DeviceOverviewDeviceStatus(deviceOverview);
                        deviceStatusList.Add(deviceStatus);
                    }
                    cacheEntry = new CacheEntry<List<DeviceStatus>>(deviceStatusList);
                    cacheEntry.PendingUpdate = true;
                    DeviceStatusCacheByDevGroupDic[cameraGroupId] = cacheEntry;
                    // start update task
                    Task.Factory.StartNew(state => QueryDeviceStatusByCameraGroupId(cameraGroupId, serviceLogger), "QueryDeviceStatusByCameraGroupId task");

                    deviceStatusResult.DeviceStatus = deviceStatusList.ToArray();
                    deviceStatusResult.TotalUsedSpace = 0;
                    deviceStatusResult.TotalUsedSpaceUnit = Unit.Unknown;
                }
                return deviceStatusResult;
            }
        }

        /// <summary>
        /// Same flow again, keyed by a single camera id; the database can still return several
        /// overview rows, and each becomes a status.
        /// </summary>
        internal static DeviceStatusResult GetDeviceStatusByCameraId(Guid cameraId, IServiceLogger serviceLogger)
        {
            CacheEntry<List<DeviceStatus>> cacheEntry = null;
            DeviceStatusResult deviceStatusResult = new DeviceStatusResult();

            lock (DeviceStatusCacheByDeviceDic)
            {
                if (DeviceStatusCacheByDeviceDic.TryGetValue(cameraId, out cacheEntry))
                {
                    if (!cacheEntry.PendingUpdate && DateTime.UtcNow - cacheEntry.Timestamp > TimeSpan.FromSeconds(CacheRetention))
                    {
                        // start update task
                        cacheEntry.PendingUpdate = true;
                        Task.Factory.StartNew(state => QueryDeviceStatusByCameraId(cameraId, serviceLogger), "QueryDeviceStatusByCameraId task");
                    }
                    // else return cached data
                    long totalInBytes = 0;
                    foreach (DeviceStatus deviceStatus in cacheEntry.Entry)
                    {
                        totalInBytes += (long)deviceStatus.UsedSpaceInBytesRaw;
                    }

                    deviceStatusResult.DeviceStatus = cacheEntry.Entry.ToArray();
                    Tuple<float, Unit> summedValues = DataUnitUtility.GetCalculatedUnit(totalInBytes,
                        new[] { Unit.Bytes, Unit.KB, Unit.MB, Unit.GB }, 999, 1024);
                    deviceStatusResult.TotalUsedSpace = summedValues.Item1;
                    deviceStatusResult.TotalUsedSpaceUnit = summedValues.Item2;
                }
                else
                {
                    serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "DeviceStatus by id, no cache yet for: '{0}'", cameraId), LogType.Information);
                    // no cache yet - create placeholders and start async task for getting actual values
                    DeviceOverview[] deviceOverviewList = Database.GetDeviceOverview(cameraId);
                    List<DeviceStatus> deviceStatusList = new List<DeviceStatus>();
                    foreach (DeviceOverview deviceOverview in deviceOverviewList)
                    {
                        DeviceStatus deviceStatus = DeviceOverviewDeviceStatus(deviceOverview);
                        deviceStatusList.Add(deviceStatus);
                    }
                    cacheEntry = new CacheEntry<List<DeviceStatus>>(deviceStatusList);
                    cacheEntry.PendingUpdate = true;
                    DeviceStatusCacheByDeviceDic[cameraId] = cacheEntry;
                    // start update task
                    Task.Factory.StartNew(state => QueryDeviceStatusByCameraId(cameraId, serviceLogger), "QueryDeviceStatusByCameraId task");

                    deviceStatusResult.DeviceStatus = deviceStatusList.ToArray();
                    deviceStatusResult.TotalUsedSpace = 0;
                    deviceStatusResult.TotalUsedSpaceUnit = Unit.Unknown;
                }
                return deviceStatusResult;
            }
        }

        /// <summary>
        /// Copies the identity fields from the overview and sets every live field to unknown or
        /// zero, so the device list can be returned before any live status arrives.
        /// </summary>
        private static DeviceStatus DeviceOverviewDeviceStatus(DeviceOverview deviceOverview)
        {
            return new DeviceStatus(deviceOverview.DeviceId)
                        {
                            DeviceName = deviceOverview.DeviceName,
                            DeviceHostName = deviceOverview.DeviceHostName,
                            RecordingServerName = deviceOverview.RecordingServerName,
                            RecordingStorageName =
                                deviceOverview.RecordingStorageName,
                            ErrorState = ErrorState.StatusUnknown,
                            RecorderId = deviceOverview.RecorderId,
                            DataCollectorId = deviceOverview.DataCollectorId,
                            DefaultLiveStreamFormat = VideoFormat.Unknown,
                            RecordingStreamFormat = VideoFormat.Unknown,
                            UsedSpace = 0,
                            UsedSpaceUnit = Unit.Unknown
                        };
        }

        /// <summary>
        /// Runs on a pool thread with no lock held during the database and status-service calls;
        /// only the final cache write takes the lock.
        /// </summary>
        private static void QueryDeviceStatusByRecorderId(Guid recorderId, IServiceLogger serviceLogger)
        {
            try
            {
                serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "DeviceStatus by rec, query status for: '{0}'", recorderId), LogType.Debug);
                DeviceOverview[] deviceOverviewList = Database.GetDeviceOverviewByRecorderId(recorderId);
                // A security token is requested on every refresh, then passed with the overview
                // list to fetch live status for those devices.
                List<DeviceStatus> deviceStatusList = RecorderStatusService.GetDeviceStatus(ServerCommandService.GetAppPoolSecurityToken(serviceLogger).Token, deviceOverviewList, serviceLogger);
                // The entry is replaced by a new CacheEntry, so the old entry and its
                // PendingUpdate flag are dropped.
                UpdateDeviceStatusCache(recorderId, deviceStatusList, DeviceStatusCacheByRecorderDic, serviceLogger);
            }
            catch (Exception ex)
            {
                serviceLogger.LogToServerLog(ex, "Error occourred while quering device status by recorder id", LogType.Error);
                // Any failure, whether from the database, the token or the status service, ends
                // here. Without this reset the entry would keep PendingUpdate set and no refresh
                // would start for that key until a purge or clear removed it.
                ResetUpdateCacheFlag(recorderId, DeviceStatusCacheByRecorderDic, serviceLogger);
            }
        }

        private static void QueryDeviceStatusByCameraGroupId(Guid cameraGroupId, IServiceLogger serviceLogger)
        {
            try
            {
                serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "DeviceStatus by group, query status for: '{0}'", cameraGroupId), LogType.Debug);
                DeviceOverview[] deviceOverviewList = Database.GetDeviceOverviewByGroupId(cameraGroupId);
                List<DeviceStatus> deviceStatusList = RecorderStatusService.GetDeviceStatus(ServerCommandService.GetAppPoolSecurityToken(serviceLogger).Token, deviceOverviewList, serviceLogger);
                UpdateDeviceStatusCache(cameraGroupId, deviceStatusList, DeviceStatusCacheByDevGroupDic, serviceLogger);
            }
            catch (Exception ex)
            {
                serviceLogger.LogToServerLog(ex, "Error occourred while quering device status by camera group id", LogType.Error);
                ResetUpdateCacheFlag(cameraGroupId, DeviceStatusCacheByDevGroupDic, serviceLogger);
            }
        }

        private static void QueryDeviceStatusByCameraId(Guid cameraId, IServiceLogger serviceLogger)
        {
            try
            {
                serviceLogger.LogToServerLog(string.Format(CultureInfo.CurrentCulture, "DeviceStatus by id, query status for: '{0}'", cameraId), LogType.Debug);
                DeviceOverview[] deviceOverviewList = Database.GetDeviceOverview(cameraId);
                List<DeviceStatus> deviceStatusList = RecorderStatusService.GetDeviceStatus(ServerCommandService.GetAppPoolSecurityToken(serviceLogger).Token, deviceOverviewList, serviceLogger);
                UpdateDeviceStatusCache(cameraId, deviceStatusList, DeviceStatusCacheByDeviceDic, serviceLogger);
            }
            catch (Exception ex)
            {
                serviceLogger.LogToServerLog(ex, "Error occourred while quering device status by camera id", LogType.Error);
                ResetUpdateCacheFlag(cameraId, DeviceStatusCacheByDeviceDic, serviceLogger);
            }
        }

        /// <summary>
        /// The caller has no lock; it is taken here. If the key was purged or cleared while the
        /// query ran, the indexer adds it back.
        /// </summary>
        private static void UpdateDeviceStatusCache(Guid key, List<DeviceStatus> deviceStatusList, Dictionary<Guid, CacheEntry<List<DeviceStatus>>> deviceStatusCache, IServiceLogger serviceLogger)
        {
            lock (deviceStatusCache)
            {
                // The purge runs before the insert, so the entry written by this call is never
                // removed in the same call.
                PurgeCache(deviceStatusCache, serviceLogger);
                deviceStatusCache[key] = new CacheEntry<List<DeviceStatus>>(deviceStatusList);
            }
        }

        /// <summary>
        /// The entry is restamped, so the next refresh waits a full CacheRetention. For example, a
        /// failure at t=30 s allows the next refresh only after t=40 s.
        /// </summary>
        private static void ResetUpdateCacheFlag(Guid key, Dictionary<Guid, CacheEntry<List<DeviceStatus>>> deviceStatusCache, IServiceLogger serviceLogger)
        {
            lock (deviceStatusCache)
            {
                CacheEntry<List<DeviceStatus>> cacheEntry = null;
                // If the entry was already purged or cleared, there is no flag to reset, but the
                // purge still runs.
                if (deviceStatusCache.TryGetValue(key, out cacheEntry))
                {
                    cacheEntry.PendingUpdate = false;
                    cacheEntry.UpdateTimestamp();
                }
                PurgeCache(deviceStatusCache, serviceLogger);
            }
        }

        /// <summary>
        /// The caller must already hold the lock on deviceStatusCache. Keys are collected first
        /// because removing entries while enumerating Keys would throw InvalidOperationException.
        /// </summary>
        private static void PurgeCache(Dictionary<Guid, CacheEntry<List<DeviceStatus>>> deviceStatusCache, IServiceLogger serviceLogger)
        {
            List<Guid> purgeList = new List<Guid>();
            foreach (Guid key in deviceStatusCache.Keys)
            {
                // For example, an entry stamped 101 s ago is removed and one stamped 99 s ago is
                // kept. This check ignores PendingUpdate, so an entry still waiting for its
                // refresh can also be removed.
                if (DateTime.UtcNow - deviceStatusCache[key].Timestamp > TimeSpan.FromSeconds(100))
                {
                    purgeList.Add(key);
                }
            }
            foreach (Guid key in purgeList)
            {
                serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "DeviceStatus, purge status for: '{0}'", key), LogType.Debug);
                deviceStatusCache.Remove(key);
            }
        }

        /// <summary>
        /// Clears the caches, each under its lock. Refresh tasks still running will write their
        /// entries back when they finish.
        /// </summary>
        internal static void ClearAllCache()
        {
            // Once cleared, the next Get for any key takes the miss path and reloads placeholders
            // from the database.
            lock (DeviceStatusCacheByRecorderDic)
            {
                DeviceStatusCacheByRecorderDic.Clear();
            }
            lock (DeviceStatusCacheByDevGroupDic)
            {
                DeviceStatusCacheByDevGroupDic.Clear();
            }
            lock (DeviceStatusCacheByDeviceDic)
            {
                DeviceStatusCacheByDeviceDic.Clear();
            }
        }
    }
}
