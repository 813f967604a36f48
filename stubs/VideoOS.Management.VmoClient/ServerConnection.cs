// Stand-in for the outside management server client library: the connection to the management
// server's configuration API.
using System;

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
        public string LogOnName => throw new NotImplementedException();

        public void Connect()
        {
            throw new NotImplementedException();
        }

        public void Dispose()
        {
        }
    }
}
