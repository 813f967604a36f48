// Stand-in for the management server's SOAP service ServerAPI/ServerCommandService.asmx (Login and
// GetUserInfo) on http://localhost:<port>/, the port being the registry value
// HKLM\SOFTWARE\VideoOS\Installation\Server\WebSitePort (80 when absent). The same listener stands in
// for a recording server's status service at RecorderStatusService/RecorderStatusService2.asmx.
// It answers from the state folder named by STUBS_STATE:
//   ServerCommandService.xml  <ServerCommandService TokenLifetimeMinutes="240"><User Name="..." Sid="..." /></ServerCommandService>
//                             Login issues a new token to that user, the account the caller runs as
//                             (no other sign-in is stood in); GetUserInfo names the user a token was issued to.
//   RecorderStatus.xml        the recording server's state (RecorderState below); it accepts only tokens
//                             this process issued.
using System;
using System.Collections.Concurrent;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using System.Xml;
using System.Xml.Linq;
using System.Xml.Serialization;
using Microsoft.Win32;
using VideoOS.RecorderWebservice.Shared.Status2;

namespace StandIns
{
    /// <summary>
    /// Serves SOAP calls over an HttpListener. A background thread accepts each request and hands
    /// it to the thread pool, where Answer takes the first element of the SOAP Body, routes it by
    /// URL path and operation name through Call, and wraps the result or a fault in an envelope.
    /// Login records each token it issues in _issuedTokens together with the User element of
    /// ServerCommandService.xml. The recorder operations accept a token only if it is a key there,
    /// so Login must run in this same process first. State files are reread on each call, while
    /// tokens live only in memory until the process ends.
    /// </summary>
    public sealed class ManagementServer : IDisposable
    {
        private static readonly XNamespace SoapNamespace = "http://schemas.xmlsoap.org/soap/envelope/";
        private static readonly XNamespace RecorderNamespace = RecorderStatusService2.Namespace;
        private readonly HttpListener _listener = new HttpListener();
        private readonly ConcurrentDictionary<string, XElement> _issuedTokens = new ConcurrentDictionary<string, XElement>();

        public ManagementServer(int port)
        {
            _listener.Prefixes.Add("http://localhost:" + port + "/");
            _listener.Start();
            new Thread(Listen) { IsBackground = true }.Start();
        }

        public static void Main()
        {
            object port = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Installation\Server", "WebSitePort", 80);
            using (new ManagementServer(Convert.ToInt32(port ?? 80)))
            {
                Console.WriteLine("Management server stand-in on http://localhost:{0}/, state in {1}; Ctrl+C stops it.", port ?? 80, Environment.GetEnvironmentVariable("STUBS_STATE"));
                Thread.Sleep(Timeout.Infinite);
            }
        }

        public void Dispose()
        {
            _listener.Close();
        }

