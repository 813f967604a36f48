/*
 * Implements IIntercommunicationCommandAgent by holding one IntercommunicationCommandAgent,
 * created in the constructor, and forwarding GenerateReport to it.
 */
using System;
using VideoOS.Management.Common.Intercommunication;

namespace VideoOS.Reporting.Web.Plugin.Business.Alarm
{
    public class IntercommunicationCommandAgentWrapper: IIntercommunicationCommandAgent
    {
        private IntercommunicationCommandAgent _agent;

        public IntercommunicationCommandAgentWrapper()
        {
            _agent = new IntercommunicationCommandAgent();
        }

        public IntercommunicationReport GenerateReport(string serverAddress, string token, string culture, TimeZoneInfo timeZone, Guid wcfSessionId, IntercommunicationReportRequest request)
        {
            // Every argument is passed through unchanged and the agent's report is returned as is.
            return _agent.GenerateReport(serverAddress, token, culture, timeZone, wcfSessionId, request);
        }
    }
}
