/*
 * Builds backup archives from the sample databases in sqlserver.json, restores them through
 * DialogRestore, then checks the databases, the restore folder and the service status left behind;
 * RestoreConfigCorporateComponent and RestoreExternalCommunication are also called on their own.
 * MakeBackup runs before EditDatabase changes the live state, so a test can make the backup and
 * the live databases differ. RunDialogRestore shows the dialog modelessly, pumps messages until it
 * finishes, and returns the text it reports.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Security.Principal;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Linq;
using Newtonsoft.Json.Linq;
using Server.UACParts;
using Server.UACParts.Properties;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.Integration;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.KeyManagement;
using VideoOS.Vms.BackupRestore;
using Xunit;

namespace Tests.UACParts
{
    /// <summary>RESTORE's dialog, its corporate component and its file work, on the sample state.</summary>
    [Collection("StandInState")]
    public class RestoreTests
    {
        [Fact]
        public void Restore_PutsTheBackupIntoTheDatabaseAndGrantsTheUser()
        {
            using (var state = new StandInState())
            {
                string backup = MakeBackup(state.Folder, Environment.MachineName);
                // The live users are replaced only after the backup was taken, so the former
                // account must not survive the restore.
                EditDatabase(state.Folder, database => database["Users"] = new JArray(@"SERVER\Former"));

                Assert.Equal(Resources.DialogRestoreTotalMessageOnCompleteSuccess, RunDialogRestore(backup));
                JObject database = (JObject)Read(state.Folder)["Databases"]["Surveillance"];
                // Users and Administrators both end up holding only the current Windows account.
                Assert.Equal(new[] { WindowsIdentity.GetCurrent().Name }, database["Users"].Values<string>());
                Assert.Equal(new[] { WindowsIdentity.GetCurrent().Name }, database["Administrators"].Values<string>());
                Assert.Equal(Resources.AuditConfigurationRestored, (string)database["AuditLog"].Single()["Description"]);
                // The restore folder is deleted, the services log shows the service was stopped
                // during the restore, and it is running again at the end.
                Assert.False(Directory.Exists(RestoreFolder));
                Assert.Contains(OemResources.Instance.Server.ServiceName + " Stopped", File.ReadAllText(Path.Combine(state.Folder, "services.log")));
                Assert.Equal("Running", ServiceTests.StatusOf(state.Folder));
            }
        }

        [Fact]
        public void FailedValidation_ShowsItsMessage()
        {
            using (var state = new StandInState())
            {
                string message = RunDialogRestore(MakeBackup(state.Folder, "OTHERPC"));

                // The message puts this machine's name first and the backup's name second.
                Assert.StartsWith(string.Format(Resources.DialogRestoreErrorMachineNameDifferent, Environment.MachineName, "OTHERPC"), message);
                Assert.EndsWith(Resources.DialogRestoreTotalMessageOnCompleteFailed, message);
            }
        }

        [Fact]
        public void CancellingTheRegisteredServicesChoice_CleansUpAndStartsNoValidation()
        {
            using (var state = new StandInState())
            {
                string backup = MakeBackup(state.Folder, Environment.MachineName);
                // Dropping the second registered service from the live database after the backup
                // makes the live and backed-up lists differ, which is what brings up the
                // registered-services choice this test cancels.
                EditDatabase(state.Folder, database => ((JArray)database["RegisteredServices"]).RemoveAt(1));
                var ended = new List<EventArgs>();
                var cancelChoice = new System.Windows.Forms.Timer { Interval = 100 };
                cancelChoice.Tick += (sender, e) =>
                {
                    // Each tick cancels every open choice dialog; ToList copies the open forms
                    // first, because setting DialogResult closes the form.
                    foreach (var choice in Application.OpenForms.OfType<RegisteredServicesOptionDialog>().ToList())
                        choice.DialogResult = DialogResult.Cancel;
                };

                RunDialogRestore(backup, dialog =>
                {
                    // The restore manager is held in a non-public field, so reflection fetches it
                    // to record which outcome events it raises.
                    var manager = (RestoreConfigManager)typeof(DialogRestore).GetField("_restoreManager", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(dialog);
                    manager.RestoreActionFailed += (sender, e) => ended.Add(e);
                    manager.RestoreActionSucceeded += (sender, e) => ended.Add(e);
                    cancelChoice.Start();
                });
                cancelChoice.Dispose();
                // Sleep blocks without pumping messages, so this second only lets work on other
                // threads finish before the checks.
                Thread.Sleep(1000);

                Assert.False(Directory.Exists(RestoreFolder));
                // Cancelling ends in a single success event and no failure, and the restore folder
                // is still removed.
                Assert.Equal(new[] { nameof(RestoreActionSucceededEventArgs) }, ended.Select(e => e.GetType().Name));
            }
        }

        [Fact]
        public void CorporateValidation_ChecksVersionAndMachineName_AndStopsOnAbort()
        {
            using (new StandInState())
            {
                var component = new RestoreConfigCorporateComponent(new AppMain(), new SqlConnectionManager(new SqlConnectionSecureStorage(SqlConnectionServerType.Local)));
                // Each call builds corporate data from a version and a computer name, reports
                // progress nowhere, and asks to abort when abort is true.
                Func<string, string, bool, RestoreValidationResult> validate = (version, computer, abort) => component.ValidateForRestore(
                    $"<CorporateConfigData><DBVersion>{version}</DBVersion><ComputerName>{computer}</ComputerName></CorporateConfigData>", null, (name, progress) => { }, () => abort);

                Assert.True(validate("1.0.0.3", Environment.MachineName, false).Success);
                RestoreValidationResult otherVersion = validate("2.0", Environment.MachineName, false);
                Assert.Equal(RestoreConfigError.CORPORATE_TARGET_INFORMATION_LOWER_ERROR, otherVersion.ErrorCode);
                // Error parameters list the current value before the backup's, for the version and
                // for the machine name below.
                Assert.Equal(new[] { "1.0.0.3", "2.0" }, otherVersion.ErrorParameters);
                RestoreValidationResult otherMachine = validate("1.0.0.3", "OTHERPC", false);
                Assert.Equal(RestoreConfigError.MACHINE_NAME_DIFFERENT_ERROR, otherMachine.ErrorCode);
                Assert.Equal(new[] { Environment.MachineName, "OTHERPC" }, otherMachine.ErrorParameters);
                Assert.False(validate("1.0.0.3", Environment.MachineName, true).Success);
            }
        }

        [Fact]
        public void ExternalCommunication_CopiesOverALongerFile_UnzipsPastAFolderEntry_AndReadsTheSettings()
        {
            using (var state = new StandInState())
            {
                string backup = MakeBackup(state.Folder, Environment.MachineName);
                using (ZipArchive zip = ZipFile.Open(backup, ZipArchiveMode.Update))
                    zip.CreateEntry("Settings/");
                string folder = Directory.CreateDirectory(Path.Combine(state.Folder, "copy")).FullName;
                string copy = Path.Combine(folder, Path.GetFileName(backup));
                // The copy target already exists and is twice the backup's length, so the byte
                // comparison shows the copy overwrote it with no leftover tail.
                File.WriteAllText(copy, new string('x', (int)new FileInfo(backup).Length * 2));
                var communication = new RestoreExternalCommunication(null);
                var progress = new List<int>();

                communication.CopyFileWithProgress(backup, folder, (name, percent) => progress.Add(percent));
                Assert.Equal(File.ReadAllBytes(backup), File.ReadAllBytes(copy));
                communication.DecompressFileWithProgress(copy, folder, (name, percent) => progress.Add(percent));
                // Copy and decompression report into one progress list; the last report must be
                // 100.
                Assert.Equal(100, progress.Last());
                BackupConfigSettings settings = communication.ReadConfigFromFile(folder);

                Assert.Equal(new[] { "Event Server", "Log Server" }, settings.RegisteredServices.Select(service => service.Name));
                Assert.Equal("http://localhost:22331/", settings.RegisteredServices[0].Addresses.Single().URL);
                Assert.Equal("1.0.0.3", CorporateConfigData.ReadCorporateConfigDataFromXml(settings.GetConfigData("Corporate")).DBVersion);
            }
        }

        /// <summary>
        /// Passed to Init as the restore folder; tests check it no longer exists once a restore has
        /// ended.
        /// </summary>
        private static string RestoreFolder => Path.Combine(OemResources.Instance.Server.CommonApplicationDataFolder, BackupResources.RestoreShareName);

        /// <summary>Runs the restore dialog on the backup until it completes or is cancelled; the results it shows.</summary>
        private static string RunDialogRestore(string backup, Action<DialogRestore> beforeShown = null)
        {
            var config = new ServerConfig(new FileService());
            using (var dialog = new DialogRestore(new AppMain()))
            {
                // Init receives the restore folder and share name, the database connection from
                // the sample server configuration, the backup's folder and file name separately,
                // and a key storage built on that connection.
                dialog.Init(RestoreFolder, BackupResources.RestoreShareName,
                    config.SqlConnectionManager, Path.GetDirectoryName(backup), Path.GetFileName(backup), KeyStorageFactory.CreateKeyStorage("Vendor", config.SqlConnectionManager, null));
                // Runs before Show, so event handlers and timers are in place before the dialog
                // appears.
                beforeShown?.Invoke(dialog);
                dialog.Show();
                // The close button is the only button inside the dialog's panels; Single throws if
                // there are none or several.
                Button close = dialog.Controls.OfType<Panel>().SelectMany(panel => panel.Controls.OfType<Button>()).Single();
                var watch = Stopwatch.StartNew();
                // Show is modeless, so messages are pumped here until the button reads Close, the
                // dialog is cancelled, or 30 seconds pass.
                while (close.Text != "Close" && dialog.DialogResult != DialogResult.Cancel && watch.Elapsed.TotalSeconds < 30)
                {
                    Application.DoEvents();
                    Thread.Sleep(10);
                }
                return dialog.Controls.OfType<TextBox>().Single().Text;
            }
        }

        /// <summary>A backup of the state's databases made on the computer, as stubs/tools/make-backup.sh makes it.</summary>
        private static string MakeBackup(string stateFolder, string computerName)
        {
            JObject databases = (JObject)Read(stateFolder)["Databases"];
            // Only scalar columns of each registered service become attributes; its Addresses
            // array becomes child Address elements with URL and Type.
            var settings = new XElement("BackupSettings",
                new XElement("ConfigData", new XAttribute("Component", "Corporate"), new XElement("CorporateConfigData",
                    new XElement("DBVersion", (string)databases["Surveillance"]["Version"]), new XElement("ComputerName", computerName))),
                databases["Surveillance"]["RegisteredServices"].Select(service => new XElement("RegisteredService",
                    ((JObject)service).Properties().Where(column => column.Value is JValue).Select(column => new XAttribute(column.Name, ((JValue)column.Value).Value)),
                    service["Addresses"].Select(address => new XElement("Address", new XAttribute("URL", address["URL"]), new XAttribute("Type", address["Type"]))))));
            string file = Path.Combine(stateFolder, "backup.vrbu");
            // Create mode needs the file not to exist, so each state can take only one backup
            // under this name.
            using (ZipArchive zip = ZipFile.Open(file, ZipArchiveMode.Create))
            {
                foreach (JProperty database in databases.Properties())
                    Write(zip, database.Name + ".bak", database.Value.ToString());
                Write(zip, BackupResources.BackupSettingsFileName, settings.ToString());
            }
            return file;
        }

        private static void Write(ZipArchive zip, string name, string text)
        {
            // Disposing the writer closes the entry, which Create mode requires before the next
            // entry is made.
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open()))
                writer.Write(text);
        }

        private static JObject Read(string stateFolder) => JObject.Parse(File.ReadAllText(Path.Combine(stateFolder, "sqlserver.json")));

        private static void EditDatabase(string stateFolder, Action<JObject> edit)
        {
            JObject server = Read(stateFolder);
            edit((JObject)server["Databases"]["Surveillance"]);
            File.WriteAllText(Path.Combine(stateFolder, "sqlserver.json"), server.ToString());
        }
    }
}
