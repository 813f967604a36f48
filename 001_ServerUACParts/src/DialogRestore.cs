/*
 * Runs a restore of a management server configuration from a backup file inside a progress dialog.
 * Init builds a RestoreConfigManager with corporate, identity server and event server components
 * and subscribes to its events. Showing the form starts the preparation step. Each success event
 * goes to RestoreActionFlowControl, where the status it carries decides the next asynchronous
 * call. Progress events are mapped onto one overall percentage, and failures become localized
 * messages that end the dialog. Abort waits for active actions while pumping messages, cleans up
 * and unsubscribes. The registered-service list, service users and change flag are filled in early
 * stages and read after restoration.
 */
using System;
using System.Collections.Generic;
using System.Collections;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Windows.Forms;
using VideoOS.Vms.BackupRestore;
using VideoOS.Common.Controls;
using VideoOS.Utilities.Database;
using System.Threading;
using System.Net;
using System.Net.Http;
using System.IO;
using System.Security.Principal;
using System.ServiceProcess;
using VideoOS.Utilities.KeyManagement;
using VideoOS.Common.Integration;
using VideoOS.Common.EnvironmentServices;
using VideoOS.IdentityServer.Common.Exceptions;
using VideoOS.Server.Admin;
using Server.UACParts.Properties;
using VideoOS.Management.Common;
using VideoOS.Management.VmoClient;

namespace Server.UACParts
{
	/// <summary>
	/// The Dialog showed when Restore is performed from file.
	/// </summary>
	public class DialogRestore : ProgressDialog
	{
		/// <summary>
		/// Combined with _backupFileName into the full backup path when the dialog is shown.
		/// </summary>
		private string _sourceFolder;
		private string _backupFileName;
		/// <summary>
		/// Created in Init and drives every restore step; all progress, failure and success
		/// callbacks come from its events.
		/// </summary>
		private RestoreConfigManager _restoreManager;
		/// <summary>
		/// Folder the backup is unpacked into; the settings file is read from here and it is passed
		/// to validation, restore and clean-up.
		/// </summary>
		private string _destinationFolder;
		/// <summary>
		/// Share name paired with _destinationFolder for preparation and clean-up.
		/// </summary>
		private string _shareName;
		private ISqlConnectionManager _sqlConnectionManager;
		/// <summary>
		/// Service accounts reported by validation; granted database access once restoration
		/// starts.
		/// </summary>
		private List<string> _serviceUsers;
		/// <summary>
		/// Null until the PREPARING stage; then either the backup's own registered services or the
		/// user's selection, passed to validation and possibly imported.
		/// </summary>
		private List<RegisteredService> _finalRegisteredServices;
        /// <summary>
        /// Set true only when the user picks registered services other than the backup's, which
        /// makes the RESTORATION_STARTING stage import _finalRegisteredServices.
        /// </summary>
        private bool _registeredServiceChanged;
        private readonly ServerLogic _serverLogic;
        /// <summary>
        /// Checked after restoration to decide whether the system configuration password must be
        /// entered or is missing.
        /// </summary>
        private IKeyStorage _keyStorage;

	    /// <summary>
	    /// DialogRestore Constructor.
	    /// </summary>
	    /// <param name="serverLogic"></param>
		public DialogRestore(ServerLogic serverLogic)
		{
            _serverLogic = serverLogic;
            InitializeComponent();
        }

		/// <summary>
		/// Initialization method for the form.
		/// </summary>
		/// <param name="destinationFolder">Target folder for the restore.</param>
		/// <param name="shareName">Share name for the destination folder.</param>
		/// <param name="sqlConnectionManager">The SQL Connection Manager.</param>
		/// <param name="sourceFolder">The source path for the backup file, that is to be restore.</param>
		/// <param name="backupFileName">The filename of the backup, that should have extension <code>.vrbu</code>.</param>
		/// <param name="keyStorage">The key storage. Used in order to handle database restore packages that encrypt database passwords.</param>
		public void Init(string destinationFolder, string shareName, ISqlConnectionManager sqlConnectionManager, string sourceFolder, string backupFileName, IKeyStorage keyStorage)
		{
			// Init must run before the form is shown, because the Shown handler starts the
			// restore; both handlers are removed again in UnsubscribeEvents.
			Abort += HandleAbort;
			Shown += ProcessDialog_Shown;

            Caption = Resources.DialogRestoreCaption;

            _destinationFolder = destinationFolder;
			_shareName = shareName;
			_keyStorage = keyStorage;
            _sqlConnectionManager = sqlConnectionManager;
			_sourceFolder = sourceFolder;
			_backupFileName = backupFileName;
			// Reset so the registered-service list stays null until SelectRegisteredServices fills
			// it.
			_finalRegisteredServices = null;

			_serviceUsers = new List<string>();

			// The corporate component uses the caller's connection manager, while the identity
			// server component gets its own manager built from secure storage for the identity
			// server database.
			RestoreExternalCommunication restoreExternalCommunication = new RestoreExternalCommunication(sqlConnectionManager);
			_restoreManager = new RestoreConfigManager(restoreExternalCommunication);
            _restoreManager.AddComponent(new RestoreConfigCorporateComponent(_serverLogic, sqlConnectionManager));
            // IDP:
            _restoreManager.AddComponent(new RestoreConfigIdentityServerComponent(_serverLogic, new SqlConnectionManager(new SqlConnectionSecureStorage(SqlConnectionServerType.SQLSERVER_IDENTITYSERVER))));
            // Event server:
            _restoreManager.AddComponent(new VideoOS.Server.BackupRestoreComponent.EventServer.Restore.RestoreConfigEventServerComponent());

			// These four handlers are the only link from the manager back to the dialog;
			// UnsubscribeEvents detaches them when aborting.
			_restoreManager.RestoreActionAborted += restoreManager_RestoreActionAborted;
			_restoreManager.RestoreActionFailed += restoreManager_RestoreActionFailed;
			_restoreManager.RestoreActionProgress += restoreManager_RestoreActionProgress;
			_restoreManager.RestoreActionSucceeded += restoreManager_RestoreActionSucceeded;
		}

