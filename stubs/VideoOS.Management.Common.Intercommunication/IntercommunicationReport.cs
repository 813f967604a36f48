// Stand-in for the outside intercommunication library: the alarm report request, the report, and
// the fault an event server answers with.
using System;
using System.Collections.Generic;

namespace VideoOS.Management.Common.Intercommunication
{
    public class IntercommunicationReportRequest
    {
        public string ReportType { get; set; }
        public int Interval { get; set; }
        /// <summary>Extra request data as XML, e.g. the step sizes of the summaries.</summary>
        public string Data { get; set; }
    }

    public class IntercommunicationReport
    {
        public IntercommunicationReportDateTimeResult[] DateTimeResults { get; set; }
        public IntercommunicationReportDoubleResult[] DoubleResults { get; set; }
        public IntercommunicationReportServer[] Servers { get; set; }
    }

    /// <summary>A series of values over time.</summary>
    public class IntercommunicationReportDateTimeResult
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public KeyValuePair<DateTime, double>[] Data { get; set; }
    }

    /// <summary>A summary of values in steps of StepSize minutes.</summary>
    public class IntercommunicationReportDoubleResult
    {
        public Guid Id { get; set; }
        public string Name { get; set; }
        public int StepSize { get; set; }
        public KeyValuePair<double, double>[] Data { get; set; }
    }

    public class IntercommunicationReportServer
    {
        public string Name { get; set; }
        public bool Included { get; set; }
        public string State { get; set; }
    }

    public class IntercommunicationServiceFault
    {
        public IntercommunicationFaultType ErrorReason { get; set; }
    }

    public enum IntercommunicationFaultType
    {
        Unknown,
        AccessDenied,
        InvalidTimeout,
        InvalidToken
    }
}
