using System;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Communication;
using VideoOS.Reporting.Web.Plugin.Live;
using Xunit;

namespace Tests.Plugin
{
    public class HelperTests
    {
        /// <summary>
        /// With three units, scaling can go at most two steps, from Bytes to MB.
        /// </summary>
        private static readonly Unit[] ByteUnits = { Unit.Bytes, Unit.KB, Unit.MB };

        [Fact]
        public void GetCalculatedUnit_ScalesThroughUnitsAndStopsAtTheLast()
        {
            // 3000 reaches the 1024 threshold, so it is divided once to about 2.93 KB. That result
            // is below the threshold, so scaling stops.
            var kb = DataUnitUtility.GetCalculatedUnit(3000L, ByteUnits, 1024L, 1024L);
            Assert.Equal(Unit.KB, kb.Item2);
            Assert.Equal(3000f / 1024f, kb.Item1, 3);

            // 5 GiB would be 5 GB, but the unit list ends at MB, so scaling stops there:
            // 5368709120 / 1024 / 1024 = 5120 MB.
            var capped = DataUnitUtility.GetCalculatedUnit(5.0 * 1024 * 1024 * 1024, ByteUnits, 1024f, 1024.0);
            Assert.Equal(Unit.MB, capped.Item2);
            Assert.Equal(5120f, capped.Item1, 3);

            // The third argument is the threshold and the fourth the divisor. 1536 passes 999, is
            // divided by 1024 to give 1.5, and 1.5 is below 999, so the result is 1.5 KB.
            var kbFromBytes = DataUnitUtility.GetCalculatedUnit(1536UL, ByteUnits, 999f, 1024UL);
            Assert.Equal(Tuple.Create(1.5f, Unit.KB), kbFromBytes);
        }

        [Fact]
        public void SecurityToken_IsCloseToExpireAfterHalfItsLifetime()
        {
            var lifetime = TimeSpan.FromHours(1);
            // With a one-hour lifetime the turn comes at 30 minutes: a token issued 29 minutes ago
            // is not yet close to expiring, one issued 31 minutes ago is.
            Assert.False(new SecurityToken("t", DateTime.UtcNow.AddMinutes(-29), lifetime).IsCloseToExpire);
            Assert.True(new SecurityToken("t", DateTime.UtcNow.AddMinutes(-31), lifetime).IsCloseToExpire);
        }

        [Flags]
        private enum Rights { Read = 1, Write = 2, Delete = 4 }

        private enum Colour { Red = 1, Green = 2 }

        [Fact]
        public void EnumUtility_ValidatesAndParsesFlaggedAndPlainEnums()
        {
            // For a flags enum any combination of defined bits is valid: 5 is Read|Delete, while 9
            // carries the undefined bit 8. A plain enum accepts only its defined values, so 3 is
            // invalid.
            Assert.True(EnumUtility.IsValidEnum((Rights)5));
            Assert.False(EnumUtility.IsValidEnum((Rights)9));
            Assert.False(EnumUtility.IsValidEnum((Colour)3));

            // Names match regardless of case and surrounding spaces, and an empty item between
            // commas fails the parse. A comma list given for a non-flags enum throws instead of
            // returning false.
            Assert.True(EnumUtility.TryParseEnum(typeof(Rights), " read, Write ", out var parsed));
            Assert.Equal(Rights.Read | Rights.Write, (Rights)parsed);
            Assert.False(EnumUtility.TryParseEnum(typeof(Rights), "Read,,Write", out _));
            Assert.Throws<ArgumentOutOfRangeException>(() => EnumUtility.TryParseEnum(typeof(Colour), "Red,Green", out _));
        }

        [Fact]
        public void GetClientAuthenticationType_MatchesNamesWithoutCaseAndFallsBackToNone()
        {
            // Unknown names and null both fall back to None rather than throwing.
            Assert.Equal(ClientAuthenticationType.UserNamePassword, ReportClientInfo.GetClientAuthenticationType("usernamepassword"));
            Assert.Equal(ClientAuthenticationType.None, ReportClientInfo.GetClientAuthenticationType("Kerberos"));
            Assert.Equal(ClientAuthenticationType.None, ReportClientInfo.GetClientAuthenticationType(null));
        }
    }
}
