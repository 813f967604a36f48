/*
 * Serves recorder and failover server status from two static caches keyed by Guid and refreshes
 * them in background tasks. The Get methods copy the cached values into a new status object and
 * return at once; a missing entry gets an empty placeholder marked PendingUpdate, and an entry
 * older than CacheRetention seconds that is not already pending is marked and queried again. The
 * Query methods run on those tasks, store the result as a new cache entry, and drop entries older
 * than ten times CacheRetention. Each dictionary is touched only inside a lock on itself.
 */
using System;
using System.Globalization;
using System.Collections.Generic;
using System.ServiceModel;
using System.Threading.Tasks;

using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Communication;

namespace VideoOS.Reporting.Web.Plugin.Business
{
    internal class ServerStatusProvider
    {
        /// <summary>
        /// Freshness limit in seconds: reading an entry older than this starts a refresh, and a
        /// finishing query drops entries older than ten times this, 100 seconds.
        /// </summary>
        private const int CacheRetention = 10;

        /// <summary>
        /// Static, so every caller shares one cache per recorder id; the dictionary is also the
        /// object locked around each access to it.
        /// </summary>
        private static Dictionary<Guid, CacheEntry<RecorderStatus>> RecorderStatusCacheDic = new Dictionary<Guid, CacheEntry<RecorderStatus>>();
        private static Dictionary<Guid, CacheEntry<FailoverStatus>> FailoverStatusCacheDic = new Dictionary<Guid, CacheEntry<FailoverStatus>>();

        /// <summary>
        /// Never waits on the remote server: it returns a copy of what the cache holds, or Unknown
        /// true on a first request, and leaves refreshing to a task. Example: a read 12 seconds
        /// after the entry's Timestamp, with nothing pending, returns the old values and starts
        /// QueryRecorderStatus; a read at 5 seconds just returns them.
        /// </summary>
        internal static RecorderStatus GetRecorderStatus(Guid recorderId, IServiceLogger serviceLogger)
        {
            CacheEntry<RecorderStatus> entry = null;

            //store status, so we can return it regardless whether we got request to update is fullfilled
            RecorderStatus r = new RecorderStatus();

            lock (RecorderStatusCacheDic)
            {
                // Copying the fields under the lock means the caller never holds the cached object
                // itself.
                if (RecorderStatusCacheDic.TryGetValue(recorderId, out entry))
                {
                    //update state
                    r.AttachState = entry.Entry.AttachState;
                    r.ConnectionState = entry.Entry.ConnectionState;
                    r.ServerUnavailable = entry.Entry.ServerUnavailable;
                    r.Unknown = entry.Entry.Unknown;

                    //cache is active but outdated
                    if (!entry.PendingUpdate && (DateTime.UtcNow - entry.Timestamp) > TimeSpan.FromSeconds(CacheRetention))
                    {
                        //start an update
                        entry.PendingUpdate = true;

                        // The string is only the task's state object and the lambda ignores it;
                        // setting PendingUpdate first keeps other readers from starting a second
                        // query for this recorder.
                        Task.Factory.StartNew((state) => { QueryRecorderStatus(recorderId, serviceLogger); }, "QueryRecorderStatus task");
                    }
                }
                else
                {
                    serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "ServerStatus, no cache yet for recorder: '{0}'", recorderId), LogType.Information);

                    //cache is empty, we need to wait for status
                    RecorderStatusCacheDic[recorderId] = new CacheEntry<RecorderStatus>(new RecorderStatus());
                    // The placeholder is marked pending so later readers launch no more queries;
                    // until the task stores a result, each of them gets a status with Unknown
                    // true.
                    RecorderStatusCacheDic[recorderId].PendingUpdate = true;

                    Task.Factory.StartNew((state) => { QueryRecorderStatus(recorderId, serviceLogger); }, "QueryRecorderStatus task");
                }
            }

