/*
 * Serves performance counter readings for live gauges through a generic cache that hands back the
 * last known value at once and refreshes stale entries on background tasks. LiveData keys single
 * counters by host, category, counter and instance, and it tracks a per-key gauge maximum that
 * only grows. LiveDataCache marks an entry pending before starting a query delegate. The delegate
 * must finish with UpdateCache on success or ResetPendingUpdate on failure, and both of these also
 * purge long-unused entries. CacheEntry carries the value plus Empty, Error and PendingUpdate
 * flags, and callers receive copies of it. The two result classes are the shapes returned to
 * callers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Communication;
using VideoOS.Reporting.Web.Plugin.Live;
using VideoOS.Reporting.Web.Plugin.Settings;

namespace VideoOS.Reporting.Web.Plugin.Business
{
    /// <summary>
    /// Keeps its cache and maximum table in static fields, so all callers share them.
    /// </summary>
    internal class LiveData
    {
        #region Private data

        /// <summary>
        /// The pre allocated maximum values (max axis value in gauge area)
        /// </summary>
        private static Dictionary<Tuple<string, string, string, string>, int> _maxValue =
            new Dictionary<Tuple<string, string, string, string>, int>();

        /// <summary>
        /// Stores only the latest float sample per counter key.
        /// </summary>
        private static LiveDataCache<Tuple<string, string, string, string>, float> _liveDataCache =
            new LiveDataCache<Tuple<string, string, string, string>, float>();

        #endregion Private data

        #region Internal methods

        /// <summary>
        /// The maximum table is cleared under the same lock that readers use. The cache is replaced
        /// rather than cleared, so query tasks still running write into the new instance.
        /// </summary>
        internal static void ResetCache()
        {
            lock (_maxValue)
            {
                _maxValue.Clear();
            }
            _liveDataCache = new LiveDataCache<Tuple<string, string, string, string>, float>();
        }

        /// <summary>
        /// Gets the value of the specified performance counter. Pushes an update request for a referesh if the cached value is outdated.
        /// </summary>
        /// <param name="hostName">The name of the host machine</param>
        /// <param name="categoryName">The name of the performance counter category</param>
        /// <param name="counterName">The name of the performance counter</param>
        /// <param name="instanceName">The name of the counter instance</param>
        /// <param name="defaultMaxValue">The expected maximum counter value</param>
        ///	<returns>The last counter value</returns>
        internal static LiveDataResult GetPerformanceCounterSample(string hostName, string categoryName, string counterName,
            string instanceName, int defaultMaxValue, IServiceLogger serviceLogger)
        {
            var results = new LiveDataResult();
            var key = new Tuple<string, string, string, string>(hostName, categoryName, counterName, instanceName);
            // Only the first registration of a key sets its maximum to defaultMaxValue. Later
            // calls passing a different default do not change it.
            lock (_maxValue)
            {
                if (!_maxValue.ContainsKey(key))
                {
                    _maxValue.Add(key, defaultMaxValue);
                }
            }
            var queryCounter = new LiveDataCache<Tuple<string, string, string, string>, float>.QueryCounterValue(QueryPerformanceCounter);
            // The first call for a key gets an Empty placeholder and starts the query. Later calls
            // get a copy of the last stored entry.
            var r = _liveDataCache.GetValue(key, queryCounter, serviceLogger);
            // Error is tested before Empty. After a failed query the entry keeps its older value
            // but reports Error, and the result is returned with neither Value nor MaxValue set.
            if (!r.Error)
            {
                if (!r.Empty)
                    results.Value = r.Entry;
                else
                {
                    // A key stays Empty until its first successful query stores a value.
                    results.Empty = true;
                    return results;
                }
            }
            else
            {
                results.Error = true;
                return results;
            }
            var value = r.Entry;
            results.Error = false;

            lock (_maxValue)
            {
                // A reset since the first section has dropped the key.
                if (!_maxValue.ContainsKey(key))
                {
                    _maxValue.Add(key, defaultMaxValue);
                }
                // The maximum only grows. With a default of 100, a sample of 123.4 raises it to
                // 124, and a later sample of 90 leaves it at 124 until ResetCache.
                if (value > _maxValue[key])
                {
                    _maxValue[key] = (int)Math.Ceiling(value);
                }
                results.MaxValue = _maxValue[key];
            }
            return results;
        }

        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// Runs on a background task started by LiveDataCache.GetValue and stores the fetched value
        /// on success.
        /// </summary>
        private static void QueryPerformanceCounter(Tuple<string, string, string, string> key, IServiceLogger serviceLogger, params string[] args)
        {
            try
            {
                serviceLogger.LogToServerLog(String.Format(System.Globalization.CultureInfo.InvariantCulture, "LiveData, query counter: '{0}/{1}/{2}/{3}'", key.Item1, key.Item2, key.Item3, key.Item4), LogType.Debug);
                var value = LiveDataAgent.GetPerformanceCounterInstanceValue(key.Item1, key.Item2, key.Item3, key.Item4);
                _liveDataCache.UpdateCache(key, value);
            }
            catch (Exception e)
            {
                string msg = String.Format(System.Globalization.CultureInfo.InvariantCulture, "Error occourred while quering performance counter '{0}/{1}/{2}/{3}'", key.Item1, key.Item2, key.Item3, key.Item4);
                if (e is System.ServiceModel.EndpointNotFoundException)
                {
                    serviceLogger.LogToServerLog(string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0}: {1}", msg, e.Message), LogType.Error);
                }
                else
                {
                    serviceLogger.LogToServerLog(e, null, LogType.Error);
                }
                // Without this the entry would stay pending, and GetValue would start no further
                // query for the key.
                _liveDataCache.ResetPendingUpdate(key);
            }
        }

        #endregion Private methods
    }

    /// <summary>
    /// Implements a stale-while-refresh cache. GetValue returns the current entry straight away and
    /// starts at most one background query per key at a time. Every access to the dictionary is
    /// guarded by a lock on the dictionary itself.
    /// </summary>
    internal class LiveDataCache<TKey, TValue>
    {
        #region Specific delegates and fields

        private Dictionary<TKey, CacheEntry<TValue>> _liveDataCache =
            new Dictionary<TKey, CacheEntry<TValue>>();

        /// <summary>
        /// A delegate must end by calling UpdateCache or ResetPendingUpdate for its key. Otherwise
        /// PendingUpdate stays true and no refresh starts for that key until PurgeCache drops the
        /// entry.
        /// </summary>
        public delegate void QueryCounterValue(TKey key, IServiceLogger logger, params string[] args);

        #endregion Specific delegates and fields

        #region Internal Methods

        /// <summary>
        /// Returns a snapshot and never waits for the query. A key not yet present gets an Empty
        /// placeholder.
        /// </summary>
        internal CacheEntry<TValue> GetValue(TKey key, QueryCounterValue queryCounterValue, IServiceLogger serviceLogger, params string[] queryArgs)
        {
            CacheEntry<TValue> result;
            lock (_liveDataCache)
            {
                CacheEntry<TValue> liveDataValue = null;
                if (_liveDataCache.TryGetValue(key, out liveDataValue))
                {
                    // The copy snapshots the flags and timestamp. For reference-type values the
                    // Entry object itself is shared with the cache.
                    result = liveDataValue.Copy(liveDataValue.Entry);
                    // PendingUpdate prevents a second task while one is running. Example: with a 5
                    // s lifetime, an entry 6 s old starts one task, and calls made during that
                    // query only read.
                    if ((!liveDataValue.PendingUpdate) && (DateTime.UtcNow - liveDataValue.Timestamp) > TimeSpan.FromSeconds(ConfigSettings.LiveDataCacheEntryLifetimeInSec))
                    {
                        liveDataValue.PendingUpdate = true;
                        Task.Factory.StartNew((state) => queryCounterValue(key, serviceLogger, queryArgs), "QueryPerformanceCounter task");
                    }
                }
                else
                {
                    serviceLogger.LogToServerLog(String.Format(System.Globalization.CultureInfo.InvariantCulture, "LiveDataCache, no cache yet for: '{0}'", key), LogType.Information);
                    liveDataValue = new CacheEntry<TValue>();
                    // Marking the placeholder pending stops concurrent first callers from starting
                    // duplicate queries.
                    liveDataValue.PendingUpdate = true;
                    _liveDataCache[key] = liveDataValue;
                    result = liveDataValue.Copy(liveDataValue.Entry);
                    Task.Factory.StartNew((state) => queryCounterValue(key, serviceLogger, queryArgs), "QueryPerformanceCounter task");
                }
            }
            return result;
        }

        /// <summary>
        /// Works like the other overload, except that a new key is seeded from databaseAccess. That
        /// call runs inside the lock, so other callers of this cache wait while it runs.
        /// </summary>
        internal CacheEntry<TValue> GetValue(TKey key, QueryCounterValue queryCounterValue, Func<Guid, TValue> databaseAccess, Guid recorderId, IServiceLogger serviceLogger, params string[] queryArgs)
        {
            CacheEntry<TValue> result;
            lock (_liveDataCache)
            {
                CacheEntry<TValue> liveDataValue = null;
                if (_liveDataCache.TryGetValue(key, out liveDataValue))
                {
                    result = liveDataValue.Copy(liveDataValue.Entry);
                    if ((!liveDataValue.PendingUpdate) && (DateTime.UtcNow - liveDataValue.Timestamp) > TimeSpan.FromSeconds(ConfigSettings.LiveDataCacheEntryLifetimeInSec))
                    {
                        liveDataValue.PendingUpdate = true;
                        Task.Factory.StartNew((state) => queryCounterValue(key, serviceLogger, queryArgs), "QueryPerformanceCounter task");
                    }
                }
                else
                {
                    serviceLogger.LogToServerLog(String.Format(System.Globalization.CultureInfo.InvariantCulture, "LiveDataCache, no cache yet for: '{0}'", key), LogType.Information);
                    liveDataValue = new CacheEntry<TValue>(databaseAccess(recorderId));
                    liveDataValue.PendingUpdate = true;
                    _liveDataCache[key] = liveDataValue;
                    result = liveDataValue.Copy(liveDataValue.Entry);
                    Task.Factory.StartNew((state) => queryCounterValue(key, serviceLogger, queryArgs), "QueryPerformanceCounter task");
                }
            }
            return result;
        }

        /// <summary>
        /// The new entry has a fresh timestamp, and Empty, Error and PendingUpdate are all false,
        /// which clears any earlier error.
        /// </summary>
        internal void UpdateCache(TKey key, TValue value)
        {
            lock (_liveDataCache)
            {
                PurgeCache();
                _liveDataCache[key] = new CacheEntry<TValue>(value);
            }
        }

        /// <summary>
        /// Keeps the old Entry but flags Error. Renewing the timestamp delays the next query by one
        /// lifetime. A key that has already been removed only triggers a purge.
        /// </summary>
        internal void ResetPendingUpdate(TKey key)
        {
            lock (_liveDataCache)
            {
                CacheEntry<TValue> liveDataValue = null;
                if (_liveDataCache.TryGetValue(key, out liveDataValue))
                {
                    liveDataValue.PendingUpdate = false;
                    liveDataValue.Error = true;
                    liveDataValue.UpdateTimestamp();
                }
                PurgeCache();
            }
        }
        #endregion Internal Methods

        #region Private Methods

        /// <summary>
        /// Drops entries older than ten lifetimes, for example 50 s with a 5 s lifetime, including
        /// pending ones. Keys are collected first because removing entries while enumerating Keys
        /// throws.
        /// </summary>
        private void PurgeCache()
        {
            //If the cached value is outdated, remove the key in question from the cached value dictionary
            List<TKey> purge = new List<TKey>();
            foreach (var key in _liveDataCache.Keys)
            {
                if ((DateTime.UtcNow - _liveDataCache[key].Timestamp) > TimeSpan.FromSeconds(ConfigSettings.LiveDataCacheEntryLifetimeInSec * 10))
                {
                    purge.Add(key);
                }
            }
            foreach (var key in purge)
            {
                _liveDataCache.Remove(key);
            }
        }
        #endregion Private Methods
    }

    /// <summary>
    /// A cached value with its creation time and status flags. Copies of it are what callers
    /// receive.
    /// </summary>
    public class CacheEntry<T>
    {
        public DateTime Timestamp { get; private set; }
        public T Entry { get; private set; }
        public bool PendingUpdate { get; set; }
        public bool Empty { get; set; }
        public bool Error { get; set; }

        /// <summary>
        /// Builds a placeholder that has no value yet: Entry keeps the type's default and Empty is
        /// true.
        /// </summary>
        public CacheEntry()
        {
            Timestamp = DateTime.UtcNow;
            Empty = true;
            Error = false;
        }

        public CacheEntry(T entry)
        {
            Timestamp = DateTime.UtcNow;
            Entry = entry;
            Empty = false;
            Error = false;
        }

        /// <summary>
        /// Used after a failed query so that staleness is measured from the failure.
        /// </summary>
        public void UpdateTimestamp()
        {
            Timestamp = DateTime.UtcNow;
        }

        public CacheEntry<T> Copy(T entry)
        {
            // The constructor sets Empty to false, but the initializer then overwrites it with
            // this entry's flags.
            return new CacheEntry<T>(entry)
            {
                Timestamp = Timestamp,
                PendingUpdate = PendingUpdate,
                Empty = Empty,
                Error = Error
            };
        }
    }

    /// <summary>
    /// Adapter row returned to callers, built either from a stored overview or from live counters.
    /// </summary>
    public class LiveDataAdapterResult
    {
        public string InstanceName { get; set; }

        public float SentSec { get; set; }

        public Unit SentSecUnit { get; set; }

        public float ReceivedSec { get; set; }

        public Unit ReceivedSecUnit { get; set; }

        public float Total { get; set; }

        public Unit TotalUnit { get; set; }

        public float CurrentBandwidth { get; set; }

        public Unit CurrentBandwidthUnit { get; set; }

        public float Utilization { get; set; }

        public Unit UtilizationUnit { get; set; }

        public bool Error { get; set; }

        public bool Empty { get; set; }

        /// <summary>
        /// Throws on null. The stored rows carry no bandwidth or utilization, so those values stay
        /// 0 with Unknown units.
        /// </summary>
        public static LiveDataAdapterResult Convert(AdapterOverview overview)
        {
            if (overview == null)
            {
                throw new ArgumentNullException("overview");
            }
            return new LiveDataAdapterResult()
            {
                CurrentBandwidthUnit = Unit.Unknown,
                InstanceName = overview.AdapterName,
                ReceivedSec = (float)overview.AdapterReceived.Value,
                ReceivedSecUnit = overview.AdapterReceived.Unit,
                SentSec = (float)overview.AdapterSent.Value,
                SentSecUnit = overview.AdapterSent.Unit,
                Total = (float)overview.AdapterTotal.Value,
                TotalUnit = overview.AdapterTotal.Unit,
                UtilizationUnit = Unit.Unknown,
            };
        }
    }

    /// <summary>
    /// Value and MaxValue are set only when neither Error nor Empty is set.
    /// </summary>
    public class LiveDataResult
    {
        public float Value { get; set; }
        public bool Error { get; set; }
        public bool Empty { get; set; }
        public int MaxValue { get; set; }
    }
}
