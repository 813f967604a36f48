/*
 * Checks ServerConfig against the configuration file copied into each StandInState: the tests
 * first rewrite the raw file text with Edit, then build a new ServerConfig, which reads the file
 * when it is constructed.
 */
using System.IO;
using System.Xml;
using Server.UACParts;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Vms.BackupRestore;
using Xunit;

namespace Tests.UACParts
{
    [Collection("StandInState")]
    public class ServerConfigTests
    {
        [Fact]
        public void ReadsTheSampleConfiguration()
        {
            using (new StandInState())
            {
                var config = new ServerConfig(new FileService());

                Assert.Equal("localhost", config.VmoServerName);
                Assert.Equal(8080, config.VmoServerPort);
                Assert.Equal("Backup", config.BackupShareFolderName);
                Assert.Equal("/tmp/Backups", config.BackupShareFolderPath);
                Assert.Equal(8081, config.RecorderCommunicationApiPort);
                Assert.Equal(8082, config.ServerPort);
            }
        }

        /// <summary>
        /// The cases leave the file as it is, rename every tag ending in backup&gt; to other&gt;,
        /// and remove the folderpath element; each must still read the default share name.
        /// </summary>
        [Theory]
        [InlineData("backup>", "backup>")]
        [InlineData("backup>", "other>")]
        [InlineData("<folderpath>/tmp/Backups</folderpath>", "")]
        public void WriteBackupShareFolderPath_IsReadBackByANewServerConfig(string element, string replacement)
        {
            using (new StandInState())
            {
                Edit(ServerConfig.ConfigFilePath, element, replacement);
                var config = new ServerConfig(new FileService());
                Assert.Equal(BackupResources.DefaultBackupFolderName, config.BackupShareFolderName);

                config.WriteBackupShareFolderPath("/srv/NewBackups");

                var readBack = new ServerConfig(new FileService());
                Assert.Equal("/srv/NewBackups", readBack.BackupShareFolderPath);
                Assert.Equal(BackupResources.DefaultBackupFolderName, readBack.BackupShareFolderName);
                var document = new XmlDocument();
                document.Load(ServerConfig.ConfigFilePath);
                // This holds in the renamed case too, so the write must produce a
                // server/backup/sharename node itself.
                Assert.NotNull(document.SelectSingleNode("server/backup/sharename"));
            }
        }

        /// <summary>
        /// The port tags differ only in case, Port for the recorder API and port for the server,
        /// and Replace is case-sensitive, so each case hits one of them; 70000 is a number but
        /// above 65535 and still gets the parse message.
        /// </summary>
        [Theory]
        [InlineData("<Port>8081</Port>", "", "Recorder API port not found.")]
        [InlineData("<port>8082</port>", "", "Server port not found.")]
        [InlineData("<Port>8081</Port>", "<Port>70000</Port>", "Could not parse recorder API port as number.")]
        [InlineData("<port>8082</port>", "<port>x</port>", "Could not parse server port as number.")]
        public void RequiredPorts_MissingOrNotAPort_Throw(string element, string replacement, string message)
        {
            using (new StandInState())
            {
                Edit(ServerConfig.ConfigFilePath, element, replacement);

                Assert.Equal(message, Assert.Throws<InvalidServerConfigurationException>(() => new ServerConfig(new FileService())).Message);
            }
        }

        private static void Edit(string file, string text, string replacement)
        {
            // Replaces every occurrence; text that is not found leaves the file unchanged.
            File.WriteAllText(file, File.ReadAllText(file).Replace(text, replacement));
        }
    }
}
