using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;

namespace VideoOS.Reporting.Web.Plugin.Base
{
    /// <summary>
    /// Abstract logger that provides logic to parse/format
    /// <see cref="Exception">Exceptions' StackTrace</see> into a single linear format
    /// </summary>
    public abstract class Logger
    {

        /// <summary>
        /// Contains information about an event to be logged.
        /// </summary>
        protected class LogEvent
        {
            /// <summary>
            /// Gets or sets the error number.
            /// </summary>
            /// <value>The error number.</value>
            public int ErrorNumber { get; set; }
            /// <summary>
            /// Gets or sets the message.
            /// </summary>
            /// <value>The message.</value>
            public string Message { get; set; }
            /// <summary>
            /// Gets or sets the additional information.
            /// </summary>
            /// <value>The additional information.</value>
            public string AdditionalInfo { get; set; }
            /// <summary>
            /// Gets or sets a value indicating whether [extended logging] is enabled.
            /// </summary>
            /// <value><c>true</c> if [extended logging]; otherwise, <c>false</c>.</value>
            public bool ExtendedLogging { get; set; }
            /// <summary>
            /// Gets or sets the exception's class name.
            /// </summary>
            /// <value>The exception class.</value>
            public string ExceptionClass { get; set; }
            /// <summary>
            /// Gets or sets the name of the assembly.
            /// </summary>
            /// <value>The name of the assembly.</value>
            public string AssemblyName { get; set; }
            /// <summary>
            /// Gets or sets the type of the log.
            /// </summary>
            /// <value>The type of the log.</value>
            public LogType LogType { get; set; }
            /// <summary>
            /// Gets or sets the stack trace.
            /// </summary>
            /// <value>The stack trace.</value>
            public string[] StackTrace { get; set; }


        }

        /// <summary>
        /// Derived types must implement this method to provide a mechanism to log the given
        /// <see cref="LogEvent"/> to it's designated log.
        /// </summary>
        /// <param name="logEvent">The log event.</param>
        protected abstract void WriteLogEntry(LogEvent logEvent);


        /// <summary>
        /// Logs the provided message.
        /// </summary>
        /// <param name="errorNumber">The error number.</param>
        /// <param name="logText">The Log Text.</param>
        /// <param name="logType">Type of the log event.</param>
        /// <param name="stackTrace">The stack trace to be logged.</param>
        public virtual void Log(int errorNumber, string logText, LogType logType, StackTrace stackTrace)
        {
            // Logs without exception details. ExceptionClass and AdditionalInfo stay null, so
            // EventLogger omits those lines.
            LogEvent logEvent = new LogEvent();

            logEvent.ExtendedLogging = false;
            logEvent.ErrorNumber = errorNumber;
            logEvent.Message = logText;
            // A null stack trace stays null, and no trace is written.
            logEvent.StackTrace = Logger.UnwindStackTrace(stackTrace);
            logEvent.ExceptionClass = null;
            // Assembly.GetCallingAssembly names the assembly that called this method. Through the
            // three-argument overload below, that is this logger's own assembly.
            logEvent.AssemblyName = Assembly.GetCallingAssembly().GetName().Name;
            logEvent.LogType = logType;
            logEvent.AdditionalInfo = null;

            this.WriteLogEntry(logEvent);
        }

        public virtual void Log(int errorNumber, string logText, LogType logType)
        {
            Log(errorNumber, logText, logType, null);
        }

        /// <summary>
        /// Logs the exception and returns a string representation of the stack trace of the passed exception excluding any
        /// trace outside of the current application domain.
        /// The trace can optionally be logged based on the settings.
        /// </summary>
        /// <param name="ex">The exception that is to be logged.</param>
        /// <param name="additionalInfo">Any additional info to be logged along with the exception.</param>
        /// <param name="logType">Type of the log event that the exception represents.</param>
        /// <exception cref="System.ArgumentNullException">ex</exception>
        public virtual void Log(Exception ex, string additionalInfo, LogType logType)
        {
            if (ex == null)
            {
                throw new ArgumentNullException("ex");
            }

            LogEvent logEvent = new LogEvent();
            ReportServerException reportServerEx = ex as ReportServerException;

            // Other exceptions get ExtendedLogging and keep ErrorNumber 0. A ReportServerException
            // supplies the number of its first error.
            if (reportServerEx == null)
            {
                logEvent.ExtendedLogging = true;
                logEvent.Message = "[Exception] " + ex.Message;
            }
            else
            {
                logEvent.ExtendedLogging = false;
                if (reportServerEx.Errors.Count > 0)
                {
                    logEvent.ErrorNumber = reportServerEx.Errors[0].ErrorNumber;
                }
                // When a ReportServerException has errors, its Message already includes the first
                // error number, so that number appears in the message line as well as in the error
                // number line.
                logEvent.Message = "[ReportServerException] " + reportServerEx.Message;
            }

            logEvent.StackTrace = Logger.UnwindStackTrace(ex);
            logEvent.ExceptionClass = ex.GetType().FullName;
            logEvent.AssemblyName = Assembly.GetCallingAssembly().GetName().Name;
            logEvent.LogType = logType;
            logEvent.AdditionalInfo = additionalInfo;

            this.WriteLogEntry(logEvent); //Log header information(ex.Message, etc.)

            // Logged is set only after the write returns. If WriteLogEntry throws, the exception
            // stays unmarked.
            if (reportServerEx != null)
            {
                reportServerEx.Logged = true;
            }
        }

        /// <summary>
        /// Unwinds the passed stack trace into string form, one entry per line.
        /// </summary>
        /// <param name="stackTrace">The stack trace that will be converted to a string.</param>
        /// <returns></returns>
        public static string[] UnwindStackTrace(StackTrace stackTrace)
        {
            if (stackTrace == null)
            {
                return null;
            }

            List<string> retList = new List<string>();
            // Gives one entry per line of StackTrace.ToString, with empty lines dropped.
            retList.AddRange(stackTrace.ToString().Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            return retList.ToArray();
        }

        /// <summary>
        /// Unwinds an exception into single-dimension string format following a InnerException path until no more exist.
        /// The InnerException path is a stack to support a sort of poor-mans inner exception history.
        /// </summary>
        /// <param name="ex">The exception to unwind on.</param>
        /// <returns></returns>
        public static string[] UnwindStackTrace(Exception ex)
        {
            List<string> stackTraceFrames = new List<string>();

            if (ex == null)
            {
                return null;
            }

            // Each exception contributes a header line, then its frames, then "Inner: " followed
            // by the inner exception's lines. Example: an InvalidOperationException wrapping an
            // IOException gives its header, its frames, "Inner: ", then the IOException header and
            // frames.
            stackTraceFrames.Add("[" + ex.GetType().FullName + "]: " + ex.Message);

            if (ex.StackTrace == null)
            {
                // An exception that was never thrown has no stack trace; this placeholder keeps
                // the header from standing alone.
                stackTraceFrames.Add("{null StackTrace}");
            }
            else
            {
                stackTraceFrames.AddRange(ex.StackTrace.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }

            if (ex.InnerException != null)
            {
                stackTraceFrames.Add("Inner: ");
                // Recursion depth equals the length of the inner exception chain.
                stackTraceFrames.AddRange(Logger.UnwindStackTrace(ex.InnerException));
            }

            return stackTraceFrames.ToArray();
        }
    }
}
