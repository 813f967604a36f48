// Stand-in for the outside server administration library: registration of the services' clients
// with the identity server. Each registered service of the management database gets a client
// ("Clients": its instance id and name) in the identity server's database, both on the SQL Server
// stand-in and named by the stored connection strings.
using System;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using VideoOS.Utilities.Database;

namespace VideoOS.Server.Admin
{
    public static class RegistrationService
    {
        /// <summary>Registers the clients; gives the number still not registered.</summary>
        public static Task<int> RegisterAllClients(int? expectedMissing)
        {
            return Task.Run(() =>
            {
                string managementDatabase = new SqlConnectionManager(new SqlConnectionSecureStorage(SqlConnectionServerType.Local)).DatabaseName;
                string identityServerDatabase = new SqlConnectionManager(new SqlConnectionSecureStorage(SqlConnectionServerType.SQLSERVER_IDENTITYSERVER)).DatabaseName;
                JArray services = SqlServer.Table(SqlServer.Database(managementDatabase), "RegisteredServices");
                int missing = 0;
                SqlServer.Change(identityServerDatabase, database =>
                {
                    JArray clients = SqlServer.Table(database, "Clients");
                    foreach (JToken service in services.Where(service => !clients.Any(client => (string)client["ClientId"] == (string)service["InstanceId"])))
                        clients.Add(new JObject { ["ClientId"] = service["InstanceId"], ["Name"] = service["Name"] });
                    missing = services.Count(service => !clients.Any(client => (string)client["ClientId"] == (string)service["InstanceId"]));
                });
                return missing;
            });
        }
    }
}
