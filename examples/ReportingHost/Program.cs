using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading;
using VideoOS.Reporting.Web.Plugin.Alarm;
using VideoOS.Reporting.Web.Plugin.Business;
using VideoOS.Reporting.Web.Plugin.Business.Alarm;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Live;

namespace ReportingHost
{
    /// <summary>
    /// Does the reporting web site's part for the plug-in: calls one public entry per command word and
    /// prints what comes back. The live and status words are called twice, 5 seconds apart, as a page
    /// refreshing its widgets does, since the plug-in answers from caches it fills in the background.
    /// </summary>
    internal static class Program
    {
        private static readonly string[] RefreshedWords = { "recorder-status", "failover-status", "camera-status-by-recorder", "camera-status-by-group", "camera-status-by-camera", "cpu", "memory", "disk-read", "disk-write", "adapters" };

        /// <summary>Words whose status the plug-in asks of a recording server with its app pool's management server token.</summary>
        private static readonly string[] TokenWords = { "recorder-status", "camera-status-by-recorder", "camera-status-by-group", "camera-status-by-camera" };

        private static readonly Dictionary<string, Func<string[], object>> Words = new Dictionary<string, Func<string[], object>>
        {
            ["recorder-status"] = a => LiveStatusProvider.GetRecorderStatus(new Guid(a[0])),
            ["failover-status"] = a => LiveStatusProvider.GetFailoverStatus(new Guid(a[0]), a[1]),
            ["camera-status-by-recorder"] = a => LiveStatusProvider.GetDeviceStatusByRecorder(new Guid(a[0])),
            ["camera-status-by-group"] = a => LiveStatusProvider.GetDeviceStatusByCameraGroup(new Guid(a[0])),
            ["camera-status-by-camera"] = a => LiveStatusProvider.GetDeviceStatusByCamera(new Guid(a[0])),
            ["cpu"] = a => LiveDataProvider.GetLiveCpu(a[0]),
            ["memory"] = a => LiveDataProvider.GetLiveMemory(a[0], int.Parse(a[1])),
            ["disk-read"] = a => LiveDataProvider.GetDiskReadSpeed(a[0], a[1]),
            ["disk-write"] = a => LiveDataProvider.GetDiskWriteSpeed(a[0], a[1]),
            ["adapters"] = a => LiveDataProvider.GetAdaptersLiveData(new Guid(a[0]), a[1]),
            ["authenticate"] = a => ReportSecurity.AuthenticateToken(a.FirstOrDefault() ?? ""),
            ["corporate-token"] = a => ReportSecurity.GetCorporateToken(CredentialCache.DefaultCredentials),
            ["alarm-servers"] = a => AlarmDataLayer.GetServers(AlarmParameters(a), new IntercommunicationCommandAgentWrapper()),
            ["alarm-subreports"] = a => AlarmDataLayer.GetAlarmSubReports(AlarmParameters(a), new IntercommunicationCommandAgentWrapper()),
            ["alarm-history"] = a => AlarmDataLayer.GetHistoryData(new Guid(a[4]), AlarmParameters(a), new IntercommunicationCommandAgentWrapper()),
            ["alarm-summary"] = a => AlarmDataLayer.GetSummaryData(new Guid(a[4]), int.Parse(a[5]), AlarmParameters(a), new IntercommunicationCommandAgentWrapper()),
            ["server-overview"] = a => Database.ServerOverview(new Guid(a[0])),
            ["recorder-overview"] = a => Database.RecorderOverview(new Guid(a[0])),
            ["disk-overview"] = a => Database.DiskOverview(new Guid(a[0])),
            ["adapter-overview"] = a => Database.AdapterOverview(new Guid(a[0])),
            ["storage-overview"] = a => Database.StorageOverview(new Guid(a[0])),
            ["device-overview"] = a => Database.GetDeviceOverview(new Guid(a[0])),
            ["device-instances"] = a => Database.GetDeviceInstancesOverview(new Guid(a[0])),
            ["max-memory"] = a => Database.GetMaxPhysicalMemory(int.Parse(a[0])),
            ["history"] = a => Database.GetHistoryData((Timescale)Enum.Parse(typeof(Timescale), a[0]), int.Parse(a[1]), int.Parse(a[2])),
            ["disk-history"] = a => Database.GetDiskHistoryData((Timescale)Enum.Parse(typeof(Timescale), a[0]), a[1], new Guid(a[2]), int.Parse(a[3]), long.Parse(a[4])),
            ["failover-incidents"] = a => Database.GetFailoverIncidents(new Guid(a[0]), (Timescale)Enum.Parse(typeof(Timescale), a[1])),
        };

        /// <summary>Arguments: report type, interval (AlarmTimescale number), event server, token.</summary>
        private static AlarmDataParameters AlarmParameters(string[] a)
        {
            return new AlarmDataParameters(Guid.Empty, a[0], int.Parse(a[1]), a[2], a[3], "en-US", TimeZoneInfo.Local, Guid.Empty);
        }

        public static int Main(string[] args)
        {
            if (args.Length == 0 || !Words.TryGetValue(args[0], out var call))
            {
                Console.Error.WriteLine("Usage: ReportingHost WORD [ARGUMENTS...] (README, \"The plug-in's host example\"); words: " + string.Join(", ", Words.Keys));
                return 2;
            }
            string[] arguments = args.Skip(1).ToArray();
            try
            {
                if (TokenWords.Contains(args[0]))
                {
                    // A running web site holds that token from earlier requests. The plug-in fetches it in the
                    // background on its first status query, which itself goes without it; so the host starts one
                    // such query (for no recorder) and gives the token a moment.
                    LiveStatusProvider.GetRecorderStatus(Guid.Empty);
                    Thread.Sleep(2000);
                }
                Print(call(arguments), "");
                if (RefreshedWords.Contains(args[0]))
                {
                    Thread.Sleep(5000);
                    Print(call(arguments), "");
                }
                return 0;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e.GetType().FullName + ": " + e.Message);
                return 1;
            }
        }

        /// <summary>Prints a value, an object's properties on one line, and the items of lists below it.</summary>
        private static void Print(object value, string indent)
        {
            if (value is IEnumerable items && !(value is string))
            {
                foreach (object item in items)
                {
                    Print(item, indent + "  ");
                }
                return;
            }
            if (value == null || value is string || value is Guid || value.GetType().IsPrimitive || value.GetType().IsEnum)
            {
                Console.WriteLine(indent + (value ?? "(nothing)"));
                return;
            }
            var properties = value.GetType().GetProperties();
            Console.WriteLine(indent + string.Join(", ", properties.Where(p => !IsList(p.GetValue(value))).Select(p => p.Name + "=" + Text(p.GetValue(value)))));
            foreach (var property in properties.Where(p => IsList(p.GetValue(value))))
            {
                Console.WriteLine(indent + property.Name + ":");
                Print(property.GetValue(value), indent);
            }
        }

        private static bool IsList(object value) => value is IEnumerable && !(value is string);

        /// <summary>A property's value; one of the plug-in's own objects (a disk's or adapter's counter) as its properties in braces.</summary>
        private static string Text(object value) =>
            value != null && !value.GetType().IsEnum && value.GetType().Namespace.StartsWith("VideoOS.Reporting")
                ? "{" + string.Join(", ", value.GetType().GetProperties().Select(p => p.Name + "=" + Text(p.GetValue(value)))) + "}"
                : Convert.ToString(value);
    }
}
