/*
 * A read-only view of server settings: the management connection name and port, SQL access, the
 * backup share name and path, and two listening ports.
 */
using VideoOS.Utilities.Database;

namespace Server.UACParts
{
	public interface IServerConfig
	{
		string VmoServerName { get; }
		int VmoServerPort { get; }
		ISqlConnectionManager SqlConnectionManager { get; }
		string BackupShareFolderName { get; }
		string BackupShareFolderPath { get; }
		ushort RecorderCommunicationApiPort { get; }
		ushort ServerPort { get; }
	}
}
