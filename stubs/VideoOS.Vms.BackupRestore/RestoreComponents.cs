// Stand-in for the outside backup/restore library: what a restore component is and gives back,
// and the error codes. The components report PascalCase codes, the restore dialog handles the
// UPPER_SNAKE ones: a PascalCase code whose meaning matches an UPPER_SNAKE one has its value.
using System;
using System.Collections.Generic;

namespace VideoOS.Vms.BackupRestore
{
    public delegate void ReportComponentStatus(string componentName, int progress);

    public delegate bool AbortRequested();

    public enum RestoreConfigError
    {
        None,
        GenericError,
        SQL_PERMISSION_ERROR,
        SQL_INVALID_PATH_ERROR,
        CONFIG_FILE_INVALID_ERROR,
        SQL_NETWORK_ERROR,
        SQL_AUTHENTICATION_ERROR,
        SQL_ACCESS_DATABASE_ERROR,
        SQL_EXTERNAL_ERROR,
        SQL_DATABASE_NOT_FOUND,
        SQL_INVALID_OBJECT_ERROR,
        MACHINE_NAME_DIFFERENT_ERROR,
        CORPORATE_TARGET_INFORMATION_LOWER_ERROR,
        FOLDER_NOT_FOUND_ERROR,
        FILE_NOT_FOUND_ERROR,
        MissingSqlPermission = SQL_PERMISSION_ERROR,
        MissingSqlPermissionToConnect = SQL_PERMISSION_ERROR,
        BackupAndRestoreDoNotCommunicate = SQL_NETWORK_ERROR,
        FailedToRestoreDatabase = SQL_EXTERNAL_ERROR,
        InstallationComputerDoesNotMatch = MACHINE_NAME_DIFFERENT_ERROR,
        CorporateDatabaseVersionsDoesNotMatch = CORPORATE_TARGET_INFORMATION_LOWER_ERROR
    }

    public interface IConfigRestore
    {
        string ComponentName { get; }
        RestoreValidationResult ValidateForRestore(string configData, IList<RegisteredService> registeredServices, ReportComponentStatus reportStatus, AbortRequested abortRequested);
        RestoreComponentResult Restore(string path, ReportComponentStatus reportStatus, AbortRequested abortRequested);
        bool StopServices(ReportComponentStatus reportStatus);
        bool StartServices(ReportComponentStatus reportStatus);
        string[] GetServiceAccounts(IList<RegisteredService> registeredServices);
    }

    /// <summary>Success, or an error code with an English description (a format) and its parameters.</summary>
    public class RestoreValidationResult
    {
        protected RestoreValidationResult(bool success, RestoreConfigError errorCode, string englishErrorDescription, string[] errorParameters)
        {
            Success = success;
            ErrorCode = errorCode;
            EnglishErrorDescription = englishErrorDescription;
            ErrorParameters = errorParameters;
        }

        public bool Success { get; }
        public RestoreConfigError ErrorCode { get; }
        public string EnglishErrorDescription { get; }
        public string[] ErrorParameters { get; }

        public static RestoreValidationResult CreateSuccessResult() => new RestoreValidationResult(true, RestoreConfigError.None, null, null);

        public static RestoreValidationResult CreateErrorResult(RestoreConfigError errorCode, string englishErrorDescription, string[] errorParameters) => new RestoreValidationResult(false, errorCode, englishErrorDescription, errorParameters);
    }

    public class RestoreComponentResult : RestoreValidationResult
    {
        private RestoreComponentResult(bool success, RestoreConfigError errorCode, string englishErrorDescription, string[] errorParameters, Exception exception)
            : base(success, errorCode, englishErrorDescription, errorParameters)
        {
            Exception = exception;
        }

        public Exception Exception { get; }

        public static new RestoreComponentResult CreateSuccessResult() => new RestoreComponentResult(true, RestoreConfigError.None, null, null, null);

        public static RestoreComponentResult CreateErrorResult(RestoreConfigError errorCode, string englishErrorDescription, string[] errorParameters, Exception exception) => new RestoreComponentResult(false, errorCode, englishErrorDescription, errorParameters, exception);
    }

    /// <summary>The restore manager's access to files, shares and the backup's settings.</summary>
    public interface IRestoreConfigManagerExternalCommunication
    {
        Utilities.Database.ISqlConnectionManager SqlConnectionManager { get; }
        bool DirectoryExists(string path);
        void DeleteFiles(string folderName);
        bool DeleteFolder(string fullFolderPath);
        void CreateSharedFolderSqlServerAccount(string fullBackupFolderPath, string shareName, CorporateSqlData corporateSqlData);
        void RemoveShare(string shareName);
        void CopyFileWithProgress(string sourceFileName, string targetFolderName, ReportComponentStatus reportComponentStatus);
        void DecompressFileWithProgress(string fileName, string targetFolderName, ReportComponentStatus reportComponentProgress);
        BackupConfigSettings ReadConfigFromFile(string folder);
    }
}
