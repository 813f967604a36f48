using System;
using System.Linq;
using System.ServiceModel;
using Tests.UACParts;
using VideoOS.Management.Common.Intercommunication;
using VideoOS.Reporting.Web.Plugin.Alarm;
using VideoOS.Reporting.Web.Plugin.Business.Alarm;
using Xunit;
using static Tests.Plugin.PluginStandIns;

namespace Tests.Plugin
{
    [Collection("StandInState")]
    public class AlarmTests
    {
        /// <summary>
        /// Fixed for the class, so every Parameters() built with defaults shares one session. Tests
        /// that must not see reports cached by other tests pass a fresh session id instead.
        /// </summary>
        private static readonly Guid SessionId = Guid.NewGuid();
        private static readonly Guid WcfSessionId = Guid.NewGuid();

        /// <summary>
        /// Only the token and the session can vary; every other field is constant, so two calls
        /// with the same arguments give equal parameters.
        /// </summary>
        private static AlarmDataParameters Parameters(string token = "token", Guid? sessionId = null) =>
            new AlarmDataParameters(sessionId ?? SessionId, "Category", 0, "localhost", token, "en-US", TimeZoneInfo.Utc, WcfSessionId);

        /// <summary>
        /// Fake agent that counts report requests and returns whatever Answer yields. A test can
        /// use it to count cache misses, or to inject a thrown exception or a null report.
        /// </summary>
        private class Agent : IIntercommunicationCommandAgent
        {
            public int Calls;
            /// <summary>
            /// The default answer is a report with an empty server list; the caching test only
            /// counts calls and never looks at the contents.
            /// </summary>
            public Func<IntercommunicationReport> Answer = () => new IntercommunicationReport { Servers = new IntercommunicationReportServer[0] };

            public IntercommunicationReport GenerateReport(string serverAddress, string token, string culture, TimeZoneInfo timeZone, Guid wcfSessionId, IntercommunicationReportRequest request)
            {
                Calls++;
                return Answer();
            }
        }

        [Fact]
        public void AlarmReports_AreComputedFromTheEventServersAlarms()
        {
            using (new StandInState())
            {
                // Three Fire alarms (30, 90 and 3000 minutes ago) and one Door alarm 60 minutes
                // ago produce the counts asserted below.
                Write("Alarms.xml", "<EventServer><Server Name='events' Included='true' State='Running' />"
                    + "<Alarm MinutesAgo='30' Category='Fire' /><Alarm MinutesAgo='90' Category='Fire' /><Alarm MinutesAgo='3000' Category='Fire' />"
                    + "<Alarm MinutesAgo='60' Category='Door' /></EventServer>");
                var agent = new IntercommunicationCommandAgentWrapper();
                // A fresh session id keeps this test clear of any report cached under SessionId.
                var parameters = Parameters(sessionId: Guid.NewGuid());

                var server = Assert.Single(AlarmDataLayer.GetServers(parameters, agent));
                Assert.Equal(new object[] { "events", true, "Running" }, new object[] { server.Name, server.Included, server.StateField });
                var subReports = AlarmDataLayer.GetAlarmSubReports(parameters, agent);
                // One sub-report per category, in the order the categories appear in the file.
                Assert.Equal(new[] { "Fire", "Door" }, subReports.Select(report => report.Name));
                // The sum is 2, not 3: the Fire alarm from 3000 minutes (50 hours) ago falls
                // outside the history, while the 30- and 90-minute ones count.
                Assert.Equal(2, AlarmDataLayer.GetHistoryData(subReports[0].ReportId, parameters, agent).Sum(day => day.Value));
                // With 60-minute steps the two recent Fire alarms land in separate steps, one
                // alarm each: 30 minutes ago in one step, 90 minutes ago in the next.
                Assert.Equal(new[] { 1.0, 1.0 }, AlarmDataLayer.GetSummaryData(subReports[0].ReportId, 60, parameters, agent).Select(step => step.Value));
                // A 5-minute step is rejected as an invalid parameter.
                Assert.Throws<InvalidParameterException>(() => AlarmDataLayer.GetSummaryData(subReports[0].ReportId, 5, parameters, agent));
            }
        }

