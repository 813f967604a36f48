using System;
using System.Data.SqlClient;
using VideoOS.Reporting.Web.Plugin.Business;
using VideoOS.Reporting.Web.Plugin.Base;

namespace VideoOS.Reporting.Web.Plugin.Live
{
    /// <summary>
    /// Provides direct access to a performance counter on a specified host
    /// Used for a dashboard with CPU, Memory and disk status
    /// </summary>
    public static class LiveDataProvider
    {
        /// <summary>
        /// Gets information about CPU for the host.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        public static ILiveResult GetLiveCpu(string hostName)
        {
            return GetLiveCpu(hostName, ServiceLogger.Instance);
        }
        /// <summary>
        /// Gets information about CPU for the host.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        internal static ILiveResult GetLiveCpu(string hostName, IServiceLogger serviceLogger)
        {
            // Processor time is already a percentage, so the display value and percent are the
            // same figure truncated to int for the percent.
            var liveDataResult = VideoOS.Reporting.Web.Plugin.Business.LiveData.GetPerformanceCounterSample(hostName, categoryName: "Processor", instanceName: "_Total", counterName: "% Processor Time", defaultMaxValue: 100, serviceLogger: serviceLogger);

            LiveResult liveResult = new LiveResult();
            liveResult.DisplayUnit = Unit.Percent;
            // An error and an empty sample can both be set; an empty sample gets Unit.Unknown and
            // keeps default values of zero.
            if (liveDataResult.Error)
                liveResult.Error = true;

            if (liveDataResult.Empty)
            {
                liveResult.DisplayUnit = Unit.Unknown;
            }
            else
            {
                // a live information exist
                liveResult.DisplayValue = liveDataResult.Value;
                liveResult.ValueInPercent = (int)liveDataResult.Value;
            }
            return liveResult;
        }

        /// <summary>
        /// Gets the live memory.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="maxValue">The maximum value that can be returned</param>
        public static ILiveResult GetLiveMemory(string hostName, int maxValue)
        {
            return GetLiveMemory(hostName, maxValue, ServiceLogger.Instance);
        }
        /// <summary>
        /// Gets the live memory.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="maxValue">The maximum value that can be returned</param>
        internal static ILiveResult GetLiveMemory(string hostName, int maxValue, IServiceLogger serviceLogger)
        {
            // The maxValue of 100 passed to the sampler is unrelated to the caller's maxValue,
            // which is used for the percentage below.
            var liveDataResult = VideoOS.Reporting.Web.Plugin.Business.LiveData.GetPerformanceCounterSample(hostName, categoryName: "Memory", instanceName: "", counterName: "Available MBytes", defaultMaxValue: 100,
                serviceLogger: serviceLogger);

            var liveResult = new LiveResult();
            if (liveDataResult.Error)
                liveResult.Error = true;

            if (liveDataResult.Empty)
            {
                liveResult.DisplayUnit = Unit.Unknown;
            }
            else
            {
                // a live information exist
                if (liveDataResult.Value < 1024)
                {
                    liveResult.DisplayValue = liveDataResult.Value;
                    liveResult.DisplayUnit = Unit.MB;
                }
                else
                {
                    liveResult.DisplayValue = liveDataResult.Value / 1024;
                    liveResult.DisplayUnit = Unit.GB;
                }
                // maxValue is the caller's total in MB, e.g. 2048 of 8192 gives 25; a maxValue of
                // zero yields infinity or NaN.
                liveResult.ValueInPercent = liveDataResult.Value * 100f / maxValue;
            }
            return liveResult;
        }

        /// <summary>
        /// Gets the disk read speed for host and disk.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="instanceName">The category instance name.</param>
        public static ILiveResult GetDiskReadSpeed(string hostName, string instanceName)
        {
            return GetDiskReadSpeed(hostName, instanceName, ServiceLogger.Instance);
        }

