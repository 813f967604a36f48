/*
 * Checks user tokens and obtains corporate tokens, passing both tasks to ServerCommandService. The
 * public overloads use the shared ServiceLogger instance, while the internal ones take a logger
 * from the caller.
 */
using VideoOS.Reporting.Web.Plugin.Business;
using VideoOS.Reporting.Web.Plugin.Base;
using VideoOS.Reporting.Web.Plugin.Alarm;
using System.Net;
using VideoOS.Reporting.Web.Plugin.Communication;

namespace VideoOS.Reporting.Web.Plugin.Business
{
    public static class ReportSecurity
    {
        #region Public Methods

        /// <summary>
        /// Authenticate Token
        /// </summary>
        /// <param name="userToken">Token</param>
        /// <returns>bool</returns>
        public static bool AuthenticateToken(string userToken)
        {
            // Uses the shared logger instance.
            return AuthenticateToken(userToken, ServiceLogger.Instance);
        }

        /// <summary>
        /// Authenticate Token
        /// </summary>
        /// <param name="userToken">Token</param>
        /// <param name="logger">ServiceLogger</param>
        /// <returns>bool</returns>
        internal static bool AuthenticateToken(string userToken, IServiceLogger logger)
        {
            // A null or empty token throws instead of returning false, so callers must handle the
            // exception.
            if (string.IsNullOrEmpty(userToken))
                throw new InvalidParameterException("userToken");

            Business.Model.IdentityTokenInfo identity = null;
            //validate the token
            logger.LogToServerLog("Validating the token now.", LogType.Information);
            identity = ServerCommandService.GetCorporateUserInfo(userToken, logger);
            // A token counts as valid only when an identity comes back with a non-empty full user
            // name. A null identity or a blank name gives false.
            if (identity == null || string.IsNullOrEmpty(identity.FullUserName))
            {
                logger.LogToServerLog("Token validation failed.", LogType.Information);
                return false;
            }
            else
            {
                logger.LogToServerLog(
                    "Token was validated; AuthType=Token;" +
                    "Name=" + identity.FullUserName +
                    ";Token=" + identity + ";",
                    LogType.Information);

                return true;
            }
        }

        /// <summary>
        /// Get Corporate Token
        /// </summary>
        /// <param name="credentials">ICredentials</param>
        /// <returns>string</returns>
        public static string GetCorporateToken(ICredentials credentials)
        {
            // Uses the shared logger instance.
            return GetCorporateToken(credentials, ServiceLogger.Instance);
        }

        /// <summary>
        /// Get Corporate Token
        /// </summary>
        /// <param name="credentials">ICredentials</param>
        /// <param name="serviceLogger">ServiceLogger</param>
        /// <returns>string</returns>
        internal static string GetCorporateToken(ICredentials credentials,IServiceLogger serviceLogger)
        {
           // Passes the credentials straight through; no check is made on them here.
           return ServerCommandService.GetCorporateToken(credentials, serviceLogger);
        }
        #endregion Public Methods
    }
}
