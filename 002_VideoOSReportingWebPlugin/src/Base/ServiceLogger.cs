/*
 * A process-wide logger that writes plain text to a text log and writes exceptions to both the
 * text log and the Windows event log. Instance creates one ServiceLogger on first read, passes it
 * the log name, folder and event source through InitiateLogger, and stores it only after that, so
 * the object Instance returns has its settings filled. Each write builds a new TextLogger from
 * those stored settings, so the logger is looked up again on every call.
 */
namespace VideoOS.Reporting.Web.Plugin.Base
{
    using System;

    using VideoOS.Reporting.Web.Plugin.Settings;

    public sealed class ServiceLogger : IServiceLogger
    {
        private static IServiceLogger _logger;

        /// <summary>
        /// The settings come from ConfigSettings at first read, so later changes to those settings
        /// do not reach an instance that already exists.
        /// </summary>
        public static IServiceLogger Instance
        {
            get
            {
                if (_logger == null)
                {
                    var logger = new ServiceLogger();
                    ((IServiceLogger)logger).InitiateLogger("ReportServerLog", ConfigSettings.ServerLogFolder, ConfigSettings.WinEventLogSourceName);
                    _logger = logger;
                }

                return ServiceLogger._logger;
            }
        }

        private string ServerLogConfigName { get; set; }
        private string ServerLogFolder { get; set; }
        private string EventSourceName { get; set; }
        void IServiceLogger.InitiateLogger(string serverLogConfigName, string serverLogFolder, string eventSourceName)
        {
            this.ServerLogConfigName = serverLogConfigName;
            this.ServerLogFolder = serverLogFolder;
            this.EventSourceName = eventSourceName;
        }

        /// <summary>
        /// Log Exception
        /// </summary>
        /// <param name="ex"> Exception </param>
        /// <param name="additionalInfo"> Additional information </param>
        /// <param name="logType"> Log type </param>
        void IServiceLogger.LogToServerLog(Exception ex, string additionalInfo, LogType logType)
        {
            // Exceptions other than ReportServerException also go to the event log, always as
            // Error whatever logType is. A failure there is swallowed so that the text log below
            // is still written.
            if (!(ex is ReportServerException))
            {
                try
                {
                    new EventLogger(this.EventSourceName).Log(ex, additionalInfo, LogType.Error);
                }
                catch (Exception)
                {
                    // no action, since no where to log 
                }    
            }
            
            new TextLogger(this.ServerLogConfigName, this.ServerLogFolder).Log(ex, additionalInfo, logType);
        }

        /// <summary>
        /// Log text string
        /// </summary>
        /// <param name="logText"> Log text </param>
        /// <param name="logType"> Log type </param>
        void IServiceLogger.LogToServerLog(string logText, LogType logType)
        {
            // Text entries go only to the text log, never to the event log.
            new TextLogger(this.ServerLogConfigName, this.ServerLogFolder).Log(0, logText, logType);
        }
    }
}
