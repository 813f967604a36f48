/*
 * Reads server settings once, in the constructor, from the XML config file and from local SQL
 * connection storage, and then exposes them as read-only values. If the management communication
 * values are missing, the name is null and the port is -1. Missing backup values fall back to
 * resource defaults. A recorder API port or server port that is missing or not a number throws
 * InvalidServerConfigurationException. WriteBackupShareFolderPath rewrites one element of the same
 * file and updates its property to match. ConfigFilePath prefers a config found in a development
 * tree near the build output.
 */
using System;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Xml;

using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.Integration;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;

namespace Server.UACParts
{
	public class ServerConfig : IServerConfig
	{
		/// <summary>
		/// Kept so that WriteBackupShareFolderPath can reopen the same config file after
		/// construction.
		/// </summary>
		private readonly IFileService _fileService;
		public string VmoServerName { get; }
		public int VmoServerPort { get; }
		public ISqlConnectionManager SqlConnectionManager { get; }
		public string BackupShareFolderName { get; private set; }
		public string BackupShareFolderPath { get; private set; }
		public ushort RecorderCommunicationApiPort { get; }
		public ushort ServerPort { get; }

		public ServerConfig(IFileService fileService)
		{
			if (fileService == null)
			{
				throw new ArgumentNullException(nameof(fileService));
			}

			_fileService = fileService;

			var xmlDocument = new XmlDocument();
			using (var stream = _fileService.Open(ConfigFilePath, FileMode.Open, FileAccess.Read))
			{
				xmlDocument.Load(stream);
			}

			// A missing VMOCommunication element is not an error; callers must handle a null name
			// and a port of -1.
			var vmoCommunicationNode = xmlDocument.SelectSingleNode("server/VMOCommunication") as XmlElement;
			if (vmoCommunicationNode == null)
			{
				VmoServerName = null;
				VmoServerPort = -1;
			}
			else
			{
				// If the element exists but has no ServerName child, VmoServerName keeps its
				// default of null.
				var serverNameNode = vmoCommunicationNode["ServerName"];
				if (serverNameNode != null)
				{
					VmoServerName = serverNameNode.InnerText;
				}

				var portNode = vmoCommunicationNode["Port"];
				if (portNode != null)
				{
					// Convert.ToInt32 throws FormatException on text such as "80a", unlike the two
					// ports below, whose parse failures become
					// InvalidServerConfigurationException.
					VmoServerPort = Convert.ToInt32(portNode.InnerText, CultureInfo.InvariantCulture);
				}
				else
				{
					VmoServerPort = -1;
				}
			}

			var sqlConnection = new SqlConnectionSecureStorage(SqlConnectionServerType.Local);
			// The connection string is checked before the manager is built, and an empty or
			// missing one aborts construction.
			if (string.IsNullOrEmpty(sqlConnection.ReadAndSecureConnectionString()))
			{
				throw new ConnectionStringNotFoundException();
			}
			SqlConnectionManager = new SqlConnectionManager(sqlConnection);

			var backupNode = xmlDocument.SelectSingleNode("server/backup") as XmlElement;
			if (backupNode == null)
			{
				BackupShareFolderName = BackupResources.DefaultBackupFolderName;
				BackupShareFolderPath = BackupResources.DefaultBackupFolderPath;
			}
			else
			{
				var shareNameNode = backupNode["sharename"];
				// An empty element counts as missing, so <sharename/> still yields the default
				// name.
				if (shareNameNode != null && !String.IsNullOrEmpty(shareNameNode.InnerText))
				{
					BackupShareFolderName = shareNameNode.InnerText;
				}
				else
				{
					BackupShareFolderName = BackupResources.DefaultBackupFolderName;
				}

				var folderPathNode = backupNode["folderpath"];
				if (folderPathNode != null && !String.IsNullOrEmpty(folderPathNode.InnerText))
				{
					BackupShareFolderPath = folderPathNode.InnerText;
				}
				else
				{
					BackupShareFolderPath = BackupResources.DefaultBackupFolderPath;
				}
			}

			// These two ports have no default. Parsing them as ushort limits them to 0–65535, so
			// "70000" fails and throws.
			var recorderApiPortNode = xmlDocument.SelectSingleNode("server/WebApiConfig/Port") as XmlElement;
			if(recorderApiPortNode == null)
			{
				throw new InvalidServerConfigurationException("Recorder API port not found.");
			}

			var serverPortNode = xmlDocument.SelectSingleNode("server/serverport/port") as XmlElement;
			if(serverPortNode == null)
			{
				throw new InvalidServerConfigurationException("Server port not found.");
			}

			if(!ushort.TryParse(recorderApiPortNode.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var recorderApiPort))
			{
				throw new InvalidServerConfigurationException("Could not parse recorder API port as number.");
			}
			if (!ushort.TryParse(serverPortNode.InnerText, NumberStyles.Integer, CultureInfo.InvariantCulture, out var serverPort))
			{
				throw new InvalidServerConfigurationException("Could not parse server port as number.");
			}

			// Both properties are assigned only after both parses succeed.
			RecorderCommunicationApiPort = recorderApiPort;
			ServerPort = serverPort;
		}

