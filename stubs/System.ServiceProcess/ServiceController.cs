// Stand-in for Windows service control (System.ServiceProcess.ServiceController), which Mono does not
// implement on Linux; Server.UACParts does not reference the framework's System.ServiceProcess, so its
// "using System.ServiceProcess;" binds to this. The services of this machine are "services.json" in the
// state folder (service name to status, e.g. "Running"). Start and Stop write the new status there at
// once and append it to "services.log"; Status is read on first use and again after Refresh. As on
// Windows, starting a running service, stopping a stopped one and naming a service that is not there
// throw InvalidOperationException, its inner Win32Exception telling why.
using System.ComponentModel;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Stubs;

namespace System.ServiceProcess
{
    public enum ServiceControllerStatus
    {
        Stopped = 1,
        StartPending,
        StopPending,
        Running,
        ContinuePending,
        PausePending,
        Paused
    }

    public class ServiceController : IDisposable
    {
        private ServiceControllerStatus? _status;

        public ServiceController(string name)
        {
            ServiceName = name;
        }

        public string ServiceName { get; }

        public ServiceControllerStatus Status
        {
            get
            {
                if (_status == null)
                    _status = StatusOf(ReadServices(), ServiceName);
                return _status.Value;
            }
        }

        public static ServiceController[] GetServices() =>
            ReadServices().Properties().Select(service => new ServiceController(service.Name)).ToArray();

        public void Start() => Control("start", ServiceControllerStatus.Running, "The service is already running.");

        public void Stop() => Control("stop", ServiceControllerStatus.Stopped, "The service has not been started.");

        public void Refresh() => _status = null;

        public void Close()
        {
        }

        public void Dispose() => Close();

        private void Control(string verb, ServiceControllerStatus to, string alreadyThere)
        {
            JObject services = ReadServices();
            if (StatusOf(services, ServiceName) == to)
                throw new InvalidOperationException($"Cannot {verb} service {ServiceName} on computer '.'.", new Win32Exception(alreadyThere));
            services[ServiceName] = to.ToString();
            File.WriteAllText(StubsState.PathOf("services.json"), services.ToString());
            File.AppendAllText(StubsState.PathOf("services.log"), $"{DateTime.Now:s} {ServiceName} {to}{Environment.NewLine}");
        }

        private static JObject ReadServices() => JObject.Parse(File.ReadAllText(StubsState.PathOf("services.json")));

        private static ServiceControllerStatus StatusOf(JObject services, string name)
        {
            string status = (string)services[name];
            if (status == null)
                throw new InvalidOperationException($"Service {name} was not found on computer '.'.", new Win32Exception("The service is not installed."));
            return (ServiceControllerStatus)Enum.Parse(typeof(ServiceControllerStatus), status);
        }
    }
}
