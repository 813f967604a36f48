// Stand-in for the outside management data-access library: the management database's
// configuration. The connection string is the text of "ManagementDatabase.txt" in the stand-in
// state folder (environment variable STUBS_STATE); null when the file is missing.
using System.IO;
using Stubs;

namespace VideoOS.Management.Common.DataAccess
{
    public sealed class DatabaseConfiguration
    {
        public static DatabaseConfiguration Instance { get; } = new DatabaseConfiguration();

        private DatabaseConfiguration()
        {
        }

        public string ConnectionString
        {
            get
            {
                string file = StubsState.PathOf("ManagementDatabase.txt");
                return File.Exists(file) ? File.ReadAllText(file).Trim() : null;
            }
        }
    }
}