		/// <summary>
		/// Handles the Shown event. This will start processing the dialog is shown.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ProcessDialog_Shown(object sender, EventArgs e)
		{
			// Starts the whole chain; for example source folder D:\Backups and file config.vrbu
			// give D:\Backups\config.vrbu, which is prepared into _destinationFolder under
			// _shareName.
			_restoreManager.BeginPrepareForRestore(Path.Combine(_sourceFolder, _backupFileName), _destinationFolder, _shareName);
		}

        /// <summary>
        /// Handles the Succeded event of the restoremanager.
        /// This function holds the workflow seen by server admin users for a single server restore of management server.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void restoreManager_RestoreActionSucceeded(object sender, RestoreActionSucceededEventArgs e)
		{
            // The dialog-showing steps check InvokeRequired, so this handler may run on a thread
            // other than the UI thread.
            RestoreActionFlowControl(e);
		}

        /// <summary>
        /// Central state machine: each status from a finished step starts the next one, and the
        /// handled statuses map as PREPARING to validation, VALIDATING to stopping services,
        /// REPLICATION_STARTING to restore, RESTORATION_STARTING to post-restore work,
        /// STARTING_SERVICES to starting services, CLEANING_UP to clean-up and SUCCESS to
        /// completion. Besides the event handler, EnsureManagementServerIsRunningAfterRestore calls
        /// it directly with STARTING_SERVICES. Every exception is turned into one failure report
        /// followed by a failed completion.
        /// </summary>
        private void RestoreActionFlowControl(RestoreActionSucceededEventArgs e)
        {
            // Respect Abort before starting new tasks.
            while (StartAbort)
            {
                // Polls every 10 ms while an abort is being started; returns once it turns into
                // Aborting, or carries on with the step if the abort flag clears without aborting.
                Thread.Sleep(10);
                if (Aborting)
                    return;
            }

            try
            {
                switch (e.ActionStatus)
                {
                    case RestoreConfigActionStatus.PREPARING:
                        // The user may choose registered services here; cancelling runs
                        // HandleAbort and sets DialogResult to Cancel, which the next check uses
                        // to stop. Reporting subtask completion at 30 matches the top of the
                        // PREPARING progress band (10 + 100 * 0.2 = 30).
                        SelectRegisteredServices();
                        // Cancelling the choice has aborted and cleaned up the restore.
                        if (DialogResult == System.Windows.Forms.DialogResult.Cancel)
                            return;
                        // Decompressing happens in preparing, so report the subtask as completed.
						OnSubtaskCompleted(
							this, new SubtaskCompletedEventArgs(30));

						// Validating includes replication.
						_restoreManager.BeginValidateForRestore(_destinationFolder, _finalRegisteredServices);
                        break;

                    case RestoreConfigActionStatus.VALIDATING:
                        // The as cast gives null when the manager raises the VALIDATING success
                        // with any other argument type, and that case is reported as a failure.
                        var acceptValidation = (e as ValidateSucceededEventArgs);

                        // This is a system error as it should never occur.
                        if (acceptValidation == null)
                        {
                            var errorArgs = new FailedEventArgs(new ArgumentException("System error occurred. ValidateForRestore did not return a ValidateSucceededEventArgs."),
                                Resources.DialogRestoreErrorUndefined);
                            OnFailed(this, errorArgs);
                            OnCompleted(null, new CompletedEventArgs(Resources.DialogRestoreSubtaskMessageOnCompleteFailed,
                                Resources.DialogRestoreTotalMessageOnCompleteFailed));
                            return;
                        }
                        
						// Validation succeded. Save service users as separate step.
                        _serviceUsers.AddRange(acceptValidation.ServiceUsers);

						// Stop services, as next step is the real restore process.
						_restoreManager.BeginStopServices();
                        break;

                    case RestoreConfigActionStatus.REPLICATION_STARTING:
						// 50 is the top of the VALIDATING band (30 + 100 * 0.2), so the bar moves
						// to the restoration band before the restore starts.
						OnSubtaskCompleted(this, new SubtaskCompletedEventArgs(50));
						_restoreManager.BeginRestore(_destinationFolder);
                        break;

                    case RestoreConfigActionStatus.RESTORATION_STARTING:
                        // This whole stage runs synchronously in this call. Audit logging never
                        // throws, service users get database access, and then password, client
                        // registration and optional service import follow in that order.
                        DoAuditLog(_sqlConnectionManager);
                        AddUsers(_sqlConnectionManager, _serviceUsers.ToArray());
                        // If any of these three steps fails, the websites are started again before
                        // the exception is rethrown to the outer catches, which report the
                        // failure.
                        try
                        {
                            ChangeDatabasePassword();
                            RegisterServices();

                            // Only when the user chose services other than those in the backup.
                            if (_registeredServiceChanged)
                            {
                                // Import the new services:
                                ImportRegisteredServices(_finalRegisteredServices);
                            }
                        }
                        catch
                        {
                            AppMain.StartWebsites(true);
                            throw;
                        }
                        // This call ends by re-entering this method with STARTING_SERVICES, so
                        // BeginStartServices is issued from inside the current call; if the
                        // management server cannot be reached, it throws ConnectionFailedException
                        // instead.
                        EnsureManagementServerIsRunningAfterRestore();
                        break;

                    case RestoreConfigActionStatus.STARTING_SERVICES:
                        // The statuses below only start the next manager step; completion of each
                        // arrives as a new success event.
                        _restoreManager.BeginStartServices();
                        break;

                    case RestoreConfigActionStatus.CLEANING_UP:
                        _restoreManager.BeginCleanUp(_destinationFolder, _shareName);
                        break;

                    case RestoreConfigActionStatus.SUCCESS:
                        OnCompleted(
                            this,
                            new CompletedEventArgs(Properties.Resources.DialogRestoreSubtaskMessageOnCompleteSuccess,
                                Properties.Resources.DialogRestoreTotalMessageOnCompleteSuccess));
                        break;

                    // Statuses without a case do not advance the restore.
                    default:
                        break;
                }
            }
            // Thrown when the management server could not be reached after restore.
            catch (ConnectionFailedException ex)
            {
                // Raised by TriggerAdSyncAndRegisterManagementServer when the management server
                // still cannot be reached after the IIS restart and all polls.
                var errorArgs = new FailedEventArgs(
                    new ArgumentException(Resources.DialogRestoreIISStartErrorMessage, ex),
                    Resources.DialogRestoreIISStartError);
                OnFailed(this, errorArgs);
                OnCompleted(
                    null, new CompletedEventArgs(Resources.DialogRestoreSubtaskMessageOnCompleteFailed,
                        Resources.DialogRestoreTotalMessageOnCompleteFailed));
            }
            // Thrown from registration service.
            catch (RegistrationFailedException ex)
            {
                // Raised by RegisterServices, which wraps every other registration error in this
                // type.
                var errorArgs = new FailedEventArgs(
                    new ArgumentException(Resources.DialogRestoreIdpRegistrationErrorMessage, ex),
                    Resources.DialogRestoreIDPRegistrationError);
                OnFailed(this, errorArgs);
                OnCompleted(
                    null, new CompletedEventArgs(Resources.DialogRestoreSubtaskMessageOnCompleteFailed,
                        Resources.DialogRestoreTotalMessageOnCompleteFailed));
            }
            catch (FileNotFoundException ex)
            {
                // Comes from SelectRegisteredServices when the backup settings file is missing.
                // Control.Invoke carries the exception back from the UI thread, and the message
                // names the missing file.
                var errorArgs = new FailedEventArgs(
                    ex,
                    string.Format(CultureInfo.CurrentCulture, Resources.DialogRestoreFileNotFound, ex.FileName));
                OnFailed(this, errorArgs);
                OnCompleted(
                    null, new CompletedEventArgs(Resources.DialogRestoreSubtaskMessageOnCompleteFailed,
                        Resources.DialogRestoreTotalMessageOnCompleteFailed));
            }
            catch (System.Xml.XmlException ex)
            {
                // A settings file that cannot be parsed ends up here.
                var errorArgs = new FailedEventArgs(
                    ex,
                    Resources.DialogRestoreErrorInvalidConfigurationFile);
                OnFailed(this, errorArgs);
                OnCompleted(
                    null, new CompletedEventArgs(Resources.DialogRestoreSubtaskMessageOnCompleteFailed,
                        Resources.DialogRestoreTotalMessageOnCompleteFailed));
            }
            catch (Exception ex)
            {
                // Catches everything else, including the KeyStorageException thrown by
                // ChangeDatabasePassword; the more specific catches above must stay first.
                var errorArgs = new FailedEventArgs(
                    ex,
                    Resources.DialogRestoreErrorUndefined);
                OnFailed(this, errorArgs);
                OnCompleted(
                    null, new CompletedEventArgs(Resources.DialogRestoreSubtaskMessageOnCompleteFailed,
                        Resources.DialogRestoreTotalMessageOnCompleteFailed));
            }
        }

