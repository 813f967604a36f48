/*
 * Holds a report client's authentication type, anonymity flag, optional identity token, user name
 * parts and Sid; GetClientAuthenticationType maps a string to ClientAuthenticationType, defaulting
 * to None.
 */
using System.Xml.Serialization;
using VideoOS.Reporting.Web.Plugin.Base;

namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    public class ReportClientInfo
    {
        public ClientAuthenticationType AuthenticationType { get; set; }
        public bool IsAnonymous { get; set; }

        public IdentityTokenInfo IdentityToken { get; set; }

        public string FullUserName { get; set; }

        public string UserName { get; set; }
        public string UserDomain { get; set; }

        public string Sid { get; set; }

        /// <summary>
        /// Sets only the type and anonymity flag; the token and name properties start null.
        /// </summary>
        public ReportClientInfo(ClientAuthenticationType authenticationType, bool isAnonymous)
        {
            AuthenticationType = authenticationType;
            IsAnonymous = isAnonymous;
            IdentityToken = null;
            FullUserName = null;
            UserName = null;
            UserDomain = null;
        }

        public static ClientAuthenticationType GetClientAuthenticationType(string authenticationType)
        {
            // Enum.Parse runs, ignoring case, only when EnumUtility.IsDefined accepts the string;
            // any other string gives None.
            if (EnumUtility.IsDefined(typeof(ClientAuthenticationType), authenticationType))
            {
                return (ClientAuthenticationType)System.Enum.Parse(typeof(ClientAuthenticationType), authenticationType, true);
            }
            return ClientAuthenticationType.None;
        }
    }
}
