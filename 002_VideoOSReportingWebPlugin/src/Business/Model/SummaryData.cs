/*
 * Pairs a double Value with a double SummaryStep.
 */
namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    public class SummaryData
    {
        public double Value { get; set; }
        public double SummaryStep { get; set; }
    }
}
