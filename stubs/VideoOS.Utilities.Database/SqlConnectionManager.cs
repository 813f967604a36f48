// Stand-in for the outside database utilities library: connections to the SQL Server database
// named by a stored connection string (on the SQL Server stand-in, see SqlServer).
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

        /// <summary>An open connection; DatabaseException when the server holds no such database.</summary>
        public DatabaseConnection GetSqlConnection()
        {
            SqlServer.Database(DatabaseName);
            return new DatabaseConnection(new StandInConnection(_storage.ReadAndSecureConnectionString(), DatabaseName));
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

    /// <summary>A connection to a database of the SQL Server stand-in: it is open until closed.</summary>
    internal class StandInConnection : IDbConnection
    {
        public StandInConnection(string connectionString, string database)
        {
            ConnectionString = connectionString;
            Database = database;
        }

        public string ConnectionString { get; set; }
        public int ConnectionTimeout => 15;
        public string Database { get; }
        public ConnectionState State { get; private set; } = ConnectionState.Open;

        public void Open() => State = ConnectionState.Open;
        public void Close() => State = ConnectionState.Closed;
        public void Dispose() => Close();
        public IDbTransaction BeginTransaction() => throw new NotSupportedException();
        public IDbTransaction BeginTransaction(IsolationLevel il) => throw new NotSupportedException();
        public void ChangeDatabase(string databaseName) => throw new NotSupportedException();
        public IDbCommand CreateCommand() => throw new NotSupportedException();
    }
}