        /// <summary>
        /// Gets the disk read speed for host and disk.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="instanceName">The category instance name.</param>
        internal static ILiveResult GetDiskReadSpeed(string hostName, string instanceName, IServiceLogger serviceLogger)
        {
            // The sample is scaled against 20 MB per second for the percentage and capped at 100
            // below.
            var liveDataResult = VideoOS.Reporting.Web.Plugin.Business.LiveData.GetPerformanceCounterSample(hostName, categoryName: "LogicalDisk", instanceName: instanceName, counterName: "Disk Read Bytes/sec",
                defaultMaxValue: 20 * 1024 * 1024, //20 is a good estimate on maximum, is second used to calculate percentage
                serviceLogger: serviceLogger);

            var liveResult = new LiveResult();
            if (liveDataResult.Error)
                liveResult.Error = true;

            if (liveDataResult.Empty)
            {
                liveResult.DisplayUnit = Unit.Unknown;
            }
            else
            {
                // a live information exist
                var calcUntitAndValueTuple = DataUnitUtility.GetCalculatedUnit(liveDataResult.Value, units: new Unit[] { Unit.BytesSec, Unit.KBSec, Unit.MBSec, Unit.GBSec }, maxValue: 1024, factor: 1024f);
                liveResult.DisplayValue = calcUntitAndValueTuple.Item1;
                liveResult.DisplayUnit = calcUntitAndValueTuple.Item2;
                // A non-positive maximum gives 0 percent instead of dividing by it.
                if (liveDataResult.MaxValue > 0)
                {
                    liveResult.ValueInPercent = liveDataResult.Value * 100f / liveDataResult.MaxValue;
                }
                else
                {
                    liveResult.ValueInPercent = 0;
                }
                if (liveResult.ValueInPercent > 100)
                    liveResult.ValueInPercent = 100;
            }
            return liveResult;
        }

        /// <summary>
        /// Gets the disk write speed for host and disk.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="instanceName">The category instance name.</param>
        public static ILiveResult GetDiskWriteSpeed(string hostName, string instanceName)
        {
            return GetDiskWriteSpeed(hostName, instanceName, ServiceLogger.Instance);
        }

        /// <summary>
        /// Gets the disk write speed for host and disk.
        /// </summary>
        /// <param name="hostName">Name of the host.</param>
        /// <param name="instanceName">The category instance name.</param>
        internal static ILiveResult GetDiskWriteSpeed(string hostName, string instanceName, IServiceLogger serviceLogger)
        {
            var liveDataResult = VideoOS.Reporting.Web.Plugin.Business.LiveData.GetPerformanceCounterSample(hostName, categoryName: "LogicalDisk", instanceName: instanceName, counterName: "Disk Write Bytes/sec",
                defaultMaxValue: 20 * 1024 * 1024, //20 is a good estimate on maximum, is second used to calculate percentage
                serviceLogger: serviceLogger);

            var liveResult = new LiveResult();
            if (liveDataResult.Error)
                liveResult.Error = true;

            if (liveDataResult.Empty)
            {
                liveResult.DisplayUnit = Unit.Unknown;
            }
            else
            {
                // a live information exist
                var calcUntitAndValueTuple = DataUnitUtility.GetCalculatedUnit(liveDataResult.Value, units: new Unit[] { Unit.BytesSec, Unit.KBSec, Unit.MBSec, Unit.GBSec }, maxValue: 1024, factor: 1024f);
                liveResult.DisplayValue = calcUntitAndValueTuple.Item1;
                liveResult.DisplayUnit = calcUntitAndValueTuple.Item2;
                // Unlike the read path, no guard on MaxValue being zero or less.
                liveResult.ValueInPercent = liveDataResult.Value * 100f / liveDataResult.MaxValue;
                if (liveResult.ValueInPercent > 100)
                    liveResult.ValueInPercent = 100;
            }
            return liveResult;
        }

        /// <summary>
        /// Gets the adapters live data.
        /// </summary>
        /// <param name="recorderId">The recorder identifier.</param>
        /// <param name="hostName">Name of the host.</param>
        public static VideoOS.Reporting.Web.Plugin.Business.LiveDataAdapterResult[] GetAdaptersLiveData(Guid recorderId, string hostName)
        {
            return GetAdaptersLiveData(recorderId, hostName, ServiceLogger.Instance);
        }

        /// <summary>
        /// Gets the adapters live data.
        /// </summary>
        /// <param name="recorderId">The recorder identifier.</param>
        /// <param name="hostName">Name of the host.</param>
        internal static VideoOS.Reporting.Web.Plugin.Business.LiveDataAdapterResult[] GetAdaptersLiveData(Guid recorderId, string hostName, IServiceLogger serviceLogger)
        {
            return VideoOS.Reporting.Web.Plugin.Business.LiveAdapterData.GetAdaptersLiveData(recorderId, hostName, serviceLogger);
        }
    }
}
