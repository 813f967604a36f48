/*
 * One adapter counter reading: a double Value with its Unit, a Raw number and an InstanceId.
 */
using VideoOS.Reporting.Web.Plugin.Live;

namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    public class AdapterCounter
    {
        public double Value { get; set; }
        public Unit Unit { get; set; }
        public int InstanceId { get; set; }
        public double Raw { get; set; }
    }
}
