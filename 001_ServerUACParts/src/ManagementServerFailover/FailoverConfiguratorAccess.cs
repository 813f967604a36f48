/*
 * Creates the management connection, the corporate SQL accessor and the management client for
 * failover setup. Each factory call builds a new ServerConfig, so the config file is read afresh
 * every time.
 */
using VideoOS.Common.EnvironmentServices;
using VideoOS.Management.VmoClient;
using VideoOS.Server.Failover.Configurator;
using VideoOS.Vms.BackupRestore;

namespace Server.UACParts.ManagementServerFailover
{
	internal class FailoverConfiguratorAccess : IServerAccess
	{
		public ServerConnection CreateConnection()
		{
			var serverConfig = new ServerConfig(new FileService());

			var serverConnection = new ServerConnection(serverConfig.VmoServerName);
			try
			{
				// If setting the port throws, the connection is disposed before the exception is
				// rethrown, so a half-built connection never reaches the caller.
				serverConnection.ServerPort = serverConfig.VmoServerPort;
			}
			catch
			{
				serverConnection.Dispose();
				throw;
			}

			return serverConnection;
		}

		public CorporateSqlData CreateCorporateSqlAccessor()
		{
			var serverConfig = new ServerConfig(new FileService());
			return new CorporateSqlData(serverConfig.SqlConnectionManager);
		}

		public VmoClient CreateVmoClient(ServerConnection connection)
		{
			return new VmoClient(connection);
		}
	}
}
