// Stand-in for the outside management library: the client of the data collector service on a host.
// For this machine it samples the counters itself through System.Diagnostics.PerformanceCounter;
// the counters Mono lacks on Linux are computed from this machine's own figures (see ComputeValues);
// another host fails as an unreachable endpoint does.
using System;
using System.Diagnostics;
using System.IO;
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
            if (!PerformanceCounterCategory.Exists(categoryName, ".") || !PerformanceCounterCategory.CounterExists(counterName, categoryName, "."))
            {
                return ComputeValues(categoryName, counterName, instanceName, sampleSeconds);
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

        /// <summary>
        /// The counters Mono does not have: "Memory/Available MBytes" from Mono's own memory counter,
        /// "LogicalDisk/Disk Read|Write Bytes/sec" from the sectors (512 bytes) of /proc/diskstats, the
        /// instance being the block device, and "Network Interface/Current Bandwidth" in bits per second
        /// from /sys/class/net/INTERFACE/speed (megabits per second). An instance without the figure
        /// is left out of all instances, and fails when asked for by name.
        /// </summary>
        private static PerformanceCounterValue[] ComputeValues(string categoryName, string counterName, string instanceName, int sampleSeconds)
        {
            Func<string, double?> read;
            string[] instanceNames;
            bool rate = categoryName == "LogicalDisk";
            switch (categoryName + "/" + counterName)
            {
                case "Memory/Available MBytes":
                    instanceNames = new[] { instanceName ?? "" };
                    read = name => new PerformanceCounter("Mono Memory", "Available Physical Memory", "", ".").RawValue / 1048576.0;
                    break;
                case "LogicalDisk/Disk Read Bytes/sec":
                case "LogicalDisk/Disk Write Bytes/sec":
                    int sectorsField = counterName.Contains("Read") ? 5 : 9;
                    Func<string[][]> disks = () => File.ReadAllLines("/proc/diskstats").Select(line => line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)).ToArray();
                    instanceNames = instanceName != null ? new[] { instanceName } : disks().Select(fields => fields[2]).ToArray();
                    read = name => disks().Where(fields => fields[2] == name).Select(fields => (double?)double.Parse(fields[sectorsField]) * 512).FirstOrDefault();
                    break;
                case "Network Interface/Current Bandwidth":
                    instanceNames = instanceName != null ? new[] { instanceName } : new PerformanceCounterCategory(categoryName, ".").GetInstanceNames();
                    read = name =>
                    {
                        try
                        {
                            double speed = double.Parse(File.ReadAllText(Path.Combine("/sys/class/net", name, "speed")));
                            return speed > 0 ? speed * 1000000 : (double?)null;
                        }
                        catch (IOException)
                        {
                            return null;
                        }
                    };
                    break;
                default:
                    throw new InvalidOperationException("Counter '" + counterName + "' does not exist in the category '" + categoryName + "'.");
            }
            var first = instanceNames.Select(read).ToArray();
            var clock = Stopwatch.StartNew();
            Thread.Sleep(sampleSeconds * 1000);
            var values = instanceNames.Select((name, i) => new { name, first = first[i], second = read(name) })
                .Where(sample => sample.first != null && sample.second != null)
                .Select(sample => new PerformanceCounterValue { InstanceName = sample.name, CounterName = counterName, CalculatedValue = (float)(rate ? (sample.second - sample.first) / clock.Elapsed.TotalSeconds : sample.second) })
                .ToArray();
            if (instanceName != null && values.Length == 0)
            {
                throw new InvalidOperationException("Instance '" + instanceName + "' does not exist in the category '" + categoryName + "' for counter '" + counterName + "'.");
            }
            return values;
        }

        public void Close()
        {
        }

        public void Abort()
        {
        }
    }
}
