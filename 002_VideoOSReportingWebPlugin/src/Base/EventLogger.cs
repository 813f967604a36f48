using System;
using System.Diagnostics;
using System.Linq;

namespace VideoOS.Reporting.Web.Plugin.Base
{
    /// <summary>
    /// Concrete subclass to log messages in the event log
    /// </summary>
    public class EventLogger : Logger
    {
        /// <summary>
        /// Gets the name of the source registered to log messages in the event log.
        /// </summary>
        /// <value>The source.</value>
        public string Source
        {
            get;
            private set;
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="EventLogger" /> class.
        /// The source <paramref name="sourceName" /> must be registered in the event log.
        /// </summary>
        /// <param name="sourceName">Name of the event log source that is registered.</param>
        /// <exception cref="ReportServerException">Source must not be null or empty in the Report Server 'EventLogger' constructor.</exception>
        public EventLogger(string sourceName)
            : base()
        {
            // EventLog.WriteEntry needs a source name; this class does not register the source.
            if (string.IsNullOrEmpty(sourceName))
            {
                throw new ReportServerException("Source must not be null or empty in the Report Server 'EventLogger' constructor.");
            }

            this.Source = sourceName;
        }

        /// <summary>
        /// When overridden in a derived class, log a parsed event.
        /// </summary>
        /// <param name="logEvent">The log event.</param>
        protected override void WriteLogEntry(Logger.LogEvent logEvent)
        {
            // The entry type is a plain cast of LogType, so LogType values must equal the
            // EventLogEntryType values they stand for. The error number becomes the event id,
            // which EventLog accepts only from 0 to 65535.
            if (logEvent == null)
            {
                throw new ArgumentNullException("logEvent");
            }

            //Log line without stack trace
            string logLine = "Message: " + logEvent.Message;
            // ErrorNumber is always written, as 0 when the caller set none.
            logLine += Environment.NewLine + "Error number: " + logEvent.ErrorNumber;

            if (logEvent.ExceptionClass != null)
            {
                logLine += Environment.NewLine + "Exception class: " + logEvent.ExceptionClass;
            }

            logLine += Environment.NewLine + "Assembly name: " + logEvent.AssemblyName;

            if (logEvent.AdditionalInfo != null)
            {
                logLine += Environment.NewLine + "Additional info: " + logEvent.AdditionalInfo;
            }

            // Stack traces are written only for Error entries, which keeps entries of other types
            // short.
            if (logEvent.StackTrace != null && logEvent.LogType == LogType.Error)
            {
                logLine += Environment.NewLine + "Stack trace: " + Environment.NewLine + string.Join(Environment.NewLine, logEvent.StackTrace.ToArray());
            }


            //Write log line to EventLog.
            EventLog.WriteEntry(this.Source, logLine, (EventLogEntryType)logEvent.LogType, logEvent.ErrorNumber);
        }
    }
}
