/*
 * Pairs a report's Guid identifier with a name.
 */
using System;

namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    public class AlarmSubReport
    {
        public Guid ReportId { get; set; }
        public string Name { get; set; }
    }
}
