// Stand-in for the outside management data-access library: the management database's
// configuration. The connection string is the text of "ManagementDatabase.txt" in the stand-in
// state folder (environment variable STUBS_STATE); null when there is none.
using System;
using System.IO;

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
                string folder = Environment.GetEnvironmentVariable("STUBS_STATE");
                string file = string.IsNullOrEmpty(folder) ? null : Path.Combine(folder, "ManagementDatabase.txt");
                return file != null && File.Exists(file) ? File.ReadAllText(file).Trim() : null;
            }
        }
    }
}
