using VideoOS.Reporting.Web.Plugin.Alarm;
using VideoOS.Reporting.Web.Plugin.Business;
using Xunit;

namespace Tests.Plugin
{
    public class SecurityTests
    {
        [Fact]
        public void AuthenticateToken_RejectsAnEmptyToken()
        {
            Assert.Contains("'userToken'", Assert.Throws<InvalidParameterException>(() => ReportSecurity.AuthenticateToken("")).Message);
        }
    }
}
