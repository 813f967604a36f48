namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    /// <summary>
    /// Live recorder status. A default instance has Unknown set, which is what callers get before
    /// the first query.
    /// </summary>
    public class RecorderStatus
    {
        /// <summary>
        /// Unkown - we cannot connect to recording server on which status is asked
        /// </summary>
        public bool Unknown { get; set; }
        /// <summary>
        /// Server Was not ansuaring
        /// </summary>
        public bool ServerUnavailable { get; set; }
        public RecorderAttachState AttachState { get; set; }
        public RecorderConnectionState ConnectionState { get; set; }

        public RecorderStatus()
        {
            Unknown = true;
        }
    }
}
