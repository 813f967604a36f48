// Stand-in for the outside management server client library: the connection to the management
// server's configuration API. The server it reaches is the one described by "managementserver.json"
// in the state folder: it answers on this machine (or localhost) at the port the state gives,
// while the state says it is running.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Stubs;

namespace VideoOS.Management.VmoClient
{
    public class ServerConnection : IDisposable
    {
        private int _serverPort;

        public ServerConnection(string serverName)
        {
            ServerName = serverName;
        }

        public string ServerName { get; }

        /// <summary>A port outside 0 to 65535 (such as -1, "not configured") is refused.</summary>
        public int ServerPort
        {
            get => _serverPort;
            set
            {
                if (value < 0 || value > 65535)
                    throw new ArgumentOutOfRangeException(nameof(value), value, "The port must be between 0 and 65535.");
                _serverPort = value;
            }
        }

        /// <summary>The Windows user the connection logs on as.</summary>
        public string LogOnName => Environment.UserName;

        public void Connect()
        {
            Request();
        }

        /// <summary>The server's state, or a VmoException when the server does not answer.</summary>
        internal JObject Request()
        {
            string file = StubsState.PathOf("managementserver.json");
            JObject server = File.Exists(file) ? JObject.Parse(File.ReadAllText(file)) : null;
            bool thisMachine = string.Equals(ServerName, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(ServerName, Environment.MachineName, StringComparison.OrdinalIgnoreCase);
            if (server == null || !thisMachine || (int)server["Port"] != ServerPort || !(bool)server["Running"])
                throw new VmoException($"The management server at {ServerName}:{ServerPort} could not be reached.");
            return server;
        }

        public void Dispose()
        {
        }
    }
}