        /// <summary>
        /// Changes the database password. In order to do this, the keystorage <code>IKeyStorage</code> is used. 
        /// In case of invalid passwords, this method will fail.
        /// </summary>
	    private void ChangeDatabasePassword()
	    {
	        // Marshals to the UI thread because the password prompt is a dialog; Invoke blocks
	        // until it finishes, and any exception thrown there surfaces in the caller.
	        if (InvokeRequired)
	        {
	            Invoke(new UIThreadCall(ChangeDatabasePassword));
	            return;
            }

	        // Nothing happens when a password is stored and can be decrypted with the current key;
	        // otherwise a password is required.
	        if (!_keyStorage.HasPassword() ||
	            !_keyStorage.CanDecrypt(_keyStorage.LoadPassword(), _keyStorage.GetKey()))
	        {
	            // If the database is online the user is prompted, and a false result from the
	            // prompt throws UNKNOWN. If it is offline there is nothing to prompt against, so
	            // KEY_MISSING is thrown.
	            if (AppMain.DatabaseOnline(_sqlConnectionManager))
	            {
                    // Database is online, ask for the password.
                    if (!AppMain.EnterOrChangeSystemConfigurationPassword(_keyStorage, true))
                    {
                        // Failed to enter or change system configuration password.
                        string message = string.Format(CultureInfo.CurrentCulture, TextResources.UnknownError, OemResources.Instance.Manager.ApplicationNameShort);
                        throw new KeyStorageException(KeyStorageErrorCode.UNKNOWN, message);
                    }
	            }
	            else
	            {
	                // Database is offline, the password must be set.
                    string message = string.Format(CultureInfo.CurrentCulture, TextResources.MustSetPassword, OemResources.Instance.Manager.ApplicationNameShort);
	                throw new KeyStorageException(KeyStorageErrorCode.KEY_MISSING, message);
	            }
	            
	        }
	    }

        /// <summary>
        /// Takes over after the restore and registration of services.
        /// This method ensure that IIS is started, or starts it, if possible. Furthermore it checks for comuunication paths to management server.
        /// </summary>
	    private void EnsureManagementServerIsRunningAfterRestore()
	    {
	        // Starts the websites, waits until the management server answers, then continues the
	        // flow with STARTING_SERVICES; the continuation is skipped when the wait throws.
	        AppMain.StartWebsites(true);

	        TriggerAdSyncAndRegisterManagementServer();

	        // Indicate successfull start.
	        RestoreActionFlowControl(new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.STARTING_SERVICES));
	    }

