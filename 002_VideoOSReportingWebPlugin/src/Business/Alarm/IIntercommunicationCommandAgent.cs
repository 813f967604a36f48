/*
 * Contract for producing an intercommunication report. The caller supplies server address, token,
 * culture, time zone, a WCF session id and the request.
 */
namespace VideoOS.Reporting.Web.Plugin.Business.Alarm
{
    using System;

    using VideoOS.Management.Common.Intercommunication;

    public interface IIntercommunicationCommandAgent
    {
        IntercommunicationReport GenerateReport(
            string serverAddress, 
            string token, 
            string culture, 
            TimeZoneInfo timeZone, 
            Guid wcfSessionId, 
            IntercommunicationReportRequest request);
    }
}
