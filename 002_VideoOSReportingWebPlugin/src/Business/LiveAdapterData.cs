/*
 * Serves per-adapter network traffic figures for one recording server from a cache that callers
 * read immediately while refreshes run in the background. The first request for a hostname seeds
 * the cache from stored adapter overviews in the database and starts a live performance counter
 * query. QueryAdapterCounters groups the returned samples by adapter instance, derives rates,
 * totals and utilization, and writes the result back under that hostname. On failure the entry is
 * flagged as errored instead, and its previous adapters stay in place. GetAdaptersLiveData
 * flattens whatever the cached entry holds into an array.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Communication;
using VideoOS.Reporting.Web.Plugin.Live;
using VideoOS.Reporting.Web.Plugin.Settings;

namespace VideoOS.Reporting.Web.Plugin.Business
{
    /// <summary>
    /// Provides live data for network interface adapter
    /// </summary>
    public static class LiveAdapterData
    {
        #region Constants

        /// <summary>
        /// The category and the three counter names are what is requested from the agent. The
        /// counter names are also the keys used to pick each value back out of the per-instance
        /// grouping, so a change here affects both.
        /// </summary>
        private const string AdapterCategoryName = "Network Interface";
        private const string AdapterSentCounterName = "Bytes Sent/sec";
        private const string AdapterReceivedCounterName = "Bytes Received/sec";
        private const string AdapterBandwidthCounterName = "Current Bandwidth";

        #endregion Constants

        #region Private data

        /// <summary>
        /// Holds one entry per hostname, and each entry maps adapter names to results. ClearCache
        /// replaces this instance rather than emptying it.
        /// </summary>
        private static LiveDataCache<string, AdapterResultHost> _liveDataAdapterHostCache = new LiveDataCache<string, AdapterResultHost>();

        #endregion Private data

        #region Internal methods

        internal static void ClearCache()
        {
            // A query task still running when this executes writes its result into the new
            // instance, because QueryAdapterCounters reads this field only when it finishes.
            _liveDataAdapterHostCache = new LiveDataCache<string, AdapterResultHost>();
        }

        /// <summary>
        /// Gets live adapter data for the specified recorder
        /// </summary>
        /// <param name="hostname">The hostname of the recording server</param>
        internal static LiveDataAdapterResult[] GetAdaptersLiveData(Guid recorderId, string hostname, IServiceLogger serviceLogger)
        {
            var queryCounter = new LiveDataCache<string, AdapterResultHost>.QueryCounterValue(QueryAdapterCounters);
            // This returns at once without waiting for the query. On the first call for a hostname
            // it returns the database snapshot. Later calls return the last cached adapters and
            // start a refresh once the entry is older than the configured lifetime. Error is not
            // checked, so after a failed query the previous adapters are still returned.
            var result = _liveDataAdapterHostCache.GetValue(hostname, queryCounter, QueryDatabase, recorderId, serviceLogger);
            var retList = new List<LiveDataAdapterResult>();
            if (result.Entry != null)
            {
                retList.AddRange(result.Entry.Values);
            }
            return retList.ToArray();
        }

        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// Supplies a host's first cache entry so callers see stored figures before the live query
        /// completes. A null overview array gives an empty host. Converted rows carry Unknown units
        /// for bandwidth and utilization.
        /// </summary>
        private static AdapterResultHost QueryDatabase(Guid recorderId)
        {
            AdapterOverview[] overviews = Database.AdapterOverview(recorderId);
            AdapterResultHost result = new AdapterResultHost();
            if (overviews != null)
            {
                foreach (var overview in overviews)
                {
                    result.Add(overview.AdapterName, LiveDataAdapterResult.Convert(overview));
                }
            }
            return result;
        }

        /// <summary>
        /// Runs on a background task started by the cache. If the endpoint is not found, only the
        /// exception message is logged; any other exception is logged in full. In both cases the
        /// entry is marked errored and no longer pending, so the next refresh waits a full
        /// lifetime.
        /// </summary>
        private static void QueryAdapterCounters(string hostname, IServiceLogger serviceLogger, params string[] args)
        {
            try
            {
                serviceLogger.LogToServerLog(String.Format(CultureInfo.InvariantCulture, "LiveAdapterData, query counters for: '{0}'", hostname), LogType.Debug);
                string[] counterNames = { AdapterSentCounterName, AdapterReceivedCounterName, AdapterBandwidthCounterName };
                var counterValues = LiveDataAgent.GetPerformanceCounterValues(hostname, AdapterCategoryName, counterNames);
                var adapterHost = GetAdapterCounterAdapterResultHost(counterValues);
                _liveDataAdapterHostCache.UpdateCache(hostname, adapterHost);
            }
            catch (Exception e)
            {
                string msg = String.Format(CultureInfo.InvariantCulture, "Error occourred while quering adapter performance counters for '{0}'", hostname);
                if (e is System.ServiceModel.EndpointNotFoundException)
                {
                    serviceLogger.LogToServerLog(string.Format(CultureInfo.InvariantCulture, "{0}: {1}", msg, e.Message), LogType.Error);
                }
                else
                {
                    serviceLogger.LogToServerLog(e, null, LogType.Error);
                }
                _liveDataAdapterHostCache.ResetPendingUpdate(hostname);
            }
        }

        /// <summary>
        /// Builds one result per adapter instance from the grouped samples. A counter missing for
        /// an instance reads as 0 through TryGetValue. A counter name repeated within one instance
        /// makes Add throw, and the caller's catch turns that into an error entry.
        /// </summary>
        private static AdapterResultHost GetAdapterCounterAdapterResultHost(List<Management.Common.PerformanceCounterValue> counterValues)
        {
            counterValues.Sort((x, y) => String.Compare(x.InstanceName, y.InstanceName, StringComparison.OrdinalIgnoreCase));
            Dictionary<string, Dictionary<string, float>> preresult = new Dictionary<string, Dictionary<string, float>>();
            foreach (var counterValue in counterValues)
            {
                Dictionary<string, float> values;
                if (!preresult.TryGetValue(counterValue.InstanceName, out values))
                {
                    values = new Dictionary<string, float>();
                    preresult.Add(counterValue.InstanceName, values);
                }
                values.Add(counterValue.CounterName, counterValue.CalculatedValue);
            }

            AdapterResultHost result = new AdapterResultHost();
            float bytesSent;
            float bytesReceived;
            float currentBandwidthData;
            float total;
            float bandwidthUtilization;
            foreach (KeyValuePair<string, Dictionary<string, float>> pair in preresult)
            {
                LiveDataAdapterResult adapterResult = new LiveDataAdapterResult();
                pair.Value.TryGetValue(AdapterSentCounterName, out bytesSent);
                pair.Value.TryGetValue(AdapterReceivedCounterName, out bytesReceived);
                pair.Value.TryGetValue(AdapterBandwidthCounterName, out currentBandwidthData);
                // Utilization is traffic in bits per second as a percentage of bandwidth. Example:
                // sent 500,000 plus received 750,000 gives 1,250,000 B/s, times 8 is 10,000,000
                // bit/s, and against a bandwidth of 100,000,000 that is 10.
                total = bytesSent + bytesReceived;
                bandwidthUtilization = currentBandwidthData != 0 ? total * 8f * 100f / currentBandwidthData : 0;
                adapterResult.InstanceName = pair.Key;

                // Byte rates go through the byte ladder with 1024, while bandwidth later uses the
                // bit ladder with 1000. Each returned tuple gives the scaled value in Item1 and
                // its unit in Item2.
                var unitBytes = new[] { Unit.BytesSec, Unit.KBSec, Unit.MBSec };
                var unitBits = new[] { Unit.bps, Unit.Kbps, Unit.Mbps, Unit.Gbps };

                var sentTuple = DataUnitUtility.GetCalculatedUnit(bytesSent, unitBytes, 999f, 1024f);
                adapterResult.SentSec = sentTuple.Item1;
                adapterResult.SentSecUnit = sentTuple.Item2;

                var receivedTuple = DataUnitUtility.GetCalculatedUnit(bytesReceived, unitBytes, 999f, 1024f);
                adapterResult.ReceivedSec = receivedTuple.Item1;
                adapterResult.ReceivedSecUnit = receivedTuple.Item2;

                var totalTuple = DataUnitUtility.GetCalculatedUnit(total, unitBytes, 999f, 1024f);
                adapterResult.Total = totalTuple.Item1;
                adapterResult.TotalUnit = totalTuple.Item2;

                // A bandwidth that is reported as 0, or is absent, yields 0 with Unknown units
                // instead of a division by zero.
                if (currentBandwidthData == 0)
                {
                    adapterResult.Utilization = 0;
                    adapterResult.UtilizationUnit = Unit.Unknown;
                    adapterResult.CurrentBandwidth = 0;
                    adapterResult.CurrentBandwidthUnit = Unit.Unknown;
                }
                else
                {
                    var currentBandwidthTuple = DataUnitUtility.GetCalculatedUnit(currentBandwidthData, unitBits, 999f, 1000f);
                    bandwidthUtilization = currentBandwidthData != 0 ? total * 8f * 100f / currentBandwidthData : 0;
                    adapterResult.Utilization = bandwidthUtilization;
                    adapterResult.UtilizationUnit = Unit.Percent;

                    adapterResult.CurrentBandwidth = currentBandwidthTuple.Item1;
                    adapterResult.CurrentBandwidthUnit = currentBandwidthTuple.Item2;
                }

                result.Add(adapterResult.InstanceName, adapterResult);
            }
            return result;
        }

        #endregion Private methods

        #region Private classes

        /// <summary>
        /// For a host seeded from the database the keys are stored adapter names; for live data
        /// they are counter instance names.
        /// </summary>
        private class AdapterResultHost : Dictionary<string, LiveDataAdapterResult>
        { }

        #endregion Private classes
    }
}