	    /// <summary>
	    /// Reports progress 0, then checks the management server twice, 2 seconds apart. If both
	    /// checks fail, it restarts IIS and polls up to 40 more times at 2-second intervals (at
	    /// least 80 seconds of sleep). Each poll reports floor(nr / 40 * 100), so poll 10 reports
	    /// 25, which UpdateProgress shows as 70 + 5 = 75 overall. When all 40 polls fail it throws
	    /// ConnectionFailedException; otherwise it ends by reporting 100.
	    /// </summary>
	    private void TriggerAdSyncAndRegisterManagementServer()
        {
            var iisHelper = new VideoOS.Server.Admin.Utilities.IisHelper(new NullLogger());
            UpdateProgress(RestoreConfigActionStatus.STARTING_SERVICES, 0);

            var existing = CanUserLogin();
            if (!existing)
            {
                Thread.Sleep(2000);
                existing = CanUserLogin();
            }
            if (!existing)
            {

                iisHelper.Control(VideoOS.Server.Admin.Utilities.IisAction.Restart);
                int max = 40;
                int nr = 0;
                while (max > nr)
                {
                    ++nr;
                    UpdateProgress(RestoreConfigActionStatus.STARTING_SERVICES, (int)Math.Floor((nr / (double)max) * 100));
                    Thread.Sleep(2000);
                    if (CanUserLogin())
                    {
                        existing = true;
                        break;
                    }
                }
                if (!existing)
                {
                    throw new ConnectionFailedException();
                }
            }
            UpdateProgress(RestoreConfigActionStatus.STARTING_SERVICES, 100);
        }

	    

        /// <summary>
        /// Registers the unauthenticated services to IDP and update services with secureIdentities.
        /// </summary>
        /// <exception cref="RegistrationFailedException">In case of invalid registration.</exception>
        private static void RegisterServices()
        {
            // The outer try turns every failure except RegistrationFailedException into one, so
            // callers handle a single exception type.
            try
            {
                AppMain.StartWebsites(true);

                try
                {
                    // The first call passes null and blocks on Result for a count of registrations
                    // still missing. When that count is nonzero, a second call passes it and
                    // waits; a zero count skips the second call.
                    var missingregistrations = RegistrationService.RegisterAllClients(null).Result;
                    if (missingregistrations != 0)
                    {
                        RegistrationService.RegisterAllClients(missingregistrations).Wait();
                    }
                }
                catch (AggregateException e)
                {
                    // Result and Wait wrap failures in AggregateException; throwing the inner
                    // exception lets the filter below see its real type, so an inner
                    // RegistrationFailedException passes through unchanged.
                    throw e.InnerException.PrepareForRethrow();
                }
            }
            catch (Exception ex) when (!(ex is RegistrationFailedException))
            {
                // Any other inner error, such as a network or HTTP failure, becomes a
                // RegistrationFailedException with the original as its inner exception.
                throw new RegistrationFailedException(TextResources.UnableToSave, ex);
            }
        }

        /// <summary>
        /// Getting the exceptionmessage with relevant and brief information of the outcome of the request.
        /// </summary>
        internal static string GetExceptionMessage(IdpException ex)
        {
            // HTTP 403 maps to the unauthorized-user text and 401 to the invalid-user text; every
            // other status code gets the generic text.
            if (ex.StatusCode == (int)HttpStatusCode.Forbidden)
            {
                return TextResources.RegistrationFailedUnauthorizedUser;
            }

            if (ex.StatusCode == (int)HttpStatusCode.Unauthorized)
            {
                return TextResources.RegistrationFailedInvalidUser;
            }

            return TextResources.RegistrationUnknownFailure;
        }

        /// <summary>
        /// Getting the exceptionmessage with relevant and brief information of the outcome of the request.
        /// </summary>
        internal static string GetExceptionMessage(HttpRequestException ex)
        {
            // Only a WebException wrapped inside the request exception is examined; anything else
            // gets the generic text.
            if (!(ex.InnerException is WebException wex))
            {
                return TextResources.RegistrationUnknownFailure;
            }

            // Authentication failures during the secure connection map to the certificate text.
            if (wex.InnerException is System.Security.Authentication.AuthenticationException)
            {
                return TextResources.RegistrationFailedCertificate;
            }

            // SocketException derives from Win32Exception, so this check must stay before the
            // Win32Exception check or connectivity errors would be reported as invalid users.
            if (wex.InnerException is System.Net.Sockets.SocketException)
            {
                return TextResources.RegistrationFailedConnectivity;
            }

            if (wex.InnerException is System.ComponentModel.Win32Exception)
            {
                return TextResources.RegistrationFailedInvalidUser;
            }


            return TextResources.RegistrationUnknownFailure;
        }

        #region Login Check

	    /// <summary>
	    /// Reads the management server name and port from the server configuration, connects a
	    /// VmoClient and returns ManagementServer.Exists. Only VmoException is turned into false;
	    /// any other exception propagates to the caller.
	    /// </summary>
	    private static bool CanUserLogin()
	    {
	        try
	        {
                ServerConfig config = new ServerConfig(new FileService());
                using (var connection = new ServerConnection(config.VmoServerName))
                {
                    connection.ServerPort = config.VmoServerPort;
                    using (var client = new VmoClient(connection))
                    {
                        return client.ManagementServer.Exists;
                    }
                }

            }
            catch (VmoException)
	        {
	            return false;
	        }
        }

#endregion Login Check

		/// <summary>
		/// Handles the Progress event. This is triggered by the restore agent.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void restoreManager_RestoreActionProgress(object sender, RestoreActionProgressEventArgs e)
		{
            // Progress reported by the manager goes through the same band mapping as the dialog's
            // own progress updates.
            UpdateProgress(e.ActionStatus, e.ActionProgress);
        }

