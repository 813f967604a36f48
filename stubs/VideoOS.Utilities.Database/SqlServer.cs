// Stand-in for the SQL Server behind the outside database libraries. Its state is "sqlserver.json"
// in the state folder: "MachineName" (the machine SQL Server runs on; absent: this machine),
// "ServiceAccount" (the account its service runs as) and "Databases" (by name, each an object of
// tables). A backup file of a database holds that database's object.
using System;
using System.IO;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Stubs;

namespace VideoOS.Utilities.Database
{
    internal static class SqlServer
    {
        private static readonly object Lock = new object();

        private static string StateFile => StubsState.PathOf("sqlserver.json");

        /// <summary>The server's state; DatabaseException 53 when there is no server.</summary>
        public static JObject Read()
        {
            if (!File.Exists(StateFile))
                throw new DatabaseException("A network-related error occurred: the server was not found.", 53, new[] { new DatabaseError(53, "The network path was not found.") });
            return JObject.Parse(File.ReadAllText(StateFile));
        }

        public static bool Exists(string databaseName) => Read()["Databases"]?[databaseName] is JObject;

        /// <summary>The database; DatabaseException 4060 when the server holds none of that name.</summary>
        public static JObject Database(string databaseName) => Database(Read(), databaseName);

        /// <summary>Changes the database and saves the server's state.</summary>
        public static void Change(string databaseName, Action<JObject> change)
        {
            lock (Lock)
            {
                JObject server = Read();
                change(Database(server, databaseName));
                File.WriteAllText(StateFile, server.ToString());
            }
        }

        /// <summary>Replaces the database with the one in the backup file.</summary>
        public static void Restore(string databaseName, string backupFile)
        {
            JObject database;
            try
            {
                database = JObject.Parse(File.ReadAllText(backupFile));
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException || e is JsonException)
            {
                string message = $"Cannot open backup device '{backupFile}'. {e.Message}";
                throw new DatabaseException(message, 3201, new[] { new DatabaseError(3201, message) }, e);
            }
            lock (Lock)
            {
                JObject server = Read();
                ((JObject)(server["Databases"] ?? (server["Databases"] = new JObject())))[databaseName] = database;
                File.WriteAllText(StateFile, server.ToString());
            }
        }

        /// <summary>The table of that name in the database, made when missing.</summary>
        public static JArray Table(JObject database, string name) => (JArray)(database[name] ?? (database[name] = new JArray()));

        private static JObject Database(JObject server, string databaseName)
        {
            if (server["Databases"]?[databaseName] is JObject database)
                return database;
            string message = $"Cannot open database \"{databaseName}\" requested by the login. The login failed.";
            throw new DatabaseException(message, 4060, new[] { new DatabaseError(4060, message) });
        }
    }
}
