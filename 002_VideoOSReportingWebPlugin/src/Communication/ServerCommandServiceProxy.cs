/*
 * Wraps the generated server command SOAP client, pointing it at the ServerAPI service on
 * localhost with the port and timeout from ConfigSettings. Credentials, login, user lookup and
 * abort pass straight through, and disposing it disposes the wrapped client once.
 */
using System;
using System.Globalization;
using System.Net;
using VideoOS.Reporting.Web.Plugin.Communication.Server;
using VideoOS.Reporting.Web.Plugin.Settings;

namespace VideoOS.Reporting.Web.Plugin.Communication
{
    public class ServerCommandServiceProxy : IServerCommandService, IDisposable
    {
        public ServerCommandServiceProxy()
        {
            _serverCmdSvcProxy = new Server.ServerCommandService();
            // Always targets this machine over HTTP; only the port comes from configuration.
            _serverCmdSvcProxy.Url = string.Format(CultureInfo.InvariantCulture, "http://localhost:{0}/ServerAPI/ServerCommandService.asmx", ConfigSettings.WebSitePort);
            // Replaces the client's default proxy setting with an empty WebProxy that has no
            // address.
            _serverCmdSvcProxy.Proxy = new WebProxy();
            // The value is in milliseconds, the unit the setting's name gives and the client's
            // Timeout property takes.
            _serverCmdSvcProxy.Timeout = ConfigSettings.ServerCommandServiceTimeoutInMs;
        }

        public ICredentials Credentials
        {
            get
            {
                return _serverCmdSvcProxy.Credentials;
            }
            set
            {
                _serverCmdSvcProxy.Credentials = value;
            }
        }

        public bool UseDefaultCredentials
        {
            get
            {
                return _serverCmdSvcProxy.UseDefaultCredentials;
            }
            set
            {
                _serverCmdSvcProxy.UseDefaultCredentials = value;
            }
        }

        public void Abort()
        {
            _serverCmdSvcProxy.Abort();
        }

        public UserInfo GetUserInfo(string token)
        {
            return _serverCmdSvcProxy.GetUserInfo(token);
        }

        public LoginInfo Login(Guid instanceId, string currentToken)
        {
            return _serverCmdSvcProxy.Login(instanceId, currentToken);
        }

        #region IDisposable Support

        protected virtual void Dispose(bool disposing)
        {
            // disposedValue makes repeated Dispose calls harmless; only the public Dispose calls
            // this here, passing true.
            if (!disposedValue)
            {
                if (disposing)
                {
                    if (_serverCmdSvcProxy != null)
                    {
                        _serverCmdSvcProxy.Dispose();
                    }
                }

                disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }

        #endregion IDisposable Support

        private Server.ServerCommandService _serverCmdSvcProxy;

        private bool disposedValue = false;
    }
}