        /// <summary>
        /// Maps a step's own 0 to 100 progress onto a 20-point slice of the overall bar: PREPARING
        /// covers 10 to 30, VALIDATING 30 to 50, RESTORATION_STARTING 50 to 70 and
        /// STARTING_SERVICES 70 to 90. Any other status reports nothing. An exception while
        /// reporting ends the dialog as failed, in the same way as the flow-control catches.
        /// </summary>
        private void UpdateProgress(RestoreConfigActionStatus actionStatus, int actionProgress)
        {
            try
            {
                switch (actionStatus)
                {
                    case RestoreConfigActionStatus.PREPARING:
                        // Message includes subtask decompression
                        var progressPrepare = new ProgressEventArgs(actionProgress, 10 + (int)(actionProgress * 0.2), Resources.DialogRestoreSubtaskDecompressFile, true);
                        OnProgress(this, progressPrepare);
                        break;

                    // For example, step progress 45 gives overall 30 + (int)9.0 = 39, with the
                    // step bar itself at 45.
                    case RestoreConfigActionStatus.VALIDATING:
                        // Message include subtask Validation, Copy.
                        var progressValidate = new ProgressEventArgs(
                            actionProgress,
                            30 + (int)(actionProgress * 0.2),
                            Resources.DialogRestoreSubtaskValidate, true);
                        OnProgress(this, progressValidate);
                        break;

                    case RestoreConfigActionStatus.RESTORATION_STARTING:
                        var progressRestore = new ProgressEventArgs(
                            actionProgress,
                            50 + (int)(actionProgress * 0.2),
                            Resources.DialogRestoreSubtaskRestore, false);
                        OnProgress(this, progressRestore);
                        break;

                    // Fed both by the manager and by TriggerAdSyncAndRegisterManagementServer
                    // during the management server check.
                    case RestoreConfigActionStatus.STARTING_SERVICES:
                        var progressIIS = new ProgressEventArgs(
                            actionProgress, 70 + (int)(actionProgress * 0.2), Resources.DialogRestoreManagementServerCheck, false);
                        OnProgress(this, progressIIS);
                        break;

                    default:
                        break;
                }
            }
            catch (Exception ex)
            {
                var errorArgs = new FailedEventArgs(
                    ex,
                    Resources.DialogRestoreErrorUndefined);
                OnFailed(this, errorArgs);
                OnCompleted(
                    null, new CompletedEventArgs(Resources.DialogRestoreSubtaskMessageOnCompleteFailed,
                        Resources.DialogRestoreTotalMessageOnCompleteFailed));
            }
        }

