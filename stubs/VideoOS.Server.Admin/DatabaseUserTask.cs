// Stand-in for the outside server administration library: database logins and grants for accounts.
using System;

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

    public class DatabaseUserTask
    {
        private readonly LogComponent _log;

        public DatabaseUserTask(LogComponent log)
        {
            _log = log;
        }

        public void AddUser(string serverName, string databaseName, AccountInfo account)
        {
            throw new NotImplementedException();
        }

        public void AddUserToAdmin(string serverName, string databaseName, AccountInfo account)
        {
            throw new NotImplementedException();
        }
    }
}
