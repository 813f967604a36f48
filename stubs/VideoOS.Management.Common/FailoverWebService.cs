// Stand-in for the outside management library: asks a failover server for its state.
using System;

namespace VideoOS.Management.Common
{
    public static class FailoverWebService
    {
        public static FailoverServiceStatus GetFailoverStatus(string hostName)
        {
            throw new NotImplementedException("The failover server stand-in comes with the plug-in's run issue.");
        }
    }

    /// <summary>The failover server's states, by name.</summary>
    public class FailoverServiceStatus
    {
        public string ConnectStatus { get; set; }
        public string Status { get; set; }
        public string WatchingState { get; set; }
    }
}