        [Fact]
        public void AlarmReports_AreCachedPerSessionUntilTheParametersChangeOrTheCacheIsCleared()
        {
            var agent = new Agent();
            AlarmDataLayer.GetServers(Parameters(), agent);
            AlarmDataLayer.GetAlarmSubReports(Parameters(), agent);
            // GetAlarmSubReports with equal parameters reuses the report that GetServers fetched,
            // so the agent is called only once.
            Assert.Equal(1, agent.Calls);
            // A changed token makes the parameters unequal, so the report is fetched again.
            AlarmDataLayer.GetServers(Parameters("new token"), agent);
            Assert.Equal(2, agent.Calls);
            // Clearing the session's cache forces a third fetch, even though the parameters match
            // the previous call.
            AlarmDataLayer.ClearReportCache(SessionId);
            AlarmDataLayer.GetServers(Parameters("new token"), agent);
            Assert.Equal(3, agent.Calls);
        }

        [Fact]
        public void AlarmReports_MapEventServerFaultsToTheirExceptions()
        {
            var agent = new Agent();
            // Makes the fake throw the given exception and expects GetServers to throw T. Each
            // call uses a new session, so no cached report can hide the failure.
            void Fails<T>(Exception failure) where T : Exception
            {
                agent.Answer = () => throw failure;
                Assert.Throws<T>(() => AlarmDataLayer.GetServers(Parameters(sessionId: Guid.NewGuid()), agent));
            }
            FaultException<IntercommunicationServiceFault> Fault(IntercommunicationFaultType reason) =>
                new FaultException<IntercommunicationServiceFault>(new IntercommunicationServiceFault { ErrorReason = reason });

            // Each fault reason maps to its own exception type; the Unknown reason becomes
            // UnknownErrorException.
            Fails<UnauthorizedAccessException>(Fault(IntercommunicationFaultType.AccessDenied));
            Fails<InvalidTimeoutException>(Fault(IntercommunicationFaultType.InvalidTimeout));
            Fails<InvalidTokenException>(Fault(IntercommunicationFaultType.InvalidToken));
            Fails<UnknownErrorException>(Fault(IntercommunicationFaultType.Unknown));
            // Assert.Throws matches the exact exception type, so the layer must turn
            // EndpointNotFoundException into a plain CommunicationException. A TimeoutException,
            // by contrast, becomes UnknownErrorException.
            Fails<CommunicationException>(new EndpointNotFoundException());
            Fails<UnknownErrorException>(new TimeoutException());
            // A null report is not treated as empty: it raises UnknownErrorException with a fixed
            // message.
            agent.Answer = () => null;
            Assert.Equal("Report was not generated", Assert.Throws<UnknownErrorException>(() => AlarmDataLayer.GetServers(Parameters(sessionId: Guid.NewGuid()), agent)).Message);
            // An empty token is rejected as an invalid parameter.
            Assert.Throws<InvalidParameterException>(() => AlarmDataLayer.GetServers(Parameters(""), agent));
        }

        [Fact]
        public void ValidateParameters_NamesTheFirstEmptyParameter()
        {
            var parameters = Parameters();
            // Complete parameters pass without throwing.
            parameters.ValidateParameters();

            // Two fields are blanked, but only Culture is named. Validation therefore stops at the
            // first empty field it meets, and it checks Culture before Token.
            parameters.Culture = "";
            parameters.Token = null;
            Assert.Contains("'Culture'", Assert.Throws<InvalidParameterException>(() => parameters.ValidateParameters()).Message);

            // Built with the parameterless constructor, with every string set but TimeZone left
            // unset, so the TimeZone check is the one that fails.
            var noTimeZone = new AlarmDataParameters { EventServerAddress = "a", ReportType = "r", Culture = "c", Token = "t" };
            Assert.Contains("'TimeZone'", Assert.Throws<InvalidParameterException>(() => noTimeZone.ValidateParameters()).Message);
        }

        [Fact]
        public void Equals_ComparesEveryField()
        {
            // Two separately built instances with the same values are equal, so Equals compares
            // values, not references.
            Assert.True(Parameters().Equals(Parameters()));
            Assert.False(Parameters().Equals(Parameters("new token")));
            var otherWcfSession = Parameters();
            // A difference in WcfSessionId alone is enough to make the parameters unequal.
            otherWcfSession.WcfSessionId = Guid.NewGuid();
            Assert.False(Parameters().Equals(otherWcfSession));
            // Comparing with null returns false rather than throwing.
            Assert.False(Parameters().Equals(null));
        }
    }
}
