// Stand-in for the outside intercommunication library: the agent that asks an event server to
// generate an alarm report.
using System;

namespace VideoOS.Management.Common.Intercommunication
{
    public class IntercommunicationCommandAgent
    {
        public IntercommunicationReport GenerateReport(string serverAddress, string token, string culture, TimeZoneInfo timeZone, Guid wcfSessionId, IntercommunicationReportRequest request)
        {
            throw new NotImplementedException("The event server stand-in comes with the plug-in's run issue.");
        }
    }
}