            return r;
        }

        /// <summary>
        /// Same pattern as GetRecorderStatus, keyed by serverId; hostName is used only for logging
        /// and the remote query, so one host under two ids gets two entries.
        /// </summary>
        internal static FailoverStatus GetFailoverStatus(Guid serverId, string hostName, IServiceLogger serviceLogger)
        {
            CacheEntry<FailoverStatus> entry = null;

            //store status, so we can return it regardless whether we got request to update is fullfilled
            FailoverStatus s = new FailoverStatus();

            lock (FailoverStatusCacheDic)
            {
                if (FailoverStatusCacheDic.TryGetValue(serverId, out entry))
                {
                    //update state
                    s.ConnectStatus = entry.Entry.ConnectStatus;
                    s.ServerUnavailable = entry.Entry.ServerUnavailable;
                    s.ServiceStatus = entry.Entry.ServiceStatus;
                    s.Unknown = entry.Entry.Unknown;
                    s.WatchingState = entry.Entry.WatchingState;

                    //cache is active but outdated
                    if (!entry.PendingUpdate && (DateTime.UtcNow - entry.Timestamp) > TimeSpan.FromSeconds(CacheRetention))
                    {
                        //start an update
                        entry.PendingUpdate = true;

                        Task.Factory.StartNew((state) => { QueryFailoverStatus(hostName, serverId, serviceLogger); }, "QueryFailoverStatus task");
                    }
                }
                else
                {
                    serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "ServerStatus, no cache yet for failover: '{0}'", hostName), LogType.Information);
                    //cache is empty, we need to wait for status
                    FailoverStatusCacheDic[serverId] = new CacheEntry<FailoverStatus>(new FailoverStatus());
                    FailoverStatusCacheDic[serverId].PendingUpdate = true;

                    Task.Factory.StartNew((state) => { QueryFailoverStatus(hostName, serverId, serviceLogger); }, "QueryFailoverStatus task");
                }
            }
            return s;
        }

        /// <summary>
        /// Method used for querying status on (remote) recorder
        /// </summary>
        /// <param name="recorderId"></param>
        /// <param name="serviceLogger"></param>
        private static void QueryRecorderStatus(Guid recorderId, IServiceLogger serviceLogger)
        {
            try
            {
                serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "ServerStatus, query recorder status: '{0}'", recorderId), LogType.Debug);

                // The web address is looked up on every query, and a security token is fetched for
                // each call to RecorderStatusService.
                string webaddress = Database.GetRecordingServerWebAddress(recorderId);

                RecorderStatus status = RecorderStatusService.GetRecorderStatus(ServerCommandService.GetAppPoolSecurityToken(serviceLogger).Token, webaddress, serviceLogger);

                lock (RecorderStatusCacheDic)
                {
                    // Stale recorders are purged only here and in the failure path, so they go
                    // only when some recorder query finishes.
                    PurgeCache(serviceLogger);

                    // The result replaces the whole entry, discarding the old one together with
                    // its PendingUpdate flag.
                    RecorderStatusCacheDic[recorderId] = new CacheEntry<RecorderStatus>(status);
                }
            }
            catch (Exception ex)
            {
                // A failure in the address lookup, token fetch, status call or purge ends up here.
                serviceLogger.LogToServerLog(ex, "Exception occourred while quering recorder status: " + ex.ToString(), LogType.Error);
                lock (RecorderStatusCacheDic)
                {
                    CacheEntry<RecorderStatus> entry = null;
                    // TryGetValue covers an entry purged meanwhile; the cached status is kept, and
                    // with PendingUpdate cleared a later outdated read starts another query.
                    if (RecorderStatusCacheDic.TryGetValue(recorderId, out entry))
                    {
                        //it did not fullfill request.... try in 10 seconds again....
                        entry.PendingUpdate = false;
                        entry.UpdateTimestamp();
                    }
                    PurgeCache(serviceLogger);
                }
            }

        }

        /// <summary>
        /// Method used for querying status on (remote) failover server
        /// </summary>
        /// <param name="serverName"></param>
        /// <param name="serverId"></param>
        /// <param name="serviceLogger"></param>
        private static void QueryFailoverStatus(string serverName, Guid serverId, IServiceLogger serviceLogger)
        {
            try
            {
                FailoverStatus status = null;
                try
                {
                    serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "ServerStatus, query failover status: '{0}'", serverName), LogType.Debug);
                    status = FailoverWebService.GetFailoverStatus(serverName);
                }
                catch (Exception ex)
                {
                    // A failed remote call still yields a status to store, ServerUnavailable true
                    // with Unknown left true by the default constructor, so the failure is cached
                    // and the pending placeholder is replaced.
                    status = new FailoverStatus();
                    status.ServerUnavailable = true;

                    // A missing endpoint is logged with just its message; any other exception is
                    // logged whole.
                    if (ex is EndpointNotFoundException)
                    {
                        serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "GetFailoverStatus for '{0}' failed: {1}", serverName, ex.Message), LogType.Error);
                    }
                    else
                    {
                        serviceLogger.LogToServerLog(ex, null, LogType.Error);
                    }
                }
                lock (FailoverStatusCacheDic)
                {
                    // Failover entries are purged inline with the same limit as PurgeCache; keys
                    // are collected first because a Dictionary cannot be changed while its Keys
                    // are enumerated.
                    List<Guid> keysToRemove = new List<Guid>();
                    foreach (var key in FailoverStatusCacheDic.Keys)
                    {
                        if (DateTime.UtcNow - FailoverStatusCacheDic[key].Timestamp > TimeSpan.FromSeconds(CacheRetention * 10))
                        {
                            keysToRemove.Add(key);
                        }
                    }
                    foreach (var key in keysToRemove)
                    {
                        FailoverStatusCacheDic.Remove(key);
                    }

                    // Stored after the purge, so the entry for serverId is present when the lock
                    // is released.
                    FailoverStatusCacheDic[serverId] = new CacheEntry<FailoverStatus>(status);
                }
            }
            catch (Exception ex)
            {
                // Reached when the inner catch, the purge or the store throws; clearing
                // PendingUpdate lets the next read of an outdated entry start another query.
                serviceLogger.LogToServerLog(ex, "Error occourred while quering failover status", LogType.Error);

                lock (FailoverStatusCacheDic)
                {
                    CacheEntry<FailoverStatus> entry = null;
                    if (FailoverStatusCacheDic.TryGetValue(serverId, out entry))
                    {
                        //it did not fullfill request.... try in 10 seconds again....
                        entry.PendingUpdate = false;
                    }
                }
            }
        }

        /// <summary>
        /// Both callers hold the RecorderStatusCacheDic lock, which this method needs since it
        /// enumerates and removes from that dictionary. Example: with CacheRetention 10, an entry
        /// whose Timestamp is 101 seconds old is removed and one 99 seconds old stays.
        /// </summary>
        private static void PurgeCache(IServiceLogger serviceLogger)
        {
            List<Guid> keysToRemove = new List<Guid>();
            // Remove all cached recorders with timestamp older than 10 * CacheRetention.
            // Cached recorders are populated by livestatus widgets. If User is leaving the livestatus page we don't need to request new status.
            foreach (var key in RecorderStatusCacheDic.Keys)
            {
                if (DateTime.UtcNow - RecorderStatusCacheDic[key].Timestamp > TimeSpan.FromSeconds(CacheRetention * 10))
                {
                    keysToRemove.Add(key);
                }
            }
            foreach (var key in keysToRemove)
            {
                serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "ServerStatus, purge cache for: '{0}'", key), LogType.Debug);
                RecorderStatusCacheDic.Remove(key);
            }
        }
    }
}
