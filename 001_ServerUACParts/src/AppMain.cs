/*
 * Runs administrative actions that are chosen by a single command-line word: starting or stopping
 * the service, launching the Server Configurator, changing the license, restoring a configuration
 * backup or the backup share folder, entering or changing the system recovery password, and
 * configuring management server failover. Main exits when another instance is already running.
 * Otherwise it upper-cases the arguments and dispatches on the first one, then flushes and closes
 * the loggers. Most actions read the server configuration, initialize help for the configured
 * server, show a modal dialog and report failures in message boxes instead of letting exceptions
 * escape. A lazily created static logger is shared by the static helpers and by the restore path,
 * and internal helpers start or stop the IIS site and check whether the database answers.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.DirectoryServices;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using System.Security.Principal;
using System.ServiceProcess;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Web.Administration;
using Microsoft.Win32;
using VideoOS.Common.Controls;
using VideoOS.Common.EnvironmentServices;
using VideoOS.Common.Integration;
using VideoOS.Common.Integration.Security;
using VideoOS.Diagnostics.Logging;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;
using VideoOS.Server.Failover.Configurator;
using VideoOS.Server.Failover.Events;
using VideoOS.Utilities;
using VideoOS.Utilities.Database;
using VideoOS.Utilities.KeyManagement;
using VideoOS.Vms.BackupRestore;
using VideoOS.Vms.BackupRestore.BackupRestoreServiceClient;

namespace Server.UACParts
{
    /// <summary>
    /// Management Server Service client part used to handle requests that 
    /// require admin permission.
    /// </summary>
    /// <remarks>
    /// To uninstall/clean-up, CTRL-R or 
    /// <para>Stop
    /// Run, Server.UACParts /STOP
    /// </para><para>Remove service
    /// sc delete "Management Server UAC Parts"</para>
    /// </remarks>
    public class AppMain : ServerLogic
    {
        /// <summary>
        /// The relative path from the Management Server Service
        /// to the Server Configurator 
        /// </summary>
        private const string ServerConfiguratorRelativePath = @"\..\Server Configurator";

        /// <summary>
        /// The name of the folder containing the EKC settings files
        /// </summary>
        private const string FolderName = "KeyManagement";


        /// <summary>
        /// Backing field for the Logger property. It stays null until Logger is first read, which
        /// is why Main flushes it with a null-conditional call.
        /// </summary>
        private static ILogExt _logger;

        /// <summary>
        /// Windows Forms dialogs and common dialogs need a single-threaded apartment, so the entry
        /// thread is marked STA.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            // The process count includes this process, so startup continues only when this is the
            // sole running instance.
            if (!CanStartUACParts())
                return;

            // Both rendering settings must be applied before any form is created, so they come
            // before the command dispatch that opens dialogs.
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Support command line actions. Used by ManagementService.  
            if (args.Length > 0)
                RunMethodByArgument(args.Select(x => x.ToUpperInvariant()).ToList());

            // flush the logger
            _logger?.Flush();

            // Ensure any other non-foreground threads shut down.
            LogManager.CloseAllLoggers();
        }

        /// <summary>
        /// Only the first upper-cased argument selects the action; the failover action alone also
        /// receives the rest of the list. An unknown first word matches no case, so nothing happens
        /// and Main goes on to shut down the loggers.
        /// </summary>
        private static void RunMethodByArgument(IList<string> argsUppercaseList)
        {
            // A fresh instance is needed because StartService, StopService and Restore are
            // instance members inherited from or defined on this class, while the other actions
            // are static.
            AppMain thisAppMain = new AppMain();
            switch (argsUppercaseList[0])
            {
                case "START":
                    // The false argument is passed to the inherited start and stop logic; its
                    // meaning is defined in ServerLogic.
                    thisAppMain.StartService(false);
                    break;
                case "STOP":
                    thisAppMain.StopService(false);
                    break;
                case "CHANGEENCRYPTIONCONFIGURATION":
                    StartServerConfigurator();
                    break;
                case "CHANGELICENSE":
                    // The license dialog is disposed as soon as it closes, whatever result the
                    // user picks.
                    using (ChangeLicense d = new ChangeLicense())
                    {
                        d.ShowDialog();
                    }
                    break;
                case "RESTORE":
                    // Reading the Logger property here creates the shared logger before Restore
                    // runs, and Restore later writes through the _logger field directly.
                    thisAppMain.Restore(Logger);
                    break;
                case "RESTOREBACKUPFOLDER":
                    RestoreBackupSharedFolder();
                    break;
                case "SETSYSTEMRECOVERYPASSWORD":
                    EnterSystemRecoveryPassword(Logger);
                    break;
                case "CHANGESYSTEMRECOVERYPASSWORD":
                    ChangeSystemRecoveryPassword(Logger);
                    break;
                case "CONFIGUREMANAGEMENTSERVERFAILOVER":
                    // The whole list is passed, including the command word, and RunServerFailover
                    // strips that word before running silently.
                    RunServerFailover(argsUppercaseList);
                    break;
            }
        }

        private static void StartServerConfigurator()
        {
            // The configurator process is only started, never waited on, so this action returns
            // while the configurator keeps running. Disposing the Process object releases the
            // handle but does not end the process.
            using (Process process = CreateServerConfiguratorProcess())
            {
                // A null process means the executable was missing and the user has already been
                // shown an error.
                if (process == null)
                    return;
                process.Start();
            }
        }

        /// <summary>
        /// Constructs a <see cref="Process"/> object using the absolute path of the Server Configurator application.
        /// </summary>
        /// <returns>Process object referencing the Server Configurator<br></br>
        /// -or-<br></br>
        /// null if no Server Configurator is available</returns>
        /// <exception cref="System.ComponentModel.Win32Exception">No application is associated with the specified file for a given verb.</exception>
        /// <exception cref="InvalidOperationException"> An error occurred when opening the associated file.</exception>
        /// <exception cref="PlatformNotSupportedException">This property is not supported on the current platform.</exception>
        /// <exception cref="InvalidOperationException">No file name was specified in the process's <see cref="ProcessStartInfo" />.</exception>
        public static Process CreateServerConfiguratorProcess(params string[] args)
        {
            // Because this PS instance is a service in a service.     
            string path = System.IO.Path.Combine(System.IO.Path.GetFullPath(System.IO.Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location) + ServerConfiguratorRelativePath), "ServerConfigurator.exe");
            // When ServerConfigurator.exe is absent the user gets an error box and null is
            // returned, so callers must handle null as well as exceptions.
            if (!File.Exists(path))
            {
                MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, TextResources.ServerConfiguratorApplicationNotFound, OemResources.Instance.Manager.ApplicationNameShort), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return null;
            }
            // The object is created inside a try so that a failure while filling in StartInfo
            // disposes it before rethrowing, and no half-built Process leaks to the caller.
            Process process = null;
            try
            {
                process = new Process();
                process.StartInfo.FileName = path;
                // Each argument is joined with a leading space, so {"A", "B"} becomes " A B" and
                // an empty args array gives "". Arguments that contain spaces are not quoted.
                process.StartInfo.Arguments = args.Aggregate("", (current, next) => current + " " + next);
            }
            catch (Exception)
            {
                process?.Dispose();
                throw;
            }
            return process;
        }

        /// <summary>
        /// Creates the logger on first use from the server OEM resources and caches it in _logger
        /// for every later read.
        /// </summary>
        private static ILogExt Logger => _logger ?? (_logger = new LoggerProvider(OemResources.Instance.Server).Logger);

        #region Start checks
        private static bool CanStartUACParts()
        {
            // The process-name search returns this process too, so a length of 1 means no other
            // instance exists and 2 or more blocks startup.
            return Process.GetProcessesByName("Server.UACParts").Length <= 1;
        }

        public static Process CurrentProcess
        {
            get
            {
                // Returns null whenever zero or several processes with this name run, so callers
                // get a process only when it is unambiguous.
                Process[] running = Process.GetProcessesByName("Server.UACParts");
                if (running.Length != 1)
                    return null;
                return running[0];
            }
        }

        /// <summary>
        /// Determines if the management server service is installed.
        /// </summary>
        /// <returns>if the management server service is installed, <see langword="true"/> otherwise <see langword="false"/>.</returns>
        public static bool ManagementServerServiceInstalled()
        {
            // Every controller returned here holds a handle, so the finally block closes all of
            // them, including when the loop returns early on a match.
            ServiceController[] services = ServiceController.GetServices();
            try
            {
                foreach (var service in services)
                {
                    // The match is an exact, case-sensitive comparison against the OEM service
                    // name.
                    if (service.ServiceName == OemResources.Instance.Server.ServiceName)
                        return true;
                }
            }
            finally
            {
                foreach (ServiceController service in services)
                    service.Close();
            }
            return false;
        }

        #endregion Start checks

        /// <summary>
        /// Presents a dialog allowing the user to enter the system configuration password and store it in the key storage.
        /// </summary>
        /// <param name="logger">The current log.</param>
        /// <seealso cref="IKeyStorage"/>
        /// <seealso cref="KeyStorageFactory.CreateKeyStorage"/>
        /// <seealso cref="SystemConfigurationPasswordForm"/>
        /// <seealso cref="SystemConfigurationPasswordViewModel"/>
        /// <seealso cref="SystemConfigurationPasswordValidator"/>
        public static void EnterSystemRecoveryPassword(ILog logger)
        {
            // Reads the server configuration only to point help at the configured management
            // server address and port before the dialog opens.
            var sc = new ServerConfig(new FileService());
            var keyStorage = CreateKeyStorage(logger);
            CorporateHelp.Instance.Initialize(sc.VmoServerName, sc.VmoServerPort);
            // True selects enter mode, in which the dialog and its view model set a new password
            // instead of changing an existing one.
            EnterOrChangeSystemConfigurationPassword(keyStorage, true);
        }

        /// <summary>
        /// Presents a dialog allowing the user to enter the new system configuration password and store it in the key storage.
        /// </summary>
        /// <param name="logger">The current log.</param>
        /// <seealso cref="IKeyStorage"/>
        /// <seealso cref="KeyStorageFactory.CreateKeyStorage"/>
        /// <seealso cref="SystemConfigurationPasswordForm"/>
        /// <seealso cref="SystemConfigurationPasswordViewModel"/>
        /// <seealso cref="SystemConfigurationPasswordValidator"/>
        public static void ChangeSystemRecoveryPassword(ILog logger)
        {
            var sc = new ServerConfig(new FileService());
            var keyStorage = CreateKeyStorage(logger);
            CorporateHelp.Instance.Initialize(sc.VmoServerName, sc.VmoServerPort);
            // False selects change mode; apart from this flag the flow is the same as
            // EnterSystemRecoveryPassword.
            EnterOrChangeSystemConfigurationPassword(keyStorage, false);
        }

        /// <summary>
        /// Setups the Server Failover either by the wizard or silently.
        /// </summary>
        /// <param name="argsUppercaseList">User provided parameters.</param>
        public static void RunServerFailover(IList<string> argsUppercaseList)
        {
            // An empty list does nothing. From the command dispatcher the list always holds at
            // least the command word.
            if (argsUppercaseList.Count() == 0)
                return;

            // A lone command word opens the wizard. Any extra words run silently with the command
            // word dropped, so "CONFIGUREMANAGEMENTSERVERFAILOVER X Y" passes ["X", "Y"] in upper
            // case.
            if (argsUppercaseList.Count() == 1)
                RunServerFailoverWizard();
            else
                RunServerFailoverSilently(argsUppercaseList.Skip(1).ToList());
        }

        /// <summary>
        /// Run the Server Failover wizard.
        /// </summary>
        public static void RunServerFailoverWizard()
        {
            // Run the Server failover wizard that handles failover configuration and database migration.
            var serverAccess = new ManagementServerFailover.FailoverConfiguratorAccess();
            // The wizard receives a DPAPI protection provider together with the failover access
            // object.
            var protectionProvider = new DPAPIProtectionProvider();
            using (var wizard = new FailoverWizardForm(serverAccess, protectionProvider))
            {
                // The wizard is modal, so this call returns only after the user closes it.
                wizard.ShowDialog();
            }
        }

        /// <summary> 
        /// Run the Server Failover silently with provided parameters. 
        /// </summary> 
        public static void RunServerFailoverSilently(IList<string> failoverParameters)
        {
            // Silent mode needs exactly one running instance of this program; if CurrentProcess
            // returns null, nothing is configured and no message is shown.
            Process currentProcess = CurrentProcess;
            if (currentProcess == null)
                return;
            currentProcess.StartInfo.UseShellExecute = false;
            currentProcess.StartInfo.RedirectStandardOutput = true;
            var serverAccess = new ManagementServerFailover.FailoverConfiguratorAccess();
            // Parameter parsing and execution of the failover command take place inside
            // FailoverConfiguratorSilent; this method only builds it and runs it.
            var failoverConfiguratorSilent = new FailoverConfiguratorSilent(failoverParameters, serverAccess);
            failoverConfiguratorSilent.RunCommand();
        }

        /// <summary>
        /// Returns the view model's success flag read after the modal dialog closes, so a cancelled
        /// dialog reports whatever IsSuccess holds at that point.
        /// </summary>
        internal static bool EnterOrChangeSystemConfigurationPassword(IKeyStorage keyStorage, bool enterPasswordMode)
        {
            // The login name comes from the identity of the IIS application pool that hosts the
            // management server. GetServiceAccountName returns an empty string when no site name
            // is registered.
            var loginName = GetServiceAccountName();
            if (string.IsNullOrWhiteSpace(loginName))
                loginName = new SecurityIdentifier(WellKnownSidType.NetworkServiceSid, null).Translate(typeof(NTAccount)).ToString();
            using (var form = new SystemConfigurationPasswordForm())
            {
                using (var viewModel = new SystemConfigurationPasswordViewModel(enterPasswordMode, keyStorage, loginName, Logger))
                {
                    // The view model is assigned before the title is set and before the form is
                    // shown, so the form is bound to it when it opens. Both objects are disposed
                    // after the dialog returns.
                    form.ViewModel = viewModel;
                    form.Text = enterPasswordMode ? Properties.Resources.DialogSystemConfigurationPasswordEnterPasswordTitle : Properties.Resources.DialogSystemConfigurationPasswordChangePasswordTitle;
                    form.ShowDialog();
                    return viewModel.IsSuccess;
                }
            }
        }

        /// <summary>
        /// Restores the configuration to a supplied backup.
        /// </summary>
        public void Restore(ILog logger)
        {
            // Both values start empty and are filled only if the warning dialog is confirmed; an
            // early return leaves them unused.
            string sourceFolder = string.Empty;
            string backupFileName = string.Empty;

            IKeyStorage keyStorage;

            var sc = new ServerConfig(new FileService());
            // The key storage is created before any dialog is shown and is handed later to the
            // restore dialog.
            keyStorage = CreateKeyStorage(logger);

            CorporateHelp.Instance.Initialize(sc.VmoServerName, sc.VmoServerPort);

            using (DialogRestoreWarning warningDialog = new DialogRestoreWarning())
            {
                // Any result other than OK cancels the restore before the server is contacted.
                if (warningDialog.ShowDialog() != DialogResult.OK)
                    return;
                sourceFolder = warningDialog.SourceFolder;
                backupFileName = warningDialog.BackupFileName;
            }

            try
            {
                // This block only checks permissions: it connects to the configured management
                // server and reads the logged-on identity with transitive group membership.
                using (ServerConnection connection = new ServerConnection(sc.VmoServerName))
                {
                    connection.ServerPort = sc.VmoServerPort;
                    using (VmoClient client = new VmoClient(connection))
                    {
                        client.ServerConnection.Connect();
                        var logOnName = client.ServerConnection.LogOnName;
                        var loggedOnUser = client.ManagementServer.SecuritySection.ReadIdentity(SearchFactor.Basic, logOnName, QueryMembership.Transitive);
                        // A missing identity, a missing role list, or no membership in the
                        // administrator role all stop the restore with the same admin-required
                        // message.
                        if (loggedOnUser == null || loggedOnUser.MemberOfRoles == null || !loggedOnUser.MemberOfRoles.Any(f => f == SecurityManager.AdministratorRoleId))
                        {
                            MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, TextResources.MustBeAdminError, OemResources.Instance.Manager.ApplicationNameShort), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                            return;
                        }
                    }
                }
            }
            catch (VmoInsufficientPermissionsException)
            {
                // A permission failure while connecting or reading the identity is shown with the
                // same admin-required text as a failed role check.
                MessageBox.Show(string.Format(System.Globalization.CultureInfo.CurrentCulture, TextResources.MustBeAdminError, OemResources.Instance.Manager.ApplicationNameShort), "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            catch (VmoException e)
            {
                // Any other VMO failure shows its own message and aborts before the restore dialog
                // opens.
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            try
            {
                using (DialogRestore restoreDialog = new DialogRestore(this))
                {
                    // The restore share path is the restore share name placed under the OEM common
                    // application-data folder. The SQL connection, the chosen backup location and
                    // the key storage are passed on for the restore dialog to use.
                    restoreDialog.Init(Path.Combine(
                        OemResources.Instance.Server.CommonApplicationDataFolder, BackupResources.RestoreShareName),
                        BackupResources.RestoreShareName,
                        sc.SqlConnectionManager,
                        sourceFolder,
                        backupFileName,
                        keyStorage);
                    // Success is logged only when the restore dialog returns OK; a cancel returns
                    // quietly.
                    if (restoreDialog.ShowDialog() != DialogResult.OK)
                        return;
                    _logger.LogInfo("Successfully restored configuration.");
                }
            }
            catch (KeyStorageException e)
            {
                // Key-storage failures during the restore dialog are shown to the user and not
                // rethrown.
                MessageBox.Show(e.Message, "", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// Restores the backup shared folder.
        /// </summary>
        public static void RestoreBackupSharedFolder()
        {
            // The outer catch covers failures outside the inner handlers, including reading the
            // configuration and showing the folder dialog, and reports them as an undefined error.
            try
            {
                var sc = new ServerConfig(new FileService());
                CorporateHelp.Instance.Initialize(sc.VmoServerName, sc.VmoServerPort);

                using (DialogSelectBackupFolder dialog = new DialogSelectBackupFolder())
                {
                    // The dialog starts on the currently configured folder so that the user can
                    // compare it with the new choice.
                    dialog.BackupFolderPath = sc.BackupShareFolderPath;

                    if (dialog.ShowDialog() != DialogResult.OK)
                        return;
                    try
                    {
                        // must ask (in addition to DeleteShare), because even if sourcePath != currentPath, we 
                        // should still clean up the current one - because it was unused
                        if (string.Equals(sc.BackupShareFolderPath, dialog.BackupFolderPath, StringComparison.OrdinalIgnoreCase))
                        {
                            // Choosing the same folder again removes and recreates the share on
                            // that folder, so the user must confirm with Yes; any other answer
                            // stops before anything changes.
                            if (Utils.ShowMessageYesNoButtons(Properties.Resources.RestoreSharedFolderErrorInitialCleanupCaption,
                                Properties.Resources.RestoreSharedFolderDeleteFiles, null) != DialogResult.Yes)
                            {
                                return;
                            }
                        }

                        // delete share 
                        DirectoryUtilities.RemoveShare(sc.BackupShareFolderName);

                        // share folder path with the new path
                        string path = Path.Combine(dialog.BackupFolderPath, sc.BackupShareFolderName);

                        CorporateSqlData data = new CorporateSqlData(sc.SqlConnectionManager);

                        // Creates the network share and sets up SQL server account
                        DirectoryUtilities.CreateSharedFolderSqlServerAccount(path, sc.BackupShareFolderName, data);

                        // The new folder is written to the configuration only after the share and
                        // SQL account setup succeed, so a failure there leaves the old setting in
                        // place.
                        sc.WriteBackupShareFolderPath(dialog.BackupFolderPath);

                        // verify its working
                        if (string.Compare(data.SqlServiceAccount().MachineName, Environment.MachineName, StringComparison.OrdinalIgnoreCase) != 0)
                        {
                            // we have a remote sql server
                            string remoteShareForRestoreFile =
                                Path.Combine(@"\\" + Environment.MachineName, sc.BackupShareFolderName);
                            // SQL server writes test.txt through the UNC path \\<this
                            // machine>\<share>\test.txt, and the same file is then looked for
                            // through the local folder path.
                            remoteShareForRestoreFile += @"\test.txt";
                            data.WriteToFile(remoteShareForRestoreFile, "test");
                            string file = path + @"\test.txt";
                            // If the file written through the share is not visible locally, the
                            // share is treated as unavailable and the matching catch below reports
                            // it.
                            if (!File.Exists(file))
                            {
                                throw new ShareNotAvailableException(Properties.Resources.RestoreSharedFolderErrorVerifyError);
                            }
                            // The test file is removed after a successful check so that it does
                            // not stay in the backup folder.
                            File.Delete(file);
                        }
                    }
                    // remember to update the list of exceptions in Configuration.RestoreBackupSharedFolder also when changing anything here
                    catch (PathTooLongException ex)
                    {
                        // Path, access and I/O failures, along with share deletion errors, use the
                        // cleanup caption and pass the folder dialog to the message call.
                        Utils.ShowMessageAsError(Properties.Resources.RestoreSharedFolderErrorInitialCleanupCaption,
                            Properties.Resources.RestoreSharedFolderErrorPathTooLongException, ex, dialog);
                        return;
                    }
                    catch (UnauthorizedAccessException ex)
                    {
                        Utils.ShowMessageAsError(Properties.Resources.RestoreSharedFolderErrorInitialCleanupCaption,
                            Properties.Resources.RestoreSharedFolderErrorUnauthorizedAccessException, ex, dialog);
                        return;
                    }
                    catch (IOException ex)
                    {
                        Utils.ShowMessageAsError(Properties.Resources.RestoreSharedFolderErrorInitialCleanupCaption,
                            Properties.Resources.RestoreSharedFolderErrorIOException, ex, dialog);
                        return;
                    }
                    catch (DeleteShareException ex)
                    {

                        Utils.ShowMessageAsError(Properties.Resources.RestoreSharedFolderErrorInitialCleanupCaption,
                            ex.Message, ex, dialog);
                        return;
                    }
                    catch (SqlServerUseLocalUserAccountException ex)
                    {
                        // This handler and the ones after it use the general restore caption and
                        // do not pass the dialog.
                        Utils.ShowMessageAsError(Properties.Resources.RestoreSharedFolderErrorCaption,
                            Properties.Resources.RestoreSharedFolderErrorLocalSystem, ex);
                        return;
                    }
                    catch (CreateShareException ex)
                    {
                        Utils.ShowMessageAsError(Properties.Resources.RestoreSharedFolderErrorCaption,
                            ex.Message, ex);
                        return;
                    }
                    catch (ShareNotAvailableException ex)
                    {
                        Utils.ShowMessageAsError(Properties.Resources.RestoreSharedFolderErrorCaption,
                            Properties.Resources.RestoreSharedFolderErrorVerifyError, ex);
                        return;
                    }
                    catch (ScriptingNotAvailableOnSqlServerException ex)
                    {
                        // Missing scripting support and missing connect permission are reported as
                        // warnings instead of errors.
                        Utils.ShowMessageAsWarning(Properties.Resources.RestoreSharedFolderErrorCaption,
                            Properties.Resources.RestoreSharedFolderErrorScriptingNotAvailable, ex);
                        return;
                    }
                    catch (SqlPermissionOnConnectException ex)
                    {
                        Utils.ShowMessageAsWarning(Properties.Resources.RestoreSharedFolderErrorCaption,
                            Properties.Resources.RestoreSharedFolderErrorPermissionDatabaseException, ex);
                        return;
                    }
                    catch (DatabaseException ex)
                    {
                        string message = Properties.Resources.RestoreSharedFolderErrorCaption;
                        string text;
                        // Error code 22001 gets the SQL permission text; every other database
                        // error code gets the unknown-error text.
                        if (ex.ErrorCode == 22001)
                        {
                            text = Properties.Resources.RestoreSharedFolderErrorSqlPermissionException;
                        }
                        else
                        {
                            text = Properties.Resources.RestoreSharedFolderErrorSqlUnknownException;
                        }
                        Utils.ShowMessageAsWarning(message, text, ex);
                        return;
                    }
                }
            }
            catch (Exception ex)
            {
                // This catch handles any exception that none of the inner handlers matched, so no
                // exception leaves this method.
                Utils.ShowMessageAsError(Properties.Resources.RestoreSharedFolderErrorCaption,
                    Properties.Resources.RestoreSharedFolderErrorUndefined, ex);
            }
        }

        #region Message to user

        /// <summary>
        /// Inherited server logic calls this to report status, and it is routed to the same message
        /// boxes the static helpers use.
        /// </summary>
        protected override void PresentInfo(bool isWarningOrError, string text, Exception ex)
        {
            ShowMessage(isWarningOrError, text, ex);
        }

        private static void ShowMessage(bool isWarningOrError, string text, Exception ex)
        {
            // Every status message, informational or not, uses the tray icon service status
            // caption as its header.
            string header = TextResources.TrayIconServiceStatusCaption;
            if (isWarningOrError)
            {
                // Warnings and errors show the exception details together with the text;
                // information messages drop the exception.
                Utils.ShowMessageAsWarning(header, text, ex);
            }
            else
            {
                Utils.ShowMessageAsInformation(header, text);
            }
        }

        private static void PresentWarningIfNotSuppressed(bool suppressWarnings, string message, Exception ex)
        {
            // Lets a caller run the website start or stop steps without any user interaction.
            if (suppressWarnings)
                return;
            ShowMessage(true, message, ex);
        }
        #endregion Message to user

        /// <summary>
        /// Supplies the inherited logic with the server's OEM resources.
        /// </summary>
        protected override IServerResources OemServerResources
        {
            get
            {
                return OemResources.Instance.Server;
            }
        }

        internal static void StartWebsites(bool suppressWarnings)
        {
            try
            {
                // The IIS site name comes from the installation registry key; a missing value or
                // one that is not a string gives null and leads to the warning branch.
                var iisSiteName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Installation\Server", "WebSiteName", null) as string;
                if (!string.IsNullOrEmpty(iisSiteName))
                {
                    using (var serverManager = new ServerManager())
                    {
                        // The site is started first, and then every application pool on the
                        // machine is recycled, not just the one that serves this site.
                        serverManager.Sites[iisSiteName].Start();
                        // Recycle app pool
                        foreach (var appPool in serverManager.ApplicationPools)
                        {
                            appPool.Recycle();
                        }
                    }
                }
                else
                    PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStartError, null);
            }
            catch (System.Security.SecurityException ex)
            {
                // Each listed exception type produces the same start warning, which is suppressed
                // when suppressWarnings is true. Exception types not listed here propagate to the
                // caller.
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStartError, ex);
            }
            catch (System.IO.IOException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStartError, ex);
            }
            catch (System.ArgumentException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStartError, ex);
            }
            catch (System.FormatException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStartError, ex);
            }
            catch (System.OverflowException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStartError, ex);
            }
            catch (DirectoryServicesCOMException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStartError, ex);
            }
            catch (TargetInvocationException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStartError, ex);
            }
        }

        internal static void StopWebsites(bool suppressWarnings)
        {
            try
            {
                var iisSiteName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Installation\Server", "WebSiteName", null) as string;
                if (!string.IsNullOrEmpty(iisSiteName))
                {
                    using (var serverManager = new ServerManager())
                    {
                        // Stop is asked for, then the state is polled once per second for up to 20
                        // tries, so the method waits at most about 20 seconds.
                        serverManager.Sites[iisSiteName].Stop();
                        for (int i = 0; i < 20; i++)
                        {
                            if (serverManager.Sites[iisSiteName].State == ObjectState.Stopped)
                            {
                                break;
                            }
                            Thread.Sleep(1000);
                        }
                        // The application pools are recycled after the wait whether or not the
                        // site reached the stopped state.
                        foreach (var appPool in serverManager.ApplicationPools)
                        {
                            appPool.Recycle();
                        }
                    }
                }
                else
                    PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStopError, null);
            }
            catch (System.Security.SecurityException ex)
            {
                // Each listed exception type produces the same stop warning, which is suppressed
                // when suppressWarnings is true. Other exception types propagate.
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStopError, ex);
            }
            catch (System.IO.IOException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStopError, ex);
            }
            catch (System.ArgumentException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStopError, ex);
            }
            catch (System.FormatException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStopError, ex);
            }
            catch (System.OverflowException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStopError, ex);
            }
            catch (DirectoryServicesCOMException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStopError, ex);
            }
            catch (TargetInvocationException ex)
            {
                PresentWarningIfNotSuppressed(suppressWarnings, Properties.Resources.DialogRestoreIISStopError, ex);
            }
        }

        /// <summary>
        /// Creates a limited access key storage.
        /// </summary>    
        /// <param name="logger">The current log.</param>
        /// <seealso cref="IKeyStorage"/>
        /// <seealso cref="SystemConfigurationPasswordForm"/>
        /// <seealso cref="SystemConfigurationPasswordViewModel"/>
        /// <seealso cref="SystemConfigurationPasswordValidator"/>
        private static IKeyStorage CreateKeyStorage(ILog logger)
        {
            // The key storage always uses the local SQL connection settings held in secure
            // storage, not the server configuration file.
            var connection = new SqlConnectionManager(new SqlConnectionSecureStorage(SqlConnectionServerType.Local));
            // The key storage is scoped by the Smart Client company name from the OEM resources.
            return KeyStorageFactory.CreateKeyStorage(OemResources.Instance.SmartClient.Company, connection, logger);
        }

        private static string GetServiceAccountName()
        {
            // Stays empty when no site name is registered, which tells the caller to fall back to
            // the Network Service account.
            string loginName = string.Empty;
            var iisSiteName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Installation\Server", "WebSiteName", null) as string;
            if (!string.IsNullOrEmpty(iisSiteName))
            {
                using (var serverManager = new ServerManager())
                {
                    // Looks up the pool behind the site's /ManagementServer application and reads
                    // the user name configured for its process model.
                    var applicationPoolName = serverManager.Sites[iisSiteName].Applications["/ManagementServer"].ApplicationPoolName;
                    loginName = serverManager.ApplicationPools[applicationPoolName].ProcessModel.UserName;
                }
            }
            return loginName;
        }

        internal static bool DatabaseOnline(ISqlConnectionManager sqlConnectionManager)
        {
            // A null manager is rejected with an exception before the try block, so it is the only
            // failure that is not turned into false.
            if (sqlConnectionManager == null)
                throw new ArgumentNullException("sqlConnectionManager");
            try
            {
                using (DatabaseConnection databaseConnection = sqlConnectionManager.GetSqlConnection())
                {
                    ConnectionState state = databaseConnection.Connection.State;
                    // A closed or broken connection counts as offline, and any other state counts
                    // as online.
                    if (state == ConnectionState.Closed || state == ConnectionState.Broken)
                        return false;
                }
                return true;
            }
            catch
            {
                // Any exception while getting or checking the connection is reported as offline
                // instead of being rethrown.
                return false;
            }
        }
    }
}