        private void Listen()
        {
            while (true)
            {
                HttpListenerContext context;
                try
                {
                    context = _listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                ThreadPool.QueueUserWorkItem(state => Answer(context));
            }
        }

        /// <summary>Answers one SOAP call in the namespace it came in; a failure goes back as a SOAP fault whose text is the error's message.</summary>
        private void Answer(HttpListenerContext context)
        {
            XElement body;
            try
            {
                var call = XDocument.Load(context.Request.InputStream).Root.Element(SoapNamespace + "Body").Elements().First();
                body = Call(context.Request.Url.AbsolutePath, call.Name.Namespace, call.Name.LocalName, name => call.Elements().FirstOrDefault(element => element.Name.LocalName == name));
            }
            catch (Exception e)
            {
                context.Response.StatusCode = 500;
                body = new XElement(SoapNamespace + "Fault", new XElement("faultcode", "soap:Server"), new XElement("faultstring", e.Message));
            }
            context.Response.ContentType = "text/xml; charset=utf-8";
            using (var writer = new StreamWriter(context.Response.OutputStream, new UTF8Encoding(false)))
            {
                new XElement(SoapNamespace + "Envelope", new XAttribute(XNamespace.Xmlns + "soap", SoapNamespace), new XElement(SoapNamespace + "Body", body)).Save(writer);
            }
        }

        private XElement Call(string path, XNamespace commandNamespace, string operation, Func<string, XElement> parameter)
        {
            if (path.Equals("/ServerAPI/ServerCommandService.asmx", StringComparison.OrdinalIgnoreCase))
            {
                if (operation == "Login")
                {
                    var state = XDocument.Load(StatePath("ServerCommandService.xml")).Root;
                    string token = "TOKEN#" + Guid.NewGuid() + "#";
                    _issuedTokens[token] = state.Element("User");
                    return Response(commandNamespace, operation,
                        new XElement(commandNamespace + "Token", token),
                        new XElement(commandNamespace + "RegistrationTime", XmlConvert.ToString(DateTime.UtcNow, XmlDateTimeSerializationMode.Utc)),
                        new XElement(commandNamespace + "TimeToLive", new XElement(commandNamespace + "MicroSeconds", (long)state.Attribute("TokenLifetimeMinutes") * 60000000L)));
                }
                if (operation == "GetUserInfo")
                {
                    // An unknown token is not a fault here: it gets a GetUserInfoResponse with no
                    // result in it.
                    return _issuedTokens.TryGetValue((string)parameter("token"), out XElement user)
                        ? Response(commandNamespace, operation, new XElement(commandNamespace + "name", (string)user.Attribute("Name")), new XElement(commandNamespace + "sid", (string)user.Attribute("Sid")))
                        : new XElement(commandNamespace + "GetUserInfoResponse");
                }
            }
            else if (path.Equals("/RecorderStatusService/RecorderStatusService2.asmx", StringComparison.OrdinalIgnoreCase))
            {
                if (!_issuedTokens.ContainsKey((string)parameter("token")))
                {
                    throw new InvalidOperationException("Token invalid");
                }
                RecorderState recorder;
                using (var stream = File.OpenRead(StatePath("RecorderStatus.xml")))
                {
                    recorder = (RecorderState)new XmlSerializer(typeof(RecorderState)).Deserialize(stream);
                }
                var deviceIds = parameter("deviceIds")?.Elements().Select(element => (Guid)element).ToArray();
                switch (operation)
                {
                    case "GetRecorderStatus":
                        return Result(operation, recorder.Recorder);
                    case "GetCurrentDeviceStatus":
                        return Result(operation, new Status { CameraDeviceStatusArray = recorder.Cameras.Where(camera => deviceIds.Contains(camera.DeviceId)).ToArray() });
                    case "GetVideoDeviceStatistics":
                        return Result(operation, recorder.Statistics.Where(statistics => deviceIds.Contains(statistics.DeviceId)).ToArray());
                }
            }
            throw new InvalidOperationException("No operation '" + operation + "' at " + path);
        }

        private static XElement Response(XNamespace serviceNamespace, string operation, params object[] result)
        {
            return new XElement(serviceNamespace + (operation + "Response"), new XElement(serviceNamespace + (operation + "Result"), result));
        }

        private static XElement Result<T>(string operation, T result)
        {
            var document = new XDocument();
            using (var writer = document.CreateWriter())
            {
                new XmlSerializer(typeof(T), new XmlRootAttribute(operation + "Result") { Namespace = RecorderStatusService2.Namespace }).Serialize(writer, result);
            }
            return new XElement(RecorderNamespace + (operation + "Response"), document.Root);
        }

        private static string StatePath(string fileName)
        {
            return Path.Combine(Environment.GetEnvironmentVariable("STUBS_STATE") ?? "", fileName);
        }
    }

    /// <summary>A recording server's state, as RecorderStatus.xml holds it.</summary>
    [XmlRoot(Namespace = RecorderStatusService2.Namespace)]
    public class RecorderState
    {
        public AttachAndConnectionState Recorder { get; set; }
        [XmlElement("Camera")]
        public CameraDeviceStatus[] Cameras { get; set; }
        [XmlElement("Statistics")]
        public VideoDeviceStatistics[] Statistics { get; set; }
    }
}
