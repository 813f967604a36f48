using System;
using VideoOS.Reporting.Web.Plugin.Alarm;
using Xunit;

namespace Tests.Plugin
{
    public class AlarmTests
    {
        private static readonly Guid SessionId = Guid.NewGuid();
        private static readonly Guid WcfSessionId = Guid.NewGuid();

        private static AlarmDataParameters Parameters(string token = "token") =>
            new AlarmDataParameters(SessionId, "Category", 0, "localhost", token, "en-US", TimeZoneInfo.Utc, WcfSessionId);

        [Fact]
        public void ValidateParameters_NamesTheFirstEmptyParameter()
        {
            var parameters = Parameters();
            parameters.ValidateParameters();

            parameters.Culture = "";
            parameters.Token = null;
            Assert.Contains("'Culture'", Assert.Throws<InvalidParameterException>(() => parameters.ValidateParameters()).Message);

            var noTimeZone = new AlarmDataParameters { EventServerAddress = "a", ReportType = "r", Culture = "c", Token = "t" };
            Assert.Contains("'TimeZone'", Assert.Throws<InvalidParameterException>(() => noTimeZone.ValidateParameters()).Message);
        }

        [Fact]
        public void Equals_ComparesEveryField()
        {
            Assert.True(Parameters().Equals(Parameters()));
            Assert.False(Parameters().Equals(Parameters("new token")));
            var otherWcfSession = Parameters();
            otherWcfSession.WcfSessionId = Guid.NewGuid();
            Assert.False(Parameters().Equals(otherWcfSession));
            Assert.False(Parameters().Equals(null));
        }
    }
}
