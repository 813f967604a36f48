// Stand-in for the outside management server client library: the management server's
// configuration objects reached through a connection.
using System;
using System.Collections.Generic;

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

        public bool Exists => throw new NotImplementedException();

        public Version Version => throw new NotImplementedException();

        public string GetSystemSetting(string name)
        {
            throw new NotImplementedException();
        }

        public void UpdateLicense(byte[] licenseFile, string ownerXml, string sitesInformation)
        {
            throw new NotImplementedException();
        }
    }
}
