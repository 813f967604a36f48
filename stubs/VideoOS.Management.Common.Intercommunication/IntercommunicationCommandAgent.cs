// Stand-in for the outside intercommunication library: the agent that asks an event server to
// generate an alarm report. The event server must be this machine (another fails as an
// unreachable endpoint does); its servers and alarms are in "Alarms.xml" in the stand-in state folder:
//   <EventServer>
//     <Server Name="..." Included="true" State="..." />
//     <Alarm MinutesAgo="90" Category="..." State="..." Priority="..." ReasonCode="..." Site="..." ResponseTime="..." />
//   </EventServer>
// A report of type T takes the alarms raised within the interval (0 day, 1 week, 2 month, 3 six
// months, 4 year) and groups them by their attribute T. Each group gives its alarm count per day in
// the caller's time zone and, for each requested step size S, its count per S-minute step from the
// interval's start (keyed by the step's start in minutes). Culture and session are not used.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.ServiceModel;
using System.Text;
using System.Xml.Linq;
using Stubs;

namespace VideoOS.Management.Common.Intercommunication
{
    public class IntercommunicationCommandAgent
    {
        private static readonly int[] IntervalDays = { 1, 7, 30, 182, 365 };

        public IntercommunicationReport GenerateReport(string serverAddress, string token, string culture, TimeZoneInfo timeZone, Guid wcfSessionId, IntercommunicationReportRequest request)
        {
            if (!ThisMachine.Is(serverAddress))
            {
                throw new EndpointNotFoundException("No event server is listening on '" + serverAddress + "'.");
            }
            if (request.Interval < 0 || request.Interval >= IntervalDays.Length)
            {
                throw new FaultException<IntercommunicationServiceFault>(new IntercommunicationServiceFault { ErrorReason = IntercommunicationFaultType.Unknown }, "Unknown interval " + request.Interval);
            }
            var state = XDocument.Load(StubsState.PathOf("Alarms.xml")).Root;
            DateTime now = DateTime.UtcNow, start = now.AddDays(-IntervalDays[request.Interval]);
            int[] stepSizes = XElement.Parse(request.Data).Elements("stepSize").Select(step => (int)step).ToArray();
            var groups = state.Elements("Alarm")
                .Select(alarm => new { Time = now.AddMinutes(-(double)alarm.Attribute("MinutesAgo")), Value = (string)alarm.Attribute(request.ReportType) })
                .Where(alarm => alarm.Value != null && alarm.Time >= start)
                .GroupBy(alarm => alarm.Value, alarm => alarm.Time)
                .ToList();
            return new IntercommunicationReport
            {
                DateTimeResults = groups.Select(group => new IntercommunicationReportDateTimeResult
                {
                    Id = IdOf(request.ReportType, group.Key),
                    Name = group.Key,
                    Data = group.GroupBy(time => TimeZoneInfo.ConvertTimeFromUtc(time, timeZone).Date).OrderBy(day => day.Key)
                        .Select(day => new KeyValuePair<DateTime, double>(day.Key, day.Count())).ToArray()
                }).ToArray(),
                DoubleResults = groups.SelectMany(group => stepSizes.Select(stepSize => new IntercommunicationReportDoubleResult
                {
                    Id = IdOf(request.ReportType, group.Key),
                    Name = group.Key,
                    StepSize = stepSize,
                    Data = group.GroupBy(time => Math.Floor((time - start).TotalMinutes / stepSize) * stepSize).OrderBy(step => step.Key)
                        .Select(step => new KeyValuePair<double, double>(step.Key, step.Count())).ToArray()
                })).ToArray(),
                Servers = state.Elements("Server").Select(server => new IntercommunicationReportServer
                {
                    Name = (string)server.Attribute("Name"),
                    Included = (bool)server.Attribute("Included"),
                    State = (string)server.Attribute("State")
                }).ToArray()
            };
        }

        /// <summary>The same sub-report keeps its id from report to report.</summary>
        private static Guid IdOf(string reportType, string name)
        {
            using (var md5 = MD5.Create())
            {
                return new Guid(md5.ComputeHash(Encoding.UTF8.GetBytes(reportType + "/" + name)));
            }
        }
    }
}
