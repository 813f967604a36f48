// Stand-in for the outside management data-access library: the base of the components that run
// stored procedures. It does the real work through System.Data.SqlClient; derived classes supply
// the logging hooks and map SQL errors.
using System;
using System.Data;
using System.Data.SqlClient;

namespace VideoOS.Management.Common.DataAccess
{
    public abstract class SqlResourceComponent : IDisposable
    {
        private readonly SqlConnection _connection;
        private readonly int _commandTimeout;
        private readonly int _connectRetries;
        private SqlCommand _command;
        private SqlDataReader _reader;

        /// <param name="connectionString">The SQL Server connection string.</param>
        /// <param name="commandTimeout">Command timeout in seconds; 0 keeps the SqlClient default.</param>
        /// <param name="connectRetries">Further attempts to open the connection after a failed one.</param>
        protected SqlResourceComponent(string connectionString, int commandTimeout, int connectRetries)
        {
            _connection = new SqlConnection(connectionString);
            _commandTimeout = commandTimeout;
            _connectRetries = connectRetries;
        }

        protected abstract void MapException(SqlException ex);
        protected abstract void AddLogEntryDatabaseConnectionLost();
        protected abstract bool IsDebugEnabled { get; }
        protected abstract void LogDebug(string entry);
        protected abstract void LogWarning(string entryFormat, params object[] args);
        protected abstract void Trace(Exception ex);
        protected abstract void Trace(string entry);

        /// <summary>Starts a new stored-procedure command; a reader left open by the previous one is closed.</summary>
        protected void PrepareStoredProcedure(string procedureName)
        {
            CloseCommand();
            _command = new SqlCommand(procedureName, _connection) { CommandType = CommandType.StoredProcedure };
            if (_commandTimeout > 0)
            {
                _command.CommandTimeout = _commandTimeout;
            }
        }

        /// <summary>Null, and an empty string when <paramref name="emptyAsNull"/> is set, are sent as NULL.</summary>
        protected void BindString(string parameterName, string value, int size, bool emptyAsNull, SqlDbType dbType)
        {
            object dbValue = value == null || (emptyAsNull && value.Length == 0) ? (object)DBNull.Value : value;
            _command.Parameters.Add(parameterName, dbType, size).Value = dbValue;
        }

        protected void BindStringMax(string parameterName, string value, bool emptyAsNull)
        {
            BindString(parameterName, value, -1, emptyAsNull, SqlDbType.NVarChar);
        }

        protected void BindInt(string parameterName, int value)
        {
            _command.Parameters.Add(parameterName, SqlDbType.Int).Value = value;
        }

        protected void BindLong(string parameterName, long value)
        {
            _command.Parameters.Add(parameterName, SqlDbType.BigInt).Value = value;
        }

        protected void BindGuidType(string parameterName, Guid value)
        {
            _command.Parameters.Add(parameterName, SqlDbType.UniqueIdentifier).Value = value;
        }

        /// <summary>Sends the enum value by its name.</summary>
        protected void BindEnumType(string parameterName, Type enumType, object value)
        {
            BindStringMax(parameterName, Enum.GetName(enumType, value), false);
        }

        /// <summary>The reader stays open until the next command, ExecuteScalar or Dispose.</summary>
        protected SqlDataReader ExecuteReader()
        {
            CloseReader();
            _reader = Execute(() => _command.ExecuteReader());
            return _reader;
        }

        /// <summary>Closes a reader left open by the same command first, so the connection is free.</summary>
        protected object ExecuteScalar()
        {
            CloseReader();
            return Execute(() => _command.ExecuteScalar());
        }

        private T Execute<T>(Func<T> execute)
        {
            if (IsDebugEnabled)
            {
                LogDebug("Executing " + _command.CommandText);
            }
            try
            {
                Open();
                return execute();
            }
            catch (SqlException ex)
            {
                Trace(ex);
                throw;
            }
        }

        private void Open()
        {
            for (int attempt = 0; _connection.State != ConnectionState.Open; attempt++)
            {
                try
                {
                    _connection.Open();
                    Trace("Connection opened");
                }
                catch (SqlException ex)
                {
                    if (attempt >= _connectRetries)
                    {
                        AddLogEntryDatabaseConnectionLost();
                        throw;
                    }
                    LogWarning("Opening the database connection failed (attempt {0}): {1}", attempt + 1, ex.Message);
                }
            }
        }

        private void CloseReader()
        {
            if (_reader != null)
            {
                _reader.Dispose();
                _reader = null;
            }
        }

        private void CloseCommand()
        {
            CloseReader();
            if (_command != null)
            {
                _command.Dispose();
                _command = null;
            }
        }

        public void Dispose()
        {
            CloseCommand();
            _connection.Dispose();
        }
    }
}