        /// <summary>
        /// Handles the Failed event. This is triggered by the restore agent.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void restoreManager_RestoreActionFailed(object sender, RestoreActionFailedEventArgs e)
        {
            // Each known error code is turned into its localized message. Some messages format
            // ErrorParameters: SQL_ACCESS_DATABASE_ERROR uses index 0, while
            // MACHINE_NAME_DIFFERENT_ERROR and CORPORATE_TARGET_INFORMATION_LOWER_ERROR use
            // indexes 0 and 1. If these parameters are missing, the resulting exception lands in
            // the outer catch instead.
            try
            {

                switch (e.ErrorCode)
                {
                    case RestoreConfigError.SQL_PERMISSION_ERROR:
                        var lastError = new FailedEventArgs(
                            e.ActionException,
                            Resources.DialogRestoreErrorSqlPermissionError);
                        OnFailed(this, lastError);
                        break;
                    case RestoreConfigError.SQL_INVALID_PATH_ERROR:
                        var invalidPathError = new FailedEventArgs(
                            e.ActionException,
                            Resources.DialogRestoreInvalidPathErrorSqlError);
                        OnFailed(this, invalidPathError);
                        break;
                    case RestoreConfigError.CONFIG_FILE_INVALID_ERROR:
                        var invalidConfigError = new FailedEventArgs(
                            e.ActionException,
                            Resources.DialogRestoreErrorInvalidConfigurationFile);
                        OnFailed(this, invalidConfigError);
                        break;
                    case RestoreConfigError.SQL_NETWORK_ERROR:
                        var networkError = new FailedEventArgs(
                            e.ActionException,
                            Resources.DialogRestoreErrorSqlNetworkError);
                        OnFailed(this, networkError);
                        break;
                    case RestoreConfigError.SQL_AUTHENTICATION_ERROR:
                        var authenticatingError = new FailedEventArgs(
                            e.ActionException,
                            Resources.DialogRestoreErrorSqlAuthenticationError);
                        OnFailed(this, authenticatingError);
                        break;
                    case RestoreConfigError.SQL_ACCESS_DATABASE_ERROR:
                        string dbFailedMessage = string.Format(
                            CultureInfo.CurrentCulture,
                            Resources.DialogRestoreErrorSqlAccessDatabaseError,
                            e.ErrorParameters[0]);
                        var accessDatabaseError = new FailedEventArgs(
                            e.ActionException,
                            dbFailedMessage);
                        OnFailed(this, accessDatabaseError);
                        break;
                    case RestoreConfigError.SQL_EXTERNAL_ERROR:
                        var sqlError = new FailedEventArgs(
                            e.ActionException,
                            Resources.DialogRestoreErrorSqlError);
                        OnFailed(this, sqlError);
                        break;
                    case RestoreConfigError.SQL_DATABASE_NOT_FOUND:
                        var eventServerStartNotCompleted = new FailedEventArgs(
                            e.ActionException,
                            Resources.DialogRestoreErrorEventServerNotRunning);
                        OnFailed(this, eventServerStartNotCompleted);
                        break;
                    case RestoreConfigError.SQL_INVALID_OBJECT_ERROR:
                        var eventServerAccessError = new FailedEventArgs(
                            e.ActionException,
                            Resources.DialogRestoreErrorEventServerDataIncompatible);
                        OnFailed(this, eventServerAccessError);
                        break;
                    case RestoreConfigError.MACHINE_NAME_DIFFERENT_ERROR:
                        string differentMachineName = string.Format(
                            CultureInfo.CurrentCulture,
                            Resources.DialogRestoreErrorMachineNameDifferent,
                            e.ErrorParameters[0],
                            e.ErrorParameters[1]);
                        var machineNameError = new FailedEventArgs(
                            e.ActionException,
                            differentMachineName);
                        OnFailed(this, machineNameError);
                        break;
                    case RestoreConfigError.CORPORATE_TARGET_INFORMATION_LOWER_ERROR:
                        string targetInformationLowerMessage = string.Format(
                            CultureInfo.CurrentCulture,
                            Resources.DialogRestoreErrorCorporateVersion,
                            e.ErrorParameters[0],
                            e.ErrorParameters[1]);
                        var lowerInformationError = new FailedEventArgs(
                            e.ActionException,
                            targetInformationLowerMessage);
                        OnFailed(this, lowerInformationError);
                        break;
                    case RestoreConfigError.FOLDER_NOT_FOUND_ERROR:
                        var invalidFolderError = new FailedEventArgs(
                            e.ActionException,
                            Resources.DialogRestoreErrorFolderNotFound);
                        OnFailed(this, invalidFolderError);
                        break;
                    case RestoreConfigError.FILE_NOT_FOUND_ERROR:
                        var invalidFileError = new FailedEventArgs(
                            e.ActionException,
                            Resources.DialogRestoreErrorFileNotFound);
                        OnFailed(this, invalidFileError);
                        break;
                    default:
                    {
                        // For unlisted codes, the manager's exception is used when present.
                        // Without one, an UnknownRestoreException is built whose message is the
                        // code name, a colon and the formatted English description.
                        Exception exception = e.ActionException;
                        if (exception == null)
                        {
                            // A null parameter array becomes empty, so a description without
                            // placeholders still formats. A description that needs more parameters
                            // than supplied throws FormatException into the outer catch.
                            var errorParameters = new string[0];
                            if (e.ErrorParameters != null)
                            {
                                errorParameters = new List<string>(e.ErrorParameters).ToArray();
                            }

                            try
                            {
                                // The exception is thrown and caught at once so that it carries a
                                // stack trace when handed to OnFailed.
                                throw new UnknownRestoreException(
                                    e.ErrorCode.ToString() + ": " +
                                    string.Format(
                                        CultureInfo.InvariantCulture,
                                        e.EnglishErrorDescription,
                                        errorParameters));
                            }
                            catch (UnknownRestoreException ex)
                            {
                                exception = ex;
                            }
                        }
                    
                        var unknownError = new FailedEventArgs(exception, Resources.DialogRestoreErrorUndefined);
                        OnFailed(this, unknownError);
                    }
                        break;
                }

                // Every handled failure code ends the same way: the websites are started again and
                // the dialog completes with the failure texts.
                AppMain.StartWebsites(true);
                OnCompleted(
                    null, new CompletedEventArgs(Resources.DialogRestoreSubtaskMessageOnCompleteFailed,
                        Resources.DialogRestoreTotalMessageOnCompleteFailed));
            }
            catch (Exception ex)
            {
                // Errors raised while reporting the failure, such as formatting with missing
                // parameters, are reported as an undefined error.
                var errorArgs = new FailedEventArgs(
                    ex,
                    Resources.DialogRestoreErrorUndefined);
                OnFailed(this, errorArgs);
                OnCompleted(
                    null, new CompletedEventArgs(Resources.DialogRestoreSubtaskMessageOnCompleteFailed,
                        Resources.DialogRestoreTotalMessageOnCompleteFailed));
            }
        }

		/// <summary>
		/// Handles the Aborted event. This is triggered by the restore agent.
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void restoreManager_RestoreActionAborted(object sender, RestoreActionAbortedEventArgs e)
		{
		}

		/// <summary>
		/// Shows dialog for selecting correct registered services, when the registered services of the backup differ from the ones in the current database.
		/// </summary>
		private void SelectRegisteredServices()
		{
			// Marshals to the UI thread because it may show a modal dialog owned by this form.
			if (InvokeRequired)
			{
				Invoke(new UIThreadCall(SelectRegisteredServices));
				return;
			}

			try
			{
				// The preparation step has already unpacked the backup into _destinationFolder, so
				// the settings file is looked for there.
				string fullFilename = Path.Combine(_destinationFolder, BackupResources.BackupSettingsFileName);

                // The FileNotFoundException carries the full path so the flow-control catch can
                // name it in the message.
                if (!File.Exists(fullFilename))
                    throw new FileNotFoundException(string.Format(CultureInfo.CurrentCulture, Resources.DialogRestoreFileNotFound, fullFilename), fullFilename);

                VideoOS.Vms.BackupRestore.BackupConfigSettings newBackupConfigSettings = null;
                try
                {
                    newBackupConfigSettings =
                        VideoOS.Vms.BackupRestore.BackupConfigSettings.ReadFromFile(Path.Combine(_destinationFolder,
                            VideoOS.Vms.BackupRestore.BackupResources.BackupSettingsFileName));
                }
                catch (System.Xml.XmlException)
                {
                    throw;
                }


                // Create a new list with the same registered service that is installed in the backup settings file.
                // This new list is the final list of registered services that are to be restored, which is passed to the RestoreConfigmanager.
                _finalRegisteredServices = new List<RegisteredService>();
                _finalRegisteredServices.AddRange(newBackupConfigSettings.RegisteredServices);

                // The comparison uses the services currently stored in the live database. If
                // reading them throws DatabaseException, the catch below swallows it, and the
                // backup's list assigned above is used without asking the user.
                var corporateSqlData = new CorporateSqlData(_sqlConnectionManager);
                var currentRegisteredServices =
                    new List<RegisteredService>(corporateSqlData.GetRegisteredServices());

				// When both lists match, no dialog is shown, the backup's list stays final and
				// _registeredServiceChanged is untouched.
				if (!RegisteredServicesEqual(currentRegisteredServices, newBackupConfigSettings.RegisteredServices))
				{
					var serverConfig = new ServerConfig(new FileService());
					// Server name and port from the configuration file are set up for the help
					// system before the options dialog opens.
					CorporateHelp.Instance.Initialize(serverConfig.VmoServerName, serverConfig.VmoServerPort);

					// The backup system's registered services differ from the ones in the database, so let the user choose.
					using (var registeredServicesOptionsDialog = new RegisteredServicesOptionDialog())
					{
						registeredServicesOptionsDialog.Init(currentRegisteredServices, newBackupConfigSettings.RegisteredServices);
						// On OK, choosing the backup's services keeps the list as it is; any other
						// choice replaces it with the selection and sets the flag that triggers
						// the import after restoration.
						if (registeredServicesOptionsDialog.ShowDialog(this) == DialogResult.OK)
						{
                            // Possibly rebuild the registered services, the user might select services other than the ones from backup.
							if (!registeredServicesOptionsDialog.UseBackupSystemRegisteredServices())
							{
                                _finalRegisteredServices = new List<RegisteredService>();
                                _finalRegisteredServices.AddRange(registeredServicesOptionsDialog.SelectedRegisteredServices());
                                _registeredServiceChanged = true;
                            }
                        }
						else
						{
							// Any result other than OK aborts: HandleAbort waits for active
							// actions, cleans up and unsubscribes. DialogResult Cancel then tells
							// RestoreActionFlowControl to stop before validation.
							HandleAbort(null, new AbortingEventArgs(true));
							DialogResult = System.Windows.Forms.DialogResult.Cancel;
						}
					}
				}
			}
			catch (DatabaseException)
			{
			}
		}

