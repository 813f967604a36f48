/*
 * Exercises the live CPU and memory readings and the LiveDataCache behind them. A first read
 * returns an empty placeholder while the query runs on another thread, so the tests poll with
 * WaitFor until a value arrives. The cache tests drive the query by hand, holding it on a gate, to
 * observe pending, stale, failed and purged entries.
 */
using System;
using System.Threading;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business;
using VideoOS.Reporting.Web.Plugin.Live;
using Xunit;
using static Tests.Plugin.PluginStandIns;

namespace Tests.Plugin
{
    public class LiveDataTests
    {
        public LiveDataTests()
        {
            _ = Port;
        }

        [Fact]
        public void LiveCpu_IsEmptyFirstThenThisMachinesPercentage()
        {
            // The first call only starts the reading, so the unit is still Unknown.
            Assert.Equal(Unit.Unknown, LiveDataProvider.GetLiveCpu("localhost").DisplayUnit);
            var cpu = WaitFor(() => LiveDataProvider.GetLiveCpu("localhost"), result => result.DisplayUnit == Unit.Percent);
            Assert.InRange(cpu.ValueInPercent, 0, 100);
            Assert.False(cpu.Error);

            // An unknown host starts a reading that ends flagged as an error rather than throwing.
            LiveDataProvider.GetLiveCpu("no-such-host");
            WaitFor(() => LiveDataProvider.GetLiveCpu("no-such-host"), result => result.Error);
        }

        [Fact]
        public void LiveMemory_IsThisMachinesAvailableMemoryOfTheGivenTotal()
        {
            LiveDataProvider.GetLiveMemory("localhost", 1048576);
            // The first call above starts the reading for a total of 1048576; this call polls
            // until a unit has been set.
            var memory = WaitFor(() => LiveDataProvider.GetLiveMemory("localhost", 1048576), result => result.DisplayUnit != Unit.Unknown);
            Assert.False(memory.Error);
            Assert.True(memory.DisplayValue > 0);
            // The lower bound is above zero, so some memory must be reported as available out of
            // the given total.
            Assert.InRange(memory.ValueInPercent, 0.0001f, 100);
        }

        [Fact]
        public void LiveDataCache_RunsOneQueryPerKeyAndRefreshesAfterTheLifetime()
        {
            var cache = new LiveDataCache<string, int>();
            int queries = 0;
            var gate = new ManualResetEventSlim();
            // The query counts its runs and blocks on the gate before storing the count, so the
            // test decides when each update lands.
            LiveDataCache<string, int>.QueryCounterValue query = (key, logger, args) =>
            {
                int count = Interlocked.Increment(ref queries);
                gate.Wait();
                cache.UpdateCache(key, count);
            };

            // A cold key returns an empty entry and starts the query. A second read while that
            // query is blocked sees the entry pending, and starts no second query.
            Assert.True(cache.GetValue("key", query, ServiceLogger.Instance).Empty);
            Assert.True(cache.GetValue("key", query, ServiceLogger.Instance).PendingUpdate);
            gate.Set();
            Assert.Equal(1, WaitFor(() => cache.GetValue("key", query, ServiceLogger.Instance), entry => !entry.Empty).Entry);

            gate.Reset();
            // Sleeping just over a second lets the entry pass its lifetime and go stale.
            Thread.Sleep(1100);
            // A stale entry keeps returning its old value 1 while the blocked refresh runs, and
            // repeating the read starts no further query.
            Assert.Equal(1, cache.GetValue("key", query, ServiceLogger.Instance).Entry);
            Assert.Equal(1, cache.GetValue("key", query, ServiceLogger.Instance).Entry);
            gate.Set();
            Assert.Equal(2, WaitFor(() => cache.GetValue("key", query, ServiceLogger.Instance), entry => entry.Entry == 2).Entry);
            // Exactly two queries ran, one for the cold key and one for the stale entry, despite
            // the many reads.
            Assert.Equal(2, queries);
        }

        [Fact]
        public void LiveDataCache_MarksAFailedQueryAndPurgesEntriesPastTenLifetimes()
        {
            var cache = new LiveDataCache<string, int>();
            // This query stores nothing; it only clears the pending flag, as a failed query would.
            LiveDataCache<string, int>.QueryCounterValue failing = (key, logger, args) => cache.ResetPendingUpdate(key);
            cache.UpdateCache("old", 7);
            cache.GetValue("failing", failing, ServiceLogger.Instance);
            // Once the entry is no longer pending and still has no value, it is reported as an
            // error.
            Assert.True(WaitFor(() => cache.GetValue("failing", failing, ServiceLogger.Instance), entry => !entry.PendingUpdate).Error);

            // Backdates the entry to 11 seconds, past ten lifetimes, through the private
            // dictionary.
            Age(Field(cache.GetType(), "_liveDataCache", cache), "old", TimeSpan.FromSeconds(11));
            cache.UpdateCache("new", 1);
            // After another key is written, the aged entry is gone and reads as empty.
            Assert.True(cache.GetValue("old", failing, ServiceLogger.Instance).Empty);
        }
    }
}