		/// <summary>
		/// Record the location that should be backed up.
		/// </summary>
		/// <param name="backupFolderPath"></param>
		public void WriteBackupShareFolderPath(string backupFolderPath)
		{
			// The file is read again instead of reusing the constructor's document, so changes
			// made to the file since then are kept.
			var xmlDocument = new XmlDocument();
			using (var reader = _fileService.Open(ConfigFilePath, FileMode.Open, FileAccess.Read))
			{
				xmlDocument.Load(reader);
			}

			// The root element must be <server>; otherwise serverNode is null and the next line
			// throws.
			var serverNode = xmlDocument["server"];
			var backupNode = serverNode["backup"];
			if (backupNode == null)
			{
				// A new backup element also gets an empty sharename, which the constructor reads
				// as the default name.
				serverNode.AppendChild(xmlDocument.CreateNode(XmlNodeType.Element, "backup", null));
				backupNode = serverNode["backup"];
				backupNode.AppendChild(xmlDocument.CreateNode(XmlNodeType.Element, "sharename", null));
			}

			if (backupNode["folderpath"] == null)
			{
				backupNode.AppendChild(xmlDocument.CreateNode(XmlNodeType.Element, "folderpath", null));
			}

			backupNode["folderpath"].InnerText = backupFolderPath;
			// The property changes before the file is written, so it holds the new path even if
			// the save below throws.
			BackupShareFolderPath = backupFolderPath;

			// FileMode.Create truncates the existing file, and then the whole document is written
			// back.
			using (var fileStream = _fileService.Open(ConfigFilePath, FileMode.Create, FileAccess.Write))
			{
				xmlDocument.Save(fileStream);
			}
		}

		public static string ConfigFilePath
		{
			get
			{
				// This installed path is returned when neither development candidate exists or
				// when any step of the lookup throws.
				var configFile = OemResources.Instance.Server.ConfigFilePath;
				try
				{
					// Try to resolve for dev version...
					string fileName = System.IO.Path.GetFileName(configFile);
					string currentPath = System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
					// Example: with output in C:\r\A\B\C\bin, basePath is C:\r\A\ and relativePath
					// is B\C\bin.
					string basePath = System.IO.Path.GetFullPath(System.IO.Path.Combine(currentPath, @"..\..\..")) + @"\";
					string relativePath = currentPath.Remove(0, basePath.Length);
					// Continuing the example, going up four levels gives
					// C:\r\VideoOS.Server.Service\B\C\bin\ followed by the config file name.
					string resultConfigFile = System.IO.Path.Combine(currentPath, @"..\..\..\..\VideoOS.Server.Service", relativePath, fileName);
					resultConfigFile = System.IO.Path.GetFullPath(resultConfigFile);
					if (System.IO.File.Exists(resultConfigFile))
						return resultConfigFile;

					// The second candidate is one level higher again, which in the example gives
					// C:\VideoOS.Server.Service\B\C\bin\ and the file name.
					resultConfigFile = System.IO.Path.Combine(currentPath, @"..\..\..\..\..\VideoOS.Server.Service", relativePath, fileName);
					resultConfigFile = System.IO.Path.GetFullPath(resultConfigFile);
					if (System.IO.File.Exists(resultConfigFile))
						return resultConfigFile;
				}
				catch { }
				return configFile;
			}
		}
	}

	/// <summary>
	/// Thrown by the ServerConfig constructor when a required port is missing or unparsable. The
	/// protected constructor supports serialization.
	/// </summary>
	[Serializable]
	public class InvalidServerConfigurationException : Exception
	{
		public InvalidServerConfigurationException() { }
		public InvalidServerConfigurationException(string message) : base(message) { }
		public InvalidServerConfigurationException(string message, Exception inner) : base(message, inner) { }
		protected InvalidServerConfigurationException(
			System.Runtime.Serialization.SerializationInfo info,
			System.Runtime.Serialization.StreamingContext context) : base(info, context) { }
	}
}
