// Stand-in for the outside backup/restore library: folders and Windows file shares for backups.
using System;

namespace VideoOS.Vms.BackupRestore
{
    public static class DirectoryUtilities
    {
        public static void DeleteFiles(string folderName)
        {
            throw new NotImplementedException();
        }

        public static bool DeleteFolder(string fullFolderPath)
        {
            throw new NotImplementedException();
        }

        /// <summary>Creates the folder and shares it for the SQL Server service account.</summary>
        public static void CreateSharedFolderSqlServerAccount(string fullFolderPath, string shareName, CorporateSqlData corporateSqlData)
        {
            throw new NotImplementedException();
        }

        public static void RemoveShare(string shareName)
        {
            throw new NotImplementedException();
        }
    }
}
