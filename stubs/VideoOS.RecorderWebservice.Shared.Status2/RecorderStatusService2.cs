// Stand-in for the outside recording server library: the SOAP client of a recording server's
// status service (version 2), built on System.Web.Services.
using System;
using System.Web.Services;
using System.Web.Services.Description;
using System.Web.Services.Protocols;

namespace VideoOS.RecorderWebservice.Shared.Status2
{
    [WebServiceBinding(Name = "RecorderStatusService2Soap", Namespace = RecorderStatusService2.Namespace)]
    public class RecorderStatusService2 : SoapHttpClientProtocol
    {
        public const string Namespace = "urn:VideoOS.RecorderWebservice.Shared.Status2";

        [SoapDocumentMethod(Namespace + "/GetRecorderStatus", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public AttachAndConnectionState GetRecorderStatus(string token)
        {
            return (AttachAndConnectionState)Invoke("GetRecorderStatus", new object[] { token })[0];
        }

        [SoapDocumentMethod(Namespace + "/GetCurrentDeviceStatus", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Status GetCurrentDeviceStatus(string token, Guid[] deviceIds)
        {
            return (Status)Invoke("GetCurrentDeviceStatus", new object[] { token, deviceIds })[0];
        }

        [SoapDocumentMethod(Namespace + "/GetVideoDeviceStatistics", RequestNamespace = Namespace, ResponseNamespace = Namespace, Use = SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public VideoDeviceStatistics[] GetVideoDeviceStatistics(string token, Guid[] deviceIds)
        {
            return (VideoDeviceStatistics[])Invoke("GetVideoDeviceStatistics", new object[] { token, deviceIds })[0];
        }
    }
}