		/// <summary>
		/// Lists are equal when both are null, or when they have the same count and every service
		/// in the first has a service in the second with the same InstanceId and identical
		/// description, custom data, enabled, name, trusted and type id values. Addresses must also
		/// agree: both null, or equal counts where each address in the first has one in the second
		/// with the same Type and the same trimmed, case-insensitive URL. For example, first {1, 2}
		/// against second {1, 3} has equal counts, but id 2 has no partner, so the result is false.
		/// </summary>
		private static bool RegisteredServicesEqual(IList<RegisteredService> registeredServicesA, IList<RegisteredService> registeredServicesB)
		{
			if (registeredServicesA == null && registeredServicesB == null)
				return true;
			if (registeredServicesA.Count != registeredServicesB.Count)
				return false;

            foreach (var serviceA in registeredServicesA)
		    {
                var removed = true;
                foreach (var serviceB in registeredServicesB)
                {
                    if (serviceA.InstanceId == serviceB.InstanceId)
                    {
                        removed = false;
                        if (serviceA.Description != serviceB.Description)
                            return false;
                        if (serviceA.CustomData != serviceB.CustomData)
                            return false;
                        if (serviceA.Enabled != serviceB.Enabled)
                            return false;
                        if (serviceA.Name != serviceB.Name)
                            return false;
                        if (serviceA.Trusted != serviceB.Trusted)
                            return false;
                        if (serviceA.TypeId != serviceB.TypeId)
                            return false;
                        // Two null address collections count as a match, so the inner loop moves
                        // on to the next service.
                        if (serviceA.Addresses == null && serviceB.Addresses == null)
                            break;
                        if (serviceA.Addresses == null || serviceB.Addresses == null)
                            return false;
                        if (serviceA.Addresses.Count != serviceB.Addresses.Count)
                            return false;
                        // Ensure enumeration from top level object in the same way (orderby)
                        var addressesA = serviceA.Addresses.ToList().OrderBy(a => a.URL).ToList();
                        var addressesB = serviceB.Addresses.ToList().OrderBy(a => a.URL).ToList();
                        // Check equal the address collection in serviceA.
                        foreach (var a in addressesA)
                        {
                            bool found = false;
                            // With all the elements of subcollection in serviceB;
                            foreach (var b in addressesB)
                            {
                                // Two null URLs compare equal here, because null equals null after
                                // the null-conditional calls.
                                if (a.URL?.ToUpperInvariant().Trim() == b.URL?.ToUpperInvariant().Trim() && a.Type == b.Type)
                                {
                                    found = true;
                                    break;
                                }
                            }

                            if (!found)
                                return false;
                        }

                        // Any non removed item is verified here
                        break;
                    }
                }

                // No service in the second list shared this InstanceId.
                if (removed)
                    return false;
            }

            return true;
		}

		/// <summary>
		/// Adds each service account from validation as a user of the configured database, with
		/// logging switched off. It then adds the current Windows identity as an administrator. An
		/// empty array still performs the administrator step.
		/// </summary>
		private static void AddUsers(ISqlConnectionManager sqlConnectionManager, string[] serviceAccounts)
		{
			var log = new LogComponent("nooutput");
			log.Enable = false;
			var userTask = new VideoOS.Server.Admin.Tasks.DatabaseUserTask(log);
		    foreach (var serviceAccount in serviceAccounts)
		    {

		        userTask.AddUser(sqlConnectionManager.ServerName, sqlConnectionManager.DatabaseName,
		            new VideoOS.Server.Admin.Utilities.AccountInfo(serviceAccount, null, false));

		    }
		    userTask.AddUserToAdmin(sqlConnectionManager.ServerName, sqlConnectionManager.DatabaseName,
                new VideoOS.Server.Admin.Utilities.AccountInfo(WindowsIdentity.GetCurrent().Name, null, false));

		}

		/// <summary>
		/// Writes the chosen registered services into the corporate database. It uses the
		/// connection manager from the server configuration file, not the dialog's
		/// _sqlConnectionManager.
		/// </summary>
		private static void ImportRegisteredServices(List<RegisteredService> registeredServices)
		{
			var serverConfig = new ServerConfig(new FileService());
            var corporateSqlData = new CorporateSqlData(serverConfig.SqlConnectionManager);
		    corporateSqlData.ImportRegisteredServices(registeredServices);
		}

