using System;
using System.Linq;
using VideoOS.Reporting.Web.Plugin.Business;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Live;
using Xunit;
using static Tests.Plugin.PluginStandIns;

namespace Tests.Plugin
{
    [Collection("StandInState")]
    public class DatabaseTests
    {
        /// <summary>
        /// The recorder that has rows in the sample data; DiskOverview for any other id is empty.
        /// </summary>
        private static readonly Guid Recorder = new Guid("6f1c4a52-0c57-4e2b-9d64-1a9a5d3c0010");

        [Fact]
        public void DiskOverview_ScalesEachDisksBytesAndIsEmptyForAnotherRecorder()
        {
            using (ReportingState())
            {
                var disks = Database.DiskOverview(Recorder);
                Assert.Equal(new[] { "C:", "D:" }, disks.Select(d => d.DiskName));
                // 5368709120 raw bytes (5 × 1024³) are shown as 5 GB, so bytes are scaled by 1024
                // per unit.
                Assert.Equal(Tuple.Create(5f, Unit.GB, 5368709120L, 21), Tuple.Create(disks[0].MediaDataUsed.Value, disks[0].MediaDataUsed.Unit, disks[0].MediaDataUsed.Raw, disks[0].MediaDataUsed.InstanceId));
                // D: shows 500 MB; its InstanceId is -1, while C:'s is 21.
                Assert.Equal(Tuple.Create(500f, Unit.MB, -1), Tuple.Create(disks[1].MediaDataUsed.Value, disks[1].MediaDataUsed.Unit, disks[1].MediaDataUsed.InstanceId));
                Assert.Empty(Database.DiskOverview(Guid.NewGuid()));
            }
        }

        [Fact]
        public void HistoryData_IsTheInstancesPointsOfTheTimescaleMovedByTheOffset()
        {
            using (ReportingState())
            {
                // The points of instance 11 at the Day timescale, moved by an offset of -60. The
                // Week timescale has no points for that instance.
                var points = Database.GetHistoryData(Timescale.Day, 11, -60);
                Assert.Equal(new[] { 12.5, 20, 17.25 }, points.Select(p => p.Value));
                Assert.Equal(new DateTime(2024, 5, 1, 9, 0, 0), points[0].Time);
                Assert.Empty(Database.GetHistoryData(Timescale.Week, 11, -60));
            }
        }
    }
}
