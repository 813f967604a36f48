/*
 * XML namespace URIs for the platform's web services, kept as constants. The ServerCommandService
 * value equals the namespace in the XmlType attributes on the generated Communication.Server
 * enums, so the two must stay the same for serialization to match.
 */
namespace VideoOS.Web.Services
{
    internal static class Namespaces
    {
        internal const string ServerCommandService = "http://videoos.net/2/XProtectCSServerCommand";
        internal const string RecorderCommandService = "http://videoos.net/2/XProtectCSRecorderCommand";
        internal const string RecorderStatusService = "http://videoos.net/2/XProtectCSRecorderStatus";
        internal const string RecorderStatusService2 = "http://videoos.net/2/XProtectCSRecorderStatus2";
        internal const string ServiceRegistrationService = "http://videoos.net/2/XProtectCSServiceRegistration";
        internal const string LogService = "http://videoos.net/2/XProtectLogService";
        internal const string AuthorizationService = "http://videoos.net/2/XProtectCSAuthorization";
    }
}
