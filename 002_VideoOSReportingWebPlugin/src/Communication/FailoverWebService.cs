/*
 * Asks the management library's failover service for a host's status and turns its three string
 * fields into local enums. Each field whose text doesn't parse falls back to Unknown, and the
 * three values are packed into a FailoverStatus.
 */
using System;
using VideoOS.Management.Common;
using VideoOS.Reporting.Web.Plugin.Business.Model;

namespace VideoOS.Reporting.Web.Plugin.Communication
{
    #region FailoverWebservice wrapper

    internal static class FailoverWebService
    {
        public static FailoverStatus GetFailoverStatus(string hostName)
        {
            // The global:: prefix is needed because this class has the same name as the library
            // class.
            var failoverStatus = global::VideoOS.Management.Common.FailoverWebService.GetFailoverStatus(hostName);
            if (!Enum.TryParse(failoverStatus.ConnectStatus, out ConnectStatus connectStatus))
            {
                connectStatus = ConnectStatus.Unknown;
            }

            if (!Enum.TryParse(failoverStatus.Status, out ServiceStatus status))
            {
                status = ServiceStatus.Unknown;
            }

            if (!Enum.TryParse(failoverStatus.WatchingState, out WatchingState watchingState))
            {
                watchingState = WatchingState.Unknown;
            }
            return new FailoverStatus(status, connectStatus, watchingState);
        }
    }

    #endregion FailoverWebservice wrapper
}