        #region SpinWaits

		/// <summary>
		/// Runs the manager's WaitForZeroActiveActions with a timeout of -1 through a delegate's
		/// BeginInvoke, and busy-loops on Application.DoEvents so the form keeps processing
		/// messages meanwhile. EndInvoke returns the manager's result event and rethrows any
		/// exception the call raised.
		/// </summary>
		private EventArgs WaitForZeroActiveActions()
		{
			var waitForZeroActiveActions = new WaitForZeroActiveActionsWorkerDel(_restoreManager.WaitForZeroActiveActions);
			IAsyncResult waitForZeroActiveActionsResult = waitForZeroActiveActions.BeginInvoke(-1, null, null);

			while (!waitForZeroActiveActionsResult.IsCompleted)
			{
				Application.DoEvents();
			}

			EventArgs eventArgs = waitForZeroActiveActions.EndInvoke(waitForZeroActiveActionsResult);
			waitForZeroActiveActions = null;

			return eventArgs;
		}

		/// <summary>
		/// Same pattern as WaitForZeroActiveActions, applied to the manager's CleanUp for the given
		/// folder and share.
		/// </summary>
		private EventArgs CleanUp(string fullSharedFolderPath, string sharedFolderName)
		{
			var cleanUpWorkerCall = new CleanUpWorkerDel(_restoreManager.CleanUp);
			IAsyncResult cleanUpResult = cleanUpWorkerCall.BeginInvoke(fullSharedFolderPath, sharedFolderName, null, null);

			while (!cleanUpResult.IsCompleted)
			{
				Application.DoEvents();
			}

			var eventArgs = cleanUpWorkerCall.EndInvoke(cleanUpResult);
			cleanUpWorkerCall = null;

			return eventArgs;
		}

        #endregion SpinWaits

		/// <summary>
		/// Raised by the base dialog's Abort event and called directly when the user cancels the
		/// service choice. It flags the abort on the manager and waits for running actions. Only
		/// when that wait reports success is the flag cleared and the unpacked files and share
		/// cleaned up. Events are unsubscribed in either case.
		/// </summary>
		private void HandleAbort(object sender, ProgressDialog.AbortingEventArgs e)
		{
			_restoreManager.AbortRequested = true;

			EventArgs acceptWaitForZeroActiveActions = WaitForZeroActiveActions();

			// Clean up only when all active actions have stopped.
			if (acceptWaitForZeroActiveActions is WaitForZeroActiveActionsSucceededEventArgs)
			{
				_restoreManager.AbortRequested = false;

				CleanUp(_destinationFolder, _shareName);
			}
			UnsubscribeEvents();
		}

		/// <summary>
		/// Detaches every handler attached in Init, so no further manager callbacks reach this
		/// dialog.
		/// </summary>
		private void UnsubscribeEvents()
		{
			Abort -= HandleAbort;
			Shown -= ProcessDialog_Shown;

			_restoreManager.RestoreActionAborted -= restoreManager_RestoreActionAborted;
			_restoreManager.RestoreActionFailed -= restoreManager_RestoreActionFailed;
			_restoreManager.RestoreActionProgress -= restoreManager_RestoreActionProgress;
			_restoreManager.RestoreActionSucceeded -= restoreManager_RestoreActionSucceeded;
		}

		/// <summary>
		/// Builds a fixed-size, centred form without a control box, so the title bar offers no way
		/// to close it.
		/// </summary>
		private void InitializeComponent()
		{
			SuspendLayout();
			AutoScaleDimensions = new SizeF(6F, 13F);
			ClientSize = new Size(524, 246);
			ControlBox = false;
			ShowInTaskbar = false;
			Name = "DialogRestore";
			StartPosition = FormStartPosition.CenterScreen;
			ResumeLayout(false);
		}

		/// <summary>
		/// Signature matches the manager's CleanUp so it can run asynchronously in CleanUp.
		/// </summary>
		private delegate EventArgs CleanUpWorkerDel(string fullSharedFolderPath, string sharedFolderName);

		/// <summary>
		/// Parameterless callback used with Invoke to rerun a method on the UI thread.
		/// </summary>
		private delegate void UIThreadCall();

		/// <summary>
		/// Signature matches the manager's WaitForZeroActiveActions so it can run asynchronously.
		/// </summary>
		private delegate EventArgs WaitForZeroActiveActionsWorkerDel(int timeoutInMs);

	    /// <summary>
	    /// Writes one audit entry marking the configuration as restored, using the first address of
	    /// this host's DNS entry, the current Windows user and the machine name. Every exception is
	    /// swallowed, so a failed audit never stops the restore.
	    /// </summary>
	    private static void DoAuditLog(ISqlConnectionManager sqlConnectionManager)
        {
            try
            {
                string myIP = System.Net.Dns.GetHostEntry(System.Net.Dns.GetHostName()).AddressList[0].ToString();
                string myUser = WindowsIdentity.GetCurrent().Name;
                string myComputer = Environment.MachineName;

                using (DatabaseUtilities dbUtil = new DatabaseUtilities(sqlConnectionManager))
                {
                    LogEntryAudit logEntryAudit = new LogEntryAudit(
                        LogEntryId.Audit_Backup_finished,
                        myIP,
                        SourceType.UACTaskAgent,
                        myComputer,
                        myUser,
                        ResourceType.ManagementServer,
                        myComputer,
                        myComputer,
                        Guid.Empty.ToString(),
                        AuditType.ConfigurationChanged,
                        AccessGranted.Info,
                        new string[] { })
                    {
                        Description = Resources.AuditConfigurationRestored
                    };
                    dbUtil.AddAuditLogEntry(logEntryAudit);
                }
            }
            catch (Exception) { }
        }
    }
}
