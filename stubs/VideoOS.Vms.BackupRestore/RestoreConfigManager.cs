// Stand-in for the outside backup/restore library: the restore engine. Each Begin* step runs on
// a worker thread over the components given to AddComponent and ends in a Succeeded event whose
// status names the step that follows (see shared/PART1.md, "The restore flow"), or in Failed or
// Aborted. Prepare copies the backup file into the restore folder (emptied, and shared anew for
// SQL Server) and unzips it there; validate reads its settings file and asks each component; then
// the components stop their services, restore, start their services; clean-up removes the share
// and the folder.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;

namespace VideoOS.Vms.BackupRestore
{
    public enum RestoreConfigActionStatus
    {
        PREPARING,
        VALIDATING,
        REPLICATION_STARTING,
        RESTORATION_STARTING,
        STARTING_SERVICES,
        CLEANING_UP,
        SUCCESS
    }

    public class RestoreActionSucceededEventArgs : EventArgs
    {
        public RestoreActionSucceededEventArgs(RestoreConfigActionStatus actionStatus)
        {
            ActionStatus = actionStatus;
        }

        public RestoreConfigActionStatus ActionStatus { get; }
    }

    public class ValidateSucceededEventArgs : RestoreActionSucceededEventArgs
    {
        public ValidateSucceededEventArgs(IEnumerable<string> serviceUsers) : base(RestoreConfigActionStatus.VALIDATING)
        {
            ServiceUsers = serviceUsers;
        }

        public IEnumerable<string> ServiceUsers { get; }
    }

    public class RestoreActionProgressEventArgs : EventArgs
    {
        public RestoreActionProgressEventArgs(RestoreConfigActionStatus actionStatus, int actionProgress)
        {
            ActionStatus = actionStatus;
            ActionProgress = actionProgress;
        }

        public RestoreConfigActionStatus ActionStatus { get; }
        public int ActionProgress { get; }
    }

    public class RestoreActionFailedEventArgs : EventArgs
    {
        public RestoreActionFailedEventArgs(RestoreConfigError errorCode, string englishErrorDescription, string[] errorParameters, Exception actionException)
        {
            ErrorCode = errorCode;
            EnglishErrorDescription = englishErrorDescription;
            ErrorParameters = errorParameters;
            ActionException = actionException;
        }

        public RestoreConfigError ErrorCode { get; }
        public string EnglishErrorDescription { get; }
        public string[] ErrorParameters { get; }
        public Exception ActionException { get; }
    }

    public class RestoreActionAbortedEventArgs : EventArgs
    {
    }

    public class WaitForZeroActiveActionsSucceededEventArgs : EventArgs
    {
    }

    public class RestoreConfigManager
    {
        private readonly IRestoreConfigManagerExternalCommunication _externalCommunication;
        private readonly List<IConfigRestore> _components = new List<IConfigRestore>();
        private readonly object _activeActionsLock = new object();
        private int _activeActions;

        public RestoreConfigManager(IRestoreConfigManagerExternalCommunication externalCommunication)
        {
            _externalCommunication = externalCommunication;
        }

        public event EventHandler<RestoreActionSucceededEventArgs> RestoreActionSucceeded;
        public event EventHandler<RestoreActionProgressEventArgs> RestoreActionProgress;
        public event EventHandler<RestoreActionFailedEventArgs> RestoreActionFailed;
        public event EventHandler<RestoreActionAbortedEventArgs> RestoreActionAborted;

        /// <summary>Set to ask the running steps to stop.</summary>
        public bool AbortRequested { get; set; }

        public void AddComponent(IConfigRestore component)
        {
            _components.Add(component);
        }

        public void BeginPrepareForRestore(string backupFile, string destinationFolder, string shareName)
        {
            Begin(() =>
            {
                RaiseProgress(RestoreConfigActionStatus.PREPARING, 0);
                if (!File.Exists(backupFile))
                    return new RestoreActionFailedEventArgs(RestoreConfigError.FILE_NOT_FOUND_ERROR, "The backup file {0} was not found.", new[] { backupFile }, null);
                _externalCommunication.RemoveShare(shareName);
                if (_externalCommunication.DirectoryExists(destinationFolder))
                    _externalCommunication.DeleteFiles(destinationFolder);
                _externalCommunication.CreateSharedFolderSqlServerAccount(destinationFolder, shareName, new CorporateSqlData(_externalCommunication.SqlConnectionManager));
                _externalCommunication.CopyFileWithProgress(backupFile, destinationFolder, (name, progress) => RaiseProgress(RestoreConfigActionStatus.PREPARING, progress / 2));
                if (AbortRequested)
                    return new RestoreActionAbortedEventArgs();
                _externalCommunication.DecompressFileWithProgress(Path.Combine(destinationFolder, Path.GetFileName(backupFile)), destinationFolder, (name, progress) => RaiseProgress(RestoreConfigActionStatus.PREPARING, 50 + progress / 2));
                return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.PREPARING);
            });
        }

        /// <summary>Each component validates its configuration data from the backup; success carries the service accounts to grant.</summary>
        public void BeginValidateForRestore(string destinationFolder, List<RegisteredService> registeredServices)
        {
            Begin(() =>
            {
                BackupConfigSettings settings = _externalCommunication.ReadConfigFromFile(destinationFolder);
                var serviceUsers = new List<string>();
                for (int i = 0; i < _components.Count; i++)
                {
                    IConfigRestore component = _components[i];
                    RestoreValidationResult result = component.ValidateForRestore(settings.GetConfigData(component.ComponentName), registeredServices, ComponentProgress(RestoreConfigActionStatus.VALIDATING, i), () => AbortRequested);
                    if (AbortRequested)
                        return new RestoreActionAbortedEventArgs();
                    if (!result.Success)
                        return new RestoreActionFailedEventArgs(result.ErrorCode, result.EnglishErrorDescription, result.ErrorParameters, null);
                    serviceUsers.AddRange(component.GetServiceAccounts(registeredServices));
                }
                return new ValidateSucceededEventArgs(serviceUsers.Distinct(StringComparer.OrdinalIgnoreCase).ToList());
            });
        }

