/*
 * Talks to the local server command service to log in and look up users, and keeps one shared
 * app-pool security token for the process. Reads go through GetAppPoolSecurityToken, which starts
 * a refresh once the token is past half its lifetime. The refresh runs as a background task that
 * logs in with the process's default credentials and swaps in the new token under the same lock.
 * Callers get the current token straight away, so during a refresh they may receive the old token
 * or the empty placeholder.
 */
using System;
using System.Threading.Tasks;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Business.Model;
using VideoOS.Reporting.Web.Plugin.Communication.Server;

namespace VideoOS.Reporting.Web.Plugin.Communication
{
    /// <summary>
    /// Delegates communication related logic to ServerCommandServiceProxy
    /// </summary>
    internal class ServerCommandService
    {
        private static object _appPoolSecurityTokenLock = new object();
        /// <summary>
        /// The placeholder's registration time is DateTime.MinValue, so it is always close to
        /// expiry and the first read triggers a login.
        /// </summary>
        private static SecurityToken _appPoolSecurityToken = EmptySecurityToken;
        /// <summary>
        /// A property, not a field: each read creates a new placeholder, so flags set on one don't
        /// carry over.
        /// </summary>
        private static SecurityToken EmptySecurityToken => new SecurityToken(string.Empty, DateTime.MinValue, TimeSpan.FromSeconds(1));

        internal static SecurityToken GetAppPoolSecurityToken(IServiceLogger serviceLogger)
        {
            lock (_appPoolSecurityTokenLock)
            {
                if (_appPoolSecurityToken.IsCloseToExpire)
                {
                    // The lock is re-entrant for the same thread, so the nested lock in
                    // RefreshAppPoolSecurityToken doesn't block.
                    RefreshAppPoolSecurityToken(serviceLogger);
                }

                return _appPoolSecurityToken;
            }
        }

        internal static void RefreshAppPoolSecurityToken(IServiceLogger serviceLogger)
        {
            lock (_appPoolSecurityTokenLock)
            {
                // UpdatePending keeps a second background login from starting while one runs; it
                // is cleared when GetSecurityToken installs its result.
                if (!_appPoolSecurityToken.UpdatePending)
                {
                    _appPoolSecurityToken.UpdatePending = true;
                    Task.Factory.StartNew((state) =>
                    {
                        GetSecurityToken(System.Net.CredentialCache.DefaultCredentials, serviceLogger);
                    }, "GetSecurityToken task");
                }
            }
        }

        internal static IdentityTokenInfo GetCorporateUserInfo(string token, IServiceLogger serviceLogger)
        {
            var cmdSvcProxy = GetServerCommandServiceProxy();
            cmdSvcProxy.UseDefaultCredentials = true;
            UserInfo userInfo = null;
            try
            {
                userInfo = cmdSvcProxy.GetUserInfo(token);
            }
            catch (Exception e)
            {
                cmdSvcProxy.Abort();
                serviceLogger.LogToServerLog(e, null, LogType.Error);
                // Connection failures surface as ReportServerException after the details go to the
                // server log; a null answer instead yields an IdentityTokenInfo of nulls.
                throw new ReportServerException("Connection error");
            }

            if (userInfo == null)
            {
                return new IdentityTokenInfo(null, null, null);
            }

            return new IdentityTokenInfo(token, userInfo.name, userInfo.sid);
        }

        internal static string GetCorporateToken(System.Net.ICredentials credentials, IServiceLogger serviceLogger)
        {
            var cmdSvcProxy = GetServerCommandServiceProxy();
            cmdSvcProxy.Credentials = credentials;
            LoginInfo loginInfo = null;
            try
            {
                loginInfo = cmdSvcProxy.Login(Guid.Empty, string.Empty);
            }
            catch (Exception e)
            {
                cmdSvcProxy.Abort();
                // Unlike GetCorporateUserInfo, failures here are only logged and the method
                // returns null.
                serviceLogger.LogToServerLog(e, null, LogType.Error);
            }

            if (loginInfo == null)
            {
                return null;
            }
            return loginInfo.Token;
        }

        private static void GetSecurityToken(System.Net.ICredentials credentials, IServiceLogger serviceLogger)
        {
            serviceLogger.LogToServerLog("Getting a new security token.", LogType.Information);
            var cmdSvcProxy = GetServerCommandServiceProxy();
            cmdSvcProxy.Credentials = credentials;
            SecurityToken securityToken = null;
            try
            {
                var loginInfo = cmdSvcProxy.Login(Guid.Empty, string.Empty);
                // TimeToLive is in microseconds and a tick is 100 ns, so multiplying by 10 gives
                // ticks: 3,600,000,000 µs becomes 36,000,000,000 ticks, one hour.
                securityToken = new SecurityToken(loginInfo.Token, loginInfo.RegistrationTime, TimeSpan.FromTicks(loginInfo.TimeToLive.MicroSeconds * 10));
            }
            catch (Exception e)
            {
                serviceLogger.LogToServerLog(e, null, LogType.Error);
                cmdSvcProxy.Abort();
            }

            lock (_appPoolSecurityTokenLock)
            {
                // A failed login installs a fresh placeholder that is already close to expiry, so
                // the next read retries.
                if (securityToken == null)
                {
                    _appPoolSecurityToken = EmptySecurityToken;
                }
                else
                {
                    _appPoolSecurityToken = securityToken;
                }

                // Cleared on whichever token is now current, which allows the next refresh to
                // start.
                _appPoolSecurityToken.UpdatePending = false;
            }
        }

        private static IServerCommandService GetServerCommandServiceProxy()
        {
            return new ServerCommandServiceProxy();
        }
    }
}
