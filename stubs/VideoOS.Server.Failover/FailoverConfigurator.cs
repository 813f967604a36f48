// Stand-in for the outside failover configurator: its silent (command line) form and what both
// forms reach through the IServerAccess they are given. The configuration they write is
// "failover.json" in the state folder.
using System;
using System.Collections.Generic;
using System.IO;
using Newtonsoft.Json.Linq;
using Stubs;
using VideoOS.Management.VmoClient;
using VideoOS.Vms.BackupRestore;

namespace VideoOS.Server.Failover.Configurator
{
    public interface IServerAccess
    {
        ServerConnection CreateConnection();
        CorporateSqlData CreateCorporateSqlAccessor();
        VmoClient CreateVmoClient(ServerConnection connection);
    }

    /// <summary>
    /// Configures failover from words "SECONDARY=server" and tells on standard output what it
    /// configured, or what is wrong.
    /// </summary>
    public class FailoverConfiguratorSilent
    {
        private const string Usage = "Usage: CONFIGUREMANAGEMENTSERVERFAILOVER SECONDARY=<failover server>";

        private readonly IList<string> _parameters;
        private readonly IServerAccess _serverAccess;

        public FailoverConfiguratorSilent(IList<string> parameters, IServerAccess serverAccess)
        {
            _parameters = parameters;
            _serverAccess = serverAccess;
        }

        public void RunCommand()
        {
            string secondaryServer = null;
            foreach (string parameter in _parameters)
            {
                string[] nameAndValue = parameter.Split(new[] { '=' }, 2);
                if (nameAndValue.Length != 2 || !nameAndValue[0].Equals("SECONDARY", StringComparison.OrdinalIgnoreCase) || nameAndValue[1].Length == 0)
                {
                    Console.WriteLine("Wrong parameter: " + parameter);
                    Console.WriteLine(Usage);
                    return;
                }
                secondaryServer = nameAndValue[1];
            }

            var setup = new FailoverSetup(_serverAccess);
            try
            {
                Console.WriteLine(setup.ReachManagementServer());
                Console.WriteLine(setup.ReachDatabase());
                Console.WriteLine(setup.Configure(secondaryServer));
            }
            catch (Exception e)
            {
                Console.WriteLine("Failover was not configured: " + e.Message);
            }
        }
    }

    /// <summary>The management server and database reached through the IServerAccess, and the configuration written.</summary>
    internal class FailoverSetup
    {
        private readonly IServerAccess _serverAccess;
        private string _primaryServer;
        private string _databaseServer;

        public FailoverSetup(IServerAccess serverAccess)
        {
            _serverAccess = serverAccess;
        }

        public bool Reached => _primaryServer != null && _databaseServer != null;

        public string ReachManagementServer()
        {
            using (ServerConnection connection = _serverAccess.CreateConnection())
            using (VmoClient client = _serverAccess.CreateVmoClient(connection))
            {
                client.ServerConnection.Connect();
                string version = client.ManagementServer.Version.ToString();
                _primaryServer = connection.ServerName + ":" + connection.ServerPort;
                return $"Management server {_primaryServer}, version {version}, connected as {client.ServerConnection.LogOnName}.";
            }
        }

        public string ReachDatabase()
        {
            CorporateSqlData sqlData = _serverAccess.CreateCorporateSqlAccessor();
            string version = sqlData.QueryVersion();
            _databaseServer = sqlData.SqlServiceAccount().MachineName;
            return $"Database on {_databaseServer}, version {version}.";
        }

        /// <summary>Writes the failover configuration of the reached management server and database.</summary>
        public string Configure(string secondaryServer)
        {
            var configuration = new JObject
            {
                ["PrimaryServer"] = _primaryServer,
                ["SecondaryServer"] = secondaryServer,
                ["DatabaseServer"] = _databaseServer
            };
            File.WriteAllText(StubsState.PathOf("failover.json"), configuration.ToString());
            return $"Configured management server failover: {_primaryServer} fails over to {secondaryServer}, both using the database on {_databaseServer}.";
        }
    }
}
