namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    /// <summary>
    /// Live failover status. Unknown is true until real values are filled in.
    /// </summary>
    public class FailoverStatus
    {
        /// <summary>
        /// Unkown - we cannot connect to recording server on which status is asked
        /// </summary>
        public bool Unknown { get; set; }
        /// <summary>
        /// Server Was not ansuaring
        /// </summary>
        public bool ServerUnavailable { get; set; }
        public ServiceStatus ServiceStatus { get; set; }
        public ConnectStatus ConnectStatus { get; set; }
        public WatchingState WatchingState { get; set; }

        public FailoverStatus()
        {
            // A new default instance means no data yet, which is the cache placeholder state.
            Unknown = true;
        }
        /// <summary>
        /// This overload leaves Unknown false, meaning the status came from the server.
        /// </summary>
        public FailoverStatus(ServiceStatus serviceStatus, ConnectStatus connectStatus, WatchingState watchingState)
        {
            ServiceStatus = serviceStatus;
            ConnectStatus = connectStatus;
            WatchingState = watchingState;
        }
    }
}
