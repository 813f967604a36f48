// Stand-in for the outside backup/restore library: folders and Windows file shares for backups.
// The shares of this machine are "shares.json" in the state folder: share name to its folder
// ("Path") and the account it is shared with ("Account").
using System;
using System.IO;
using System.Linq;
using Newtonsoft.Json.Linq;
using Stubs;

namespace VideoOS.Vms.BackupRestore
{
    public static class DirectoryUtilities
    {
        private static string SharesFile => StubsState.PathOf("shares.json");

        /// <summary>Deletes the files of the folder; the folder and its subfolders stay.</summary>
        public static void DeleteFiles(string folderName)
        {
            foreach (string file in Directory.GetFiles(folderName))
                File.Delete(file);
        }

        /// <summary>Deletes the folder with its content; false when it could not be deleted.</summary>
        public static bool DeleteFolder(string fullFolderPath)
        {
            try
            {
                Directory.Delete(fullFolderPath, true);
                return true;
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        /// <summary>Creates the folder and shares it for the SQL Server service account.</summary>
        public static void CreateSharedFolderSqlServerAccount(string fullFolderPath, string shareName, CorporateSqlData corporateSqlData)
        {
            SqlServerInfo sqlServer = corporateSqlData.SqlServiceAccount();
            string domain = sqlServer.ServiceAccount.Split('\\')[0];
            if (domain == "." || string.Equals(domain, sqlServer.MachineName, StringComparison.OrdinalIgnoreCase))
                throw new SqlServerUseLocalUserAccountException($"SQL Server runs as the local account {sqlServer.ServiceAccount}.");
            Directory.CreateDirectory(fullFolderPath);
            JObject shares = ReadShares();
            if (shares[shareName] != null)
                throw new CreateShareException($"The share {shareName} already exists.");
            shares[shareName] = new JObject { ["Path"] = Path.GetFullPath(fullFolderPath), ["Account"] = sqlServer.ServiceAccount };
            File.WriteAllText(SharesFile, shares.ToString());
        }

        public static void RemoveShare(string shareName)
        {
            JObject shares = ReadShares();
            if (!shares.Remove(shareName))
                return;
            try
            {
                File.WriteAllText(SharesFile, shares.ToString());
            }
            catch (Exception e) when (e is IOException || e is UnauthorizedAccessException)
            {
                throw new DeleteShareException($"The share {shareName} could not be removed: {e.Message}", e);
            }
        }

        /// <summary>
        /// The path as the account sees it: \\machine\share\file on this machine is the file in the
        /// share's folder (null when the share is not shared with the account); other paths are local.
        /// </summary>
        internal static string LocalPath(string path, string account)
        {
            if (!path.StartsWith(@"\\", StringComparison.Ordinal) && !path.StartsWith("//", StringComparison.Ordinal))
                return path;
            string[] parts = path.Split(new[] { '\\', '/' }, StringSplitOptions.RemoveEmptyEntries);
            JToken share = ReadShares()[parts[1]];
            bool thisMachine = string.Equals(parts[0], Environment.MachineName, StringComparison.OrdinalIgnoreCase) || parts[0] == "localhost";
            if (!thisMachine || share == null || !string.Equals((string)share["Account"], account, StringComparison.OrdinalIgnoreCase))
                return null;
            return Path.Combine(new[] { (string)share["Path"] }.Concat(parts.Skip(2)).ToArray());
        }

        private static JObject ReadShares()
        {
            return File.Exists(SharesFile) ? JObject.Parse(File.ReadAllText(SharesFile)) : new JObject();
        }
    }
}
