// Stand-in for the outside diagnostics logging library: hands out file loggers by configuration
// name. Each logger writes to "~/<configName>.log" ("~" is the program's folder) unless a
// ModifyLogParameter handler rewrites the file name while GetLogger runs.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace VideoOS.Diagnostics.Logging
{
    public static class LogManager
    {
        public class LogInitializeParameterEventArgs : EventArgs
        {
            public LogInitializeParameterEventArgs(string logType, string key, object value)
            {
                LogType = logType;
                Key = key;
                Value2 = value;
                Value = value;
            }

            public string LogType { get; }
            public string Key { get; }
            /// <summary>The configured value.</summary>
            public object Value2 { get; }
            /// <summary>The value to use; a handler may replace it.</summary>
            public object Value { get; set; }
        }

        public static event EventHandler<LogInitializeParameterEventArgs> ModifyLogParameter;

        private static readonly List<FileLog> Loggers = new List<FileLog>();

        public static ILog GetLogger(string configName)
        {
            var args = new LogInitializeParameterEventArgs("File", "Filename", "~/" + configName + ".log");
            ModifyLogParameter?.Invoke(null, args);
            string fileName = ((string)args.Value).Replace('\\', '/');
            if (fileName.StartsWith("~", StringComparison.Ordinal))
                fileName = AppDomain.CurrentDomain.BaseDirectory + fileName.Substring(1);
            var log = new FileLog(Path.GetFullPath(fileName.Replace('/', Path.DirectorySeparatorChar)));
            lock (Loggers)
                Loggers.Add(log);
            return log;
        }

        public static void CloseAllLoggers()
        {
            lock (Loggers)
            {
                foreach (var log in Loggers)
                    log.Flush();
                Loggers.Clear();
            }
        }

        private class FileLog : ILog
        {
            /// <summary>One lock for every logger: loggers built one after another may write the same file.</summary>
            private static readonly object WriteLock = new object();
            private readonly string _path;

            public FileLog(string path)
            {
                _path = path;
            }

            public void LogInfo(string message) => Write("INFO", message);
            public void LogWarning(string message) => Write("WARNING", message);
            public void LogError(string message) => Write("ERROR", message);
            public void LogDebug(string message) => Write("DEBUG", message);
            public void Flush() { }

            private void Write(string level, string message)
            {
                lock (WriteLock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(_path));
                    File.AppendAllText(_path, string.Format(CultureInfo.InvariantCulture, "{0:u} {1} {2}{3}", DateTime.UtcNow, level, message, Environment.NewLine));
                }
            }
        }
    }
}
