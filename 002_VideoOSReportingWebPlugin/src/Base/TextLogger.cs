/*
 * A text-file logger built on the diagnostics Logger base. The constructor looks up a named logger
 * from the logging configuration. When a folder is given, the lookup is redirected so that the
 * file and archive paths land inside that folder, and any %format% date token in a file name is
 * filled in. WriteLogEntry is the base-class hook that turns a log event into a message and sends
 * it to the matching severity method. Error events can carry an extended, multi-line message.
 */
namespace VideoOS.Reporting.Web.Plugin.Base
{
    using System;
    using System.IO;
    using System.Text.RegularExpressions;

    using VideoOS.Diagnostics.Logging;

    public class TextLogger : Logger
    {
        private ILog _logger;
        public string LoggerConfigName { get; private set; }
        public string LogFolder { get; private set; }

        public TextLogger(string loggerConfigName, string logFolder)
        {
            this.LoggerConfigName = loggerConfigName;
            this.LogFolder = logFolder;
            // With no folder, the configured file paths are used unchanged.
            if (string.IsNullOrEmpty(this.LogFolder))
            {
                _logger = LogManager.GetLogger(this.LoggerConfigName);
            }
            else
            {
                // The handler is attached only while GetLogger runs and is removed straight after,
                // also when it throws, so only this logger's file parameters get rewritten.
                LogManager.ModifyLogParameter += HandleModifyLogParameter;
                try
                {
                    _logger = LogManager.GetLogger(this.LoggerConfigName);
                }
                finally
                {
                    LogManager.ModifyLogParameter -= HandleModifyLogParameter;
                }
            }
        }
        
        /// <summary>
        /// Only the first %token% sets the format. Its letters (\w+: letters, digits and
        /// underscore) are passed to DateTime.UtcNow.ToString. A token such as %yyyy-MM-dd% does
        /// not match, because '-' is not in \w, so it is left as literal text. A null or empty name
        /// throws ReportServerException.
        /// </summary>
        private static string ReplaceFileNameMask(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                throw new ReportServerException("TextLogger.ReplaceFileNameMask(): fileName parameter cannot be null or empty.");
            }

            Regex regex = new Regex(@"%(?<DATE>\w+)%");
            Match m = null;
            m = regex.Match(fileName);
            if (m.Success && m.Groups["DATE"].Success)
            {
                return regex.Replace(fileName, DateTime.UtcNow.ToString(m.Groups["DATE"].Value));
            }

            return fileName;
        }

        /// <summary>
        /// Only the Filename and Archive keys of File outputs are rewritten, and the new path goes
        /// into e.Value. Example: the value "~/Logs/Rep_%yyyyMMdd%.log" becomes
        /// "\Logs\Rep_%yyyyMMdd%.log". That path is rooted, so it is trimmed to
        /// "Logs\Rep_%yyyyMMdd%.log". The token is then replaced by the UTC date in yyyyMMdd form,
        /// and the result is combined under LogFolder.
        /// </summary>
        private void HandleModifyLogParameter(object sender, LogManager.LogInitializeParameterEventArgs e)
        {
            if (e.LogType == "File")
            {
                if (e.Key == "Filename" || e.Key == "Archive")
                {
                    string fileNameToUse = (string)e.Value2;
                    fileNameToUse = fileNameToUse.Replace("~", "").Replace("/", @"\");
                    // Without trimming the leading backslash, Path.Combine would discard LogFolder
                    // and return the rooted path itself.
                    if (Path.IsPathRooted(fileNameToUse))
                    {
                        fileNameToUse = fileNameToUse.TrimStart('\\');
                    }

                    e.Value = Path.Combine(this.LogFolder, ReplaceFileNameMask(fileNameToUse));
                }
            }
        }

        /// <summary>
        /// write the log entry
        /// </summary>
        /// <param name="logEvent">Log event to log</param>
        protected override void WriteLogEntry(LogEvent logEvent)
        {
            if (logEvent == null)
            {
                throw new ArgumentNullException("logEvent");
            }

            string message;

            // If the configuration yielded no logger, the event is silently dropped.
            if (this._logger != null)
            {
                switch (logEvent.LogType)
                {
                    case LogType.Error:
                        // Only Error events can get the extended message. Every other type logs
                        // the bare Message.
                        if (logEvent.ExtendedLogging)
                        {
                            message = CreateExtendedLogMessage(logEvent);
                        }
                        else
                        {
                            message = logEvent.Message;
                        }
                        break;
                    case LogType.Success:
                    case LogType.Warning:
                    case LogType.Information:
                    case LogType.AuditSuccess:
                    case LogType.AuditFailure:
                    case LogType.Debug:
                        message = logEvent.Message;
                        break;
                    default:
                        message = logEvent.Message;
                        break;
                }

                // Error, Warning and Information map to their own severities. Success, the two
                // audit types, Debug and any other value are all written as Debug.
                if (logEvent.LogType == LogType.Error)
                {
                    this._logger.LogError(message);
                }
                else if (logEvent.LogType == LogType.Warning)
                {
                    this._logger.LogWarning(message);
                }
                else if (logEvent.LogType == LogType.Information)
                {
                    this._logger.LogInfo(message);
                }
                else
                {
                    this._logger.LogDebug(message);
                }
            }
        }

        /// <summary>
        /// Builds one line per available field. The message and the assembly name are always
        /// present. The error number is added only when it is non-zero. The exception class and
        /// additional info are added only when they are non-null. The stack trace is added only for
        /// Error events, one frame per line. Example: ErrorNumber 0 and a null ExceptionClass give
        /// just the "Message:" line and the "Assembly name:" line, plus any info or trace lines.
        /// </summary>
        private static string CreateExtendedLogMessage(LogEvent logEvent)
        {

            string extendedLogMessage = "Message: " + logEvent.Message;
            if (logEvent.ErrorNumber != 0)
            {
                extendedLogMessage += Environment.NewLine + "Error number: " + logEvent.ErrorNumber;
            }

            if (logEvent.ExceptionClass != null)
            {
                extendedLogMessage += Environment.NewLine + "Exception class: " + logEvent.ExceptionClass;
            }

            extendedLogMessage += Environment.NewLine + "Assembly name: " + logEvent.AssemblyName;

            if (logEvent.AdditionalInfo != null)
            {
                extendedLogMessage += Environment.NewLine + "Additional info: " + logEvent.AdditionalInfo;
            }

            if (logEvent.StackTrace != null && logEvent.LogType == LogType.Error)
            {
                extendedLogMessage += Environment.NewLine + "Stack trace: " + Environment.NewLine + string.Join(Environment.NewLine, logEvent.StackTrace);
            }

            return extendedLogMessage;
        }
    }
}
