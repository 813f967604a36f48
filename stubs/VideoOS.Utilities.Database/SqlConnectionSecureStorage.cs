// Stand-in for the outside database utilities library: the connection strings stored on this
// machine. They are read from "connectionstrings.json" in the state folder, an object that maps
// each SqlConnectionServerType name to its connection string.
using System.IO;
using Newtonsoft.Json.Linq;
using Stubs;

namespace VideoOS.Utilities.Database
{
    public enum SqlConnectionServerType
    {
        Local,
        SQLSERVER_IDENTITYSERVER
    }

    public class SqlConnectionSecureStorage
    {
        private readonly SqlConnectionServerType _serverType;

        public SqlConnectionSecureStorage(SqlConnectionServerType serverType)
        {
            _serverType = serverType;
        }

        /// <summary>The stored connection string, or null when none is stored.</summary>
        public string ReadAndSecureConnectionString()
        {
            string file = StubsState.PathOf("connectionstrings.json");
            if (!File.Exists(file))
                return null;
            return (string)JObject.Parse(File.ReadAllText(file))[_serverType.ToString()];
        }
    }
}
