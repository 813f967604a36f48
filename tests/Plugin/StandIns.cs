using System;
using System.Collections;
using System.Configuration;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using System.Web.Services.Configuration;
using Microsoft.Win32;
using StandIns;
using Tests.UACParts;
using Xunit;

namespace Tests.Plugin
{
    /// <summary>
    /// The plug-in's stand-ins for the tests: a Mono registry of the run, the management server
    /// stand-in hosted in this process on a free port, which the registry names as the web site port,
    /// and the SQL Server stand-in on another (both answer from the state folder of the test, see
    /// StandInState). Tests that read the plug-in's app settings or call a SOAP service touch it first.
    /// </summary>
    internal static class PluginStandIns
    {
        public static readonly int Port;
        public static readonly int SqlServerPort = FreePort();

        static PluginStandIns()
        {
            KeepTheAppSettings();
            if (string.IsNullOrEmpty(Environment.GetEnvironmentVariable("MONO_REGISTRY_PATH")))
            {
                Environment.SetEnvironmentVariable("MONO_REGISTRY_PATH", Path.Combine(Path.GetTempPath(), "mono-registry-" + Guid.NewGuid().ToString("N")));
            }
            Port = StartManagementServer();
            new SqlServer(SqlServerPort);
        }

        public static string ManagementServerUri => "http://localhost:" + Port + "/";

        /// <summary>
        /// The sample state, its connection string naming this process's SQL Server stand-in and its
        /// recorder's web address this process's management server stand-in.
        /// </summary>
        public static StandInState ReportingState()
        {
            var state = new StandInState();
            Write("ManagementDatabase.txt", "Data Source=localhost," + SqlServerPort + ";Initial Catalog=Surveillance;User ID=reporting;Password=reporting");
            Write("reporting.json", File.ReadAllText(Path.Combine(state.Folder, "reporting.json")).Replace("http://localhost:18080/", ManagementServerUri));
            return state;
        }

        /// <summary>Writes a file of the current state folder, once no stand-in is reading it.</summary>
        public static void Write(string fileName, string text)
        {
            string path = Path.Combine(Environment.GetEnvironmentVariable("STUBS_STATE"), fileName);
            WaitFor(() =>
            {
                try
                {
                    File.WriteAllText(path, text);
                    return true;
                }
                catch (IOException)
                {
                    return false;
                }
            }, written => written);
        }

        /// <summary>
        /// Under Mono the first SOAP client swaps in the web configuration system, which in a test
        /// AppDomain (with its own configuration file) no longer sees the test's app settings; the
        /// swap is made here once and undone.
        /// </summary>
        private static void KeepTheAppSettings()
        {
            var configSystem = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.NonPublic | BindingFlags.Static);
            object original = configSystem?.GetValue(null);
            _ = WebServicesSection.Current;
            configSystem?.SetValue(null, original);
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        private static int StartManagementServer()
        {
            int port = FreePort();
            new ManagementServer(port);
            Registry.SetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Installation\Server", "WebSitePort", port);
            return port;
        }

        /// <summary>Calls <paramref name="get"/> until <paramref name="done"/> holds (10 s at most) and returns the last value.</summary>
        public static T WaitFor<T>(Func<T> get, Func<T, bool> done)
        {
            T value = get();
            for (int tries = 0; !done(value) && tries < 100; tries++)
            {
                Thread.Sleep(100);
                value = get();
            }
            Assert.True(done(value), "Still " + value);
            return value;
        }

        /// <summary>Makes a cache's entry older, as if it had been written <paramref name="age"/> ago.</summary>
        public static void Age(object cacheDictionary, object key, TimeSpan age)
        {
            object entry = ((IDictionary)cacheDictionary)[key];
            entry.GetType().GetProperty("Timestamp").SetValue(entry, DateTime.UtcNow - age);
        }

        public static object Field(Type type, string name, object instance = null) =>
            type.GetField(name, BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.Instance).GetValue(instance);
    }
}
