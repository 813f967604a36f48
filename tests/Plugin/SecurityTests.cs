using System.IO;
using System.Net;
using Tests.UACParts;
using VideoOS.Reporting.Web.Plugin.Alarm;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business;
using VideoOS.Reporting.Web.Plugin.Communication;
using Xunit;
using static Tests.Plugin.PluginStandIns;

namespace Tests.Plugin
{
    [Collection("StandInState")]
    public class SecurityTests
    {
        public SecurityTests()
        {
            _ = Port;
        }

        [Fact]
        public void AuthenticateToken_RejectsAnEmptyToken()
        {
            // The message names the empty parameter userToken.
            Assert.Contains("'userToken'", Assert.Throws<InvalidParameterException>(() => ReportSecurity.AuthenticateToken("")).Message);
        }

        [Fact]
        public void CorporateToken_AuthenticatesAndAMadeUpTokenDoesNot()
        {
            using (new StandInState())
            {
                string token = ReportSecurity.GetCorporateToken(CredentialCache.DefaultCredentials);
                Assert.StartsWith("TOKEN#", token);
                Assert.True(ReportSecurity.AuthenticateToken(token));
                Assert.False(ReportSecurity.AuthenticateToken("TOKEN#made-up#"));
            }
        }

        [Fact]
        public void AppPoolToken_IsRenewedPastHalfItsLifetimeAndEmptiedByAFailedLogin()
        {
            using (var state = new StandInState())
            {
                string users = File.ReadAllText(Path.Combine(state.Folder, "ServerCommandService.xml"));
                // A zero-minute lifetime makes every new token close to expiring at once, so each
                // refresh is due to replace it.
                Write("ServerCommandService.xml", users.Replace("TokenLifetimeMinutes=\"240\"", "TokenLifetimeMinutes=\"0\""));
                ServerCommandService.RefreshAppPoolSecurityToken(ServiceLogger.Instance);
                // First waits for a token that is already close to expiring, then for a different
                // token that replaces it.
                string first = WaitFor(() => ServerCommandService.GetAppPoolSecurityToken(ServiceLogger.Instance), token => token.Token != "" && token.IsCloseToExpire).Token;
                WaitFor(() => ServerCommandService.GetAppPoolSecurityToken(ServiceLogger.Instance).Token, token => token != "" && token != first);

                // An unreadable user list makes the login fail, which empties the token rather
                // than keeping the old one.
                Write("ServerCommandService.xml", "not a user list");
                WaitFor(() => ServerCommandService.GetAppPoolSecurityToken(ServiceLogger.Instance).Token, token => token == "");

                // Restoring the list with its 240-minute lifetime yields a token again, and the
                // same token is returned on later reads.
                Write("ServerCommandService.xml", users);
                string kept = WaitFor(() => ServerCommandService.GetAppPoolSecurityToken(ServiceLogger.Instance).Token, token => token != "");
                Assert.Equal(kept, ServerCommandService.GetAppPoolSecurityToken(ServiceLogger.Instance).Token);
            }
        }
    }
}
