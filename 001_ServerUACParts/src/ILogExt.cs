/*
 * Adds a read-only log file path to the logging interface.
 */
using VideoOS.Diagnostics.Logging;

namespace Server.UACParts
{
	public interface ILogExt : ILog
	{
		string LogFilePath { get; }
	}
}
