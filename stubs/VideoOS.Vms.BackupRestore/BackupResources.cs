// Stand-in for the outside backup/restore library: the names of its files, shares and folders.
using System.IO;

namespace VideoOS.Vms.BackupRestore
{
    public static class BackupResources
    {
        public const string DefaultBackupFolderName = "Backup";
        public const string RestoreShareName = "Restore";
        public const string BackupSettingsFileName = "BackupSettings.xml";
        public const string SurveillanceBackupFileName = "Surveillance.bak";
        public const string SurveillanceIdentityServerBackupFileName = "SurveillanceIdentityServer.bak";

        /// <summary>The folder that holds backups when the server configuration names none.</summary>
        public static readonly string DefaultBackupFolderPath = Path.Combine(Path.GetTempPath(), "Backups");
    }
}
