// Stand-in for the outside database utilities library: connections to the SQL Server database
// named by a stored connection string.
using System;
using System.Data;
using System.Data.SqlClient;

namespace VideoOS.Utilities.Database
{
    public interface ISqlConnectionManager
    {
        string ServerName { get; }
        string DatabaseName { get; }
        DatabaseConnection GetSqlConnection();
    }

    public class SqlConnectionManager : ISqlConnectionManager
    {
        private readonly SqlConnectionSecureStorage _storage;

        public SqlConnectionManager(SqlConnectionSecureStorage storage)
        {
            _storage = storage;
        }

        public string ServerName => new SqlConnectionStringBuilder(_storage.ReadAndSecureConnectionString()).DataSource;

        public string DatabaseName => new SqlConnectionStringBuilder(_storage.ReadAndSecureConnectionString()).InitialCatalog;

        public DatabaseConnection GetSqlConnection()
        {
            throw new NotImplementedException();
        }
    }

    public class DatabaseConnection : IDisposable
    {
        public DatabaseConnection(IDbConnection connection)
        {
            Connection = connection;
        }

        public IDbConnection Connection { get; }

        public void Dispose()
        {
            Connection.Dispose();
        }
    }
}
