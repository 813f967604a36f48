/*
 * One timed sample: a double Value paired with its DateTime.
 */
using System;

namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    public class HistoryData
    {
        public double Value { get; set; }
        public DateTime Time { get; set; }
    }
}
