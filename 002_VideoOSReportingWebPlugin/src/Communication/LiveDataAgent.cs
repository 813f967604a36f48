using System;
using System.Collections.Generic;
using VideoOS.Management.Common;
using VideoOS.Reporting.Web.Plugin.Settings;

namespace VideoOS.Reporting.Web.Plugin.Communication
{
    /// <summary>
    /// Reads performance counters from a host through a live data collection client that is opened
    /// and closed on every call.
    /// </summary>
    internal class LiveDataAgent
    {
        /// <summary>
        /// Get result for specific performance counter.
        /// </summary>
        /// <param name="hostname">The host name.</param>
        /// <param name="categoryName">Name of performance counter category.</param>
        /// <param name="counterNames">Names of counter types.</param>
        /// <returns> Performace counter result array.</returns>
        public static List<VideoOS.Management.Common.PerformanceCounterValue> GetPerformanceCounterValues(string hostname, string categoryName, string[] counterNames)
        {
            // Checked before a client is created, so a null list never opens a connection.
            if (counterNames == null)
            {
                throw new ArgumentNullException("counterNames");
            }

            LiveDataCollectionClient client = null;
            var pcResult = new List<VideoOS.Management.Common.PerformanceCounterValue>();
            try
            {
                client = new LiveDataCollectionClient(hostname);
                foreach (var counterName in counterNames)
                {
                    // One remote call per counter name; a null instance name asks for all
                    // instances of the counter.
                    var counterValues = client.GetPerformanceCounterValues(categoryName, counterName, null, ConfigSettings.DataCollectorSampleFrequenceInSec);
                    pcResult.AddRange(counterValues);
                }

                client.Close();

                return pcResult;
            }
            catch (Exception)
            {
                // On failure the client is closed if possible, and aborted if closing also fails,
                // before the original exception is rethrown.
                if (client != null)
                {
                    try
                    {
                        client.Close();
                    }
                    catch
                    {
                        client.Abort();
                    }
                }

                // A bare throw keeps the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Get the performance counter value for specific category name, instance name and counter name.
        /// </summary>
        /// <param name="hostname">The host name.</param>
        /// <param name="categoryName">Name of the category.</param>
        /// <param name="counterName">Name of the counter.</param>
        /// <param name="instanceName">Name of the instance.</param>
        /// <returns> value of performance counter.</returns>
        public static float GetPerformanceCounterInstanceValue(string hostname, string categoryName, string counterName, string instanceName)
        {
            LiveDataCollectionClient client = null;

            try
            {
                client = new LiveDataCollectionClient(hostname);
                var values = client.GetPerformanceCounterValues(categoryName, counterName, instanceName, ConfigSettings.DataCollectorSampleFrequenceInSec);
                client.Close();
                // Only the first returned value is used; an empty result throws and is rethrown to
                // the caller.
                return values[0].CalculatedValue;
            }
            catch (Exception)
            {
                if (client != null)
                {
                    try
                    {
                        client.Close();
                    }
                    catch
                    {
                        client.Abort();
                    }
                }

                throw;
            }
        }
    }
}
