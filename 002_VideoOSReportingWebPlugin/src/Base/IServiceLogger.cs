/*
 * Logging contract: InitiateLogger stores the log name, folder and event source, and the
 * LogToServerLog overloads then write exceptions or plain text.
 */
namespace VideoOS.Reporting.Web.Plugin.Base
{
    using System;

    public interface IServiceLogger
    {
        void LogToServerLog(Exception ex, string additionalInfo, LogType logType);

        void LogToServerLog(string logText, LogType logType);

        void InitiateLogger(string serverLogConfigName, string serverLogFolder, string eventSourceName);
    }
}
