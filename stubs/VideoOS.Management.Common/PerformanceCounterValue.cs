// Stand-in for the outside management library: one performance counter reading of a data collector.
namespace VideoOS.Management.Common
{
    public class PerformanceCounterValue
    {
        public string InstanceName { get; set; }
        public string CounterName { get; set; }
        public float CalculatedValue { get; set; }
    }
}
