// Stand-in for the outside management library: the client of the data collector service on a host.
// For this machine it samples the counters itself through System.Diagnostics.PerformanceCounter;
// another host fails as an unreachable endpoint does.
using System.Diagnostics;
using System.Linq;
using System.ServiceModel;
using System.Threading;

namespace VideoOS.Management.Common
{
    public class LiveDataCollectionClient
    {
        private readonly string _hostName;

        public LiveDataCollectionClient(string hostName)
        {
            _hostName = hostName;
        }

        /// <summary>
        /// Samples the counter twice, <paramref name="sampleSeconds"/> apart, and gives the calculated
        /// value of each instance.
        /// </summary>
        /// <param name="instanceName">The counter instance; null for every instance.</param>
        public PerformanceCounterValue[] GetPerformanceCounterValues(string categoryName, string counterName, string instanceName, int sampleSeconds)
        {
            if (!ThisMachine.Is(_hostName))
            {
                throw new EndpointNotFoundException("No data collector is listening on '" + _hostName + "'.");
            }
            string[] instanceNames = instanceName != null ? new[] { instanceName } : new PerformanceCounterCategory(categoryName, ".").GetInstanceNames();
            var counters = instanceNames.Select(name => new PerformanceCounter(categoryName, counterName, name, ".")).ToArray();
            foreach (var counter in counters)
            {
                counter.NextValue();
            }
            Thread.Sleep(sampleSeconds * 1000);
            return counters.Select(counter => new PerformanceCounterValue { InstanceName = counter.InstanceName, CounterName = counterName, CalculatedValue = counter.NextValue() }).ToArray();
        }

        public void Close()
        {
        }

        public void Abort()
        {
        }
    }
}
