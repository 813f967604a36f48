// Stand-in for the outside backup/restore library: the restore engine. Each Begin* step runs on
// a worker thread over the components given to AddComponent and ends in a Succeeded event whose
// status names the step that follows (see shared/PART1.md, "The restore flow"), or in Failed or
// Aborted.
using System;
using System.Collections.Generic;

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
            throw new NotImplementedException();
        }

        public void BeginValidateForRestore(string destinationFolder, List<RegisteredService> registeredServices)
        {
            throw new NotImplementedException();
        }

        public void BeginStopServices()
        {
            throw new NotImplementedException();
        }

        public void BeginRestore(string destinationFolder)
        {
            throw new NotImplementedException();
        }

        public void BeginStartServices()
        {
            throw new NotImplementedException();
        }

        public void BeginCleanUp(string destinationFolder, string shareName)
        {
            throw new NotImplementedException();
        }

        /// <summary>Waits until no step runs (-1: without a time limit); WaitForZeroActiveActionsSucceededEventArgs once none runs.</summary>
        public EventArgs WaitForZeroActiveActions(int timeoutInMs)
        {
            throw new NotImplementedException();
        }

        public EventArgs CleanUp(string fullSharedFolderPath, string sharedFolderName)
        {
            throw new NotImplementedException();
        }
    }
}
