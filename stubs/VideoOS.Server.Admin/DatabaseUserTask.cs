// Stand-in for the outside server administration library: database logins and grants for accounts,
// kept by the SQL Server stand-in in the database's tables "Users" (may use the database) and
// "Administrators" (may also change it).
using System;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace VideoOS.Server.Admin.Utilities
{
    public class AccountInfo
    {
        public AccountInfo(string accountName, string password, bool isGroup)
        {
            AccountName = accountName;
            Password = password;
            IsGroup = isGroup;
        }

        public string AccountName { get; }
        public string Password { get; }
        public bool IsGroup { get; }
    }
}

namespace VideoOS.Server.Admin.Tasks
{
    using VideoOS.Server.Admin.Utilities;
    using VideoOS.Utilities.Database;

    public class DatabaseUserTask
    {
        private readonly LogComponent _log;

        public DatabaseUserTask(LogComponent log)
        {
            _log = log;
        }

        public void AddUser(string serverName, string databaseName, AccountInfo account)
        {
            Grant(serverName, databaseName, account, "Users");
        }

        public void AddUserToAdmin(string serverName, string databaseName, AccountInfo account)
        {
            Grant(serverName, databaseName, account, "Users", "Administrators");
        }

        private void Grant(string serverName, string databaseName, AccountInfo account, params string[] tables)
        {
            SqlServer.Change(databaseName, database =>
            {
                foreach (string table in tables)
                {
                    JArray members = SqlServer.Table(database, table);
                    if (!members.Any(member => string.Equals((string)member, account.AccountName, StringComparison.OrdinalIgnoreCase)))
                        members.Add(account.AccountName);
                }
            });
            _log.LogInfo($"{account.AccountName} added to {string.Join(" and ", tables)} of {databaseName} on {serverName}.");
        }
    }
}
