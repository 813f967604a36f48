/*
 * Value sets for the business model: alarm report kinds and timescales, authentication types, and
 * connection, recorder, service and watching states. Most enums start at zero. ConnectStatus
 * starts at 1, so its default value of 0 matches no named member.
 */
namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    public enum AlarmReportType
    {
        /// <summary>
        /// Empty is the default value. The members after it take the implicit values 1 to 6.
        /// </summary>
        Empty = 0,
        Category,
        State,
        Priority,
        ReasonCode,
        Site,
        ResponseTime,
    }

    public enum AlarmTimescale
    {
        Day = 0,
        Week = 1,
        Month = 2,
        SixMonth = 3,
        Year = 4
    }

    public enum ClientAuthenticationType
    {
        None = 0,
        Windows = 1,
        IdentityToken = 2,
        UserNamePassword = 3,
        Certificate = 4
    }

    public enum ConnectStatus
    {
        Disconnected = 1,
        Reconnecting = 2,
        Connecting = 3,
        Connected = 4,
        ConnectedAttachPending = 5,

        /// <summary>
        /// Unknown sits at 255, outside the 1 to 5 range. It is marked Obsolete, so any reference
        /// to it produces a compiler warning.
        /// </summary>
        [System.Obsolete("Do not use this value")]
        Unknown = 255
    }

    public enum ErrorState
    {
        StatusUnknown = 0,
        StatusOk = 1,
        StatusDisabled = 2,
        StatusStopped = 3,
        StatusError = 4
    }

    public enum RecorderAttachState
    {
        NotConnected = 0,
        AttachedPending = 1,
        Attached = 2,
        Unknown = 3
    }

    public enum RecorderConnectionState
    {
        Disconnected = 0,
        Connected = 1,
        Reconnecting = 2,
        Unknown = 3,
    }

    public enum ResponseTime
    {
        /// <summary>
        /// The members take the implicit values 0 to 6, from shortest to longest.
        /// </summary>
        ThirtyMinutes = 0,
        OneHour,
        TwoHours,
        EightHours,
        OneDay,
        TwoDays,
        OneWeek
    }

    public enum ServiceStatus
    {
        Indeterminate = 0,
        ContinuePending = 1,
        Paused = 2,
        PausePending = 3,
        Running = 4,
        StartPending = 5,
        Stopped = 6,
        StopPending = 7,

        /// <summary>
        /// This marker works the same way as on ConnectStatus.Unknown: 255 lies outside the running
        /// range of 0 to 7.
        /// </summary>
        [System.Obsolete("Do not use this value")]
        Unknown = 255
    }

    public enum Timescale
    {
        Day = 0,
        Week = 1,
        Month = 2
    }

    public enum VideoFormat
    {
        VideoFormatJpeg = 1,
        VideoFormatMpeg = 2,
        /// <summary>
        /// Unknown is written last but holds 0, so it is the default value of VideoFormat.
        /// </summary>
        Unknown = 0,
    }

    public enum WatchingState
    {
        FatalError = 0,
        Starting = 1,
        Waiting = 2,
        Watching = 3,
        Failover = 4,
        Stopped = 5,
        HotStandbyStarting = 6,
        HotStandbyWatching = 7,
        HotStandbyActive = 8,
        HotStandbyStopping = 9,

        [System.Obsolete("Do not use this value")]
        Unknown = 255
    }
}
