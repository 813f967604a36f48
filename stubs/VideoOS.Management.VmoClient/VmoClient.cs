// Stand-in for the outside management server client library: the management server's
// configuration objects reached through a connection, answered from "managementserver.json" in
// the state folder: "Version", and "SystemSettings" (name to value).
using System;

namespace VideoOS.Management.VmoClient
{
    public class VmoClient : IDisposable
    {
        public VmoClient(ServerConnection serverConnection)
        {
            ServerConnection = serverConnection;
            ManagementServer = new ManagementServer(serverConnection);
        }

        public ServerConnection ServerConnection { get; }

        public ManagementServer ManagementServer { get; }

        public void Dispose()
        {
        }
    }

    public class ManagementServer
    {
        private readonly ServerConnection _serverConnection;

        public ManagementServer(ServerConnection serverConnection)
        {
            _serverConnection = serverConnection;
            SecuritySection = new SecuritySection(serverConnection);
        }

        public SecuritySection SecuritySection { get; }

        /// <summary>True when the server answers.</summary>
        public bool Exists => _serverConnection.Request() != null;

        public Version Version => new Version((string)_serverConnection.Request()["Version"]);

        public string GetSystemSetting(string name)
        {
            string value = (string)_serverConnection.Request()["SystemSettings"]?[name];
            if (value == null)
                throw new VmoException($"The system setting {name} does not exist.");
            return value;
        }

        /// <summary>The licence upload is a licence check: it always refuses.</summary>
        public void UpdateLicense(byte[] licenseFile, string ownerXml, string sitesInformation)
        {
            _serverConnection.Request();
            throw new VmoException("The management server refused the license.");
        }
    }
}