        public void BeginStopServices()
        {
            Begin(() => ControlServices((component, report) => component.StopServices(report), RestoreConfigActionStatus.REPLICATION_STARTING, RestoreConfigActionStatus.REPLICATION_STARTING));
        }

        public void BeginRestore(string destinationFolder)
        {
            Begin(() =>
            {
                for (int i = 0; i < _components.Count; i++)
                {
                    if (AbortRequested)
                        return new RestoreActionAbortedEventArgs();
                    RestoreComponentResult result = _components[i].Restore(destinationFolder, ComponentProgress(RestoreConfigActionStatus.RESTORATION_STARTING, i), () => AbortRequested);
                    if (!result.Success)
                        return new RestoreActionFailedEventArgs(result.ErrorCode, result.EnglishErrorDescription, result.ErrorParameters, result.Exception);
                }
                return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.RESTORATION_STARTING);
            });
        }

        public void BeginStartServices()
        {
            Begin(() => ControlServices((component, report) => component.StartServices(report), RestoreConfigActionStatus.STARTING_SERVICES, RestoreConfigActionStatus.CLEANING_UP));
        }

        public void BeginCleanUp(string destinationFolder, string shareName)
        {
            Begin(() => CleanUp(destinationFolder, shareName));
        }

        /// <summary>Waits until no step runs (-1: without a time limit); WaitForZeroActiveActionsSucceededEventArgs once none runs.</summary>
        public EventArgs WaitForZeroActiveActions(int timeoutInMs)
        {
            lock (_activeActionsLock)
            {
                while (_activeActions > 0)
                {
                    if (!Monitor.Wait(_activeActionsLock, timeoutInMs))
                        return new RestoreActionFailedEventArgs(RestoreConfigError.GenericError, "The restore steps did not stop within {0} ms.", new[] { timeoutInMs.ToString() }, null);
                }
            }
            return new WaitForZeroActiveActionsSucceededEventArgs();
        }

        /// <summary>Removes the share and the restore folder.</summary>
        public EventArgs CleanUp(string fullSharedFolderPath, string sharedFolderName)
        {
            try
            {
                _externalCommunication.RemoveShare(sharedFolderName);
                if (_externalCommunication.DirectoryExists(fullSharedFolderPath) && !_externalCommunication.DeleteFolder(fullSharedFolderPath))
                    return new RestoreActionFailedEventArgs(RestoreConfigError.GenericError, "The restore folder {0} could not be deleted.", new[] { fullSharedFolderPath }, null);
                return new RestoreActionSucceededEventArgs(RestoreConfigActionStatus.SUCCESS);
            }
            catch (Exception e)
            {
                return Failed(e);
            }
        }

        /// <summary>
        /// Runs the step on a worker thread and raises the event it ends in. The step counts as active
        /// until its end is known; its event is raised after, so a handler may begin the next step or
        /// wait for zero active actions.
        /// </summary>
        private void Begin(Func<EventArgs> step)
        {
            lock (_activeActionsLock)
                _activeActions++;
            new Thread(() =>
            {
                EventArgs end;
                try
                {
                    end = step();
                }
                catch (Exception e)
                {
                    end = Failed(e);
                }
                lock (_activeActionsLock)
                {
                    _activeActions--;
                    Monitor.PulseAll(_activeActionsLock);
                }
                if (end is RestoreActionSucceededEventArgs succeeded)
                    RestoreActionSucceeded?.Invoke(this, succeeded);
                else if (end is RestoreActionFailedEventArgs failed)
                    RestoreActionFailed?.Invoke(this, failed);
                else
                    RestoreActionAborted?.Invoke(this, (RestoreActionAbortedEventArgs)end);
            }) { IsBackground = true }.Start();
        }

        private EventArgs ControlServices(Func<IConfigRestore, ReportComponentStatus, bool> control, RestoreConfigActionStatus status, RestoreConfigActionStatus next)
        {
            for (int i = 0; i < _components.Count; i++)
            {
                IConfigRestore component = _components[i];
                if (!control(component, ComponentProgress(status, i)))
                    return new RestoreActionFailedEventArgs(RestoreConfigError.GenericError, "The services of {0} could not be controlled.", new[] { component.ComponentName }, null);
            }
            return new RestoreActionSucceededEventArgs(next);
        }

        private ReportComponentStatus ComponentProgress(RestoreConfigActionStatus status, int componentIndex)
        {
            return (name, progress) => RaiseProgress(status, (componentIndex * 100 + progress) / Math.Max(1, _components.Count));
        }

        private void RaiseProgress(RestoreConfigActionStatus status, int progress)
        {
            RestoreActionProgress?.Invoke(this, new RestoreActionProgressEventArgs(status, progress));
        }

        private static RestoreActionFailedEventArgs Failed(Exception e)
        {
            RestoreConfigError error = RestoreConfigError.GenericError;
            if (e is FileNotFoundException)
                error = RestoreConfigError.FILE_NOT_FOUND_ERROR;
            else if (e is DirectoryNotFoundException)
                error = RestoreConfigError.FOLDER_NOT_FOUND_ERROR;
            else if (e is XmlException || e is InvalidDataException)
                error = RestoreConfigError.CONFIG_FILE_INVALID_ERROR;
            return new RestoreActionFailedEventArgs(error, e.Message, null, e);
        }
    }
}
