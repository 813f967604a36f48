/*
 * Server command contract: login with an instance id and the current token, user info lookup,
 * credential settings, and Abort to end the connection.
 */
namespace VideoOS.Reporting.Web.Plugin.Communication
{
    using System;
    using System.Net;

    using VideoOS.Reporting.Web.Plugin.Communication.Server;

    public interface IServerCommandService
    {
        LoginInfo Login(Guid instanceId, string currentToken);

        ICredentials Credentials { get; set; }

        void Abort();

        bool UseDefaultCredentials { get; set; }

        VideoOS.Reporting.Web.Plugin.Communication.Server.UserInfo GetUserInfo(string token);
    }
}
