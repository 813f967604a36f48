// Stand-in for the outside management data-access library: reads one column of a data reader by
// its name. The forms with (reader, allowNull, defaultValue) return the default for a NULL value.
using System;
using System.Data.SqlClient;

namespace VideoOS.Management.Common.DataAccess
{
    public class SqlColumnBinder
    {
        private readonly string _columnName;

        public SqlColumnBinder(string columnName)
        {
            _columnName = columnName;
        }

        public string GetString(SqlDataReader reader) => reader.GetString(reader.GetOrdinal(_columnName));
        public string GetString(SqlDataReader reader, bool allowNull, string defaultValue) => Get(reader, allowNull, defaultValue, reader.GetString);
        public Guid GetStringAsGuid(SqlDataReader reader) => new Guid(GetString(reader));
        public int GetInt32(SqlDataReader reader) => reader.GetInt32(reader.GetOrdinal(_columnName));
        public int GetInt32(SqlDataReader reader, bool allowNull, int defaultValue) => Get(reader, allowNull, defaultValue, reader.GetInt32);
        public long GetInt64(SqlDataReader reader) => reader.GetInt64(reader.GetOrdinal(_columnName));
        public long GetInt64(SqlDataReader reader, bool allowNull, long defaultValue) => Get(reader, allowNull, defaultValue, reader.GetInt64);
        public double GetDouble(SqlDataReader reader) => reader.GetDouble(reader.GetOrdinal(_columnName));
        public double GetDouble(SqlDataReader reader, bool allowNull, double defaultValue) => Get(reader, allowNull, defaultValue, reader.GetDouble);
        public DateTime GetDateTime(SqlDataReader reader) => reader.GetDateTime(reader.GetOrdinal(_columnName));
        public DateTime GetDateTime(SqlDataReader reader, bool allowNull, DateTime defaultValue) => Get(reader, allowNull, defaultValue, reader.GetDateTime);
        public bool GetBoolean(SqlDataReader reader) => reader.GetBoolean(reader.GetOrdinal(_columnName));

        private T Get<T>(SqlDataReader reader, bool allowNull, T defaultValue, Func<int, T> read)
        {
            int ordinal = reader.GetOrdinal(_columnName);
            return allowNull && reader.IsDBNull(ordinal) ? defaultValue : read(ordinal);
        }
    }
}
