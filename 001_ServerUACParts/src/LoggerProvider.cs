using System;
using System.IO;
using VideoOS.Common.Integration;
using VideoOS.Diagnostics.Logging;

namespace Server.UACParts
{
	/// <summary>
	/// Creates the program's file log in the Logs folder of the server's application data folder.
	/// </summary>
	public class LoggerProvider
	{
		private const string LogName = "Server.UACParts";

		private readonly IServerResources _serverResources;

		public LoggerProvider(IServerResources serverResources)
		{
			_serverResources = serverResources ?? throw new ArgumentNullException(nameof(serverResources));
		}

		/// <summary>
		/// A new log on each call; the file name given by the log configuration is kept, its folder
		/// is replaced.
		/// </summary>
		public ILogExt Logger
		{
			get
			{
				string logFilePath = null;
				EventHandler<LogManager.LogInitializeParameterEventArgs> modifyLogParameter = (sender, e) =>
				{
					if (e.LogType == "File" && e.Key == "Filename")
					{
						logFilePath = Path.Combine(_serverResources.CommonApplicationDataFolder, "Logs", Path.GetFileName(((string)e.Value).Replace('\\', '/')));
						e.Value = logFilePath;
					}
				};
				LogManager.ModifyLogParameter += modifyLogParameter;
				try
				{
					return new FileLog(LogManager.GetLogger(LogName), logFilePath);
				}
				finally
				{
					LogManager.ModifyLogParameter -= modifyLogParameter;
				}
			}
		}

		private class FileLog : ILogExt
		{
			private readonly ILog _log;

			public FileLog(ILog log, string logFilePath)
			{
				_log = log;
				LogFilePath = logFilePath;
			}

			public string LogFilePath { get; }

			public void LogInfo(string message) => _log.LogInfo(message);
			public void LogWarning(string message) => _log.LogWarning(message);
			public void LogError(string message) => _log.LogError(message);
			public void LogDebug(string message) => _log.LogDebug(message);
			public void Flush() => _log.Flush();
		}
	}
}
