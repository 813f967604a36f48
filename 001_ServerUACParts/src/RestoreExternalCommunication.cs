using System;
using System.IO;
using System.IO.Compression;
using System.Linq;
using VideoOS.Utilities.Database;
using VideoOS.Vms.BackupRestore;

namespace Server.UACParts
{
    /// <summary>
    /// Implementation of communication with external resources.
    /// </summary>
    public class RestoreExternalCommunication : IRestoreConfigManagerExternalCommunication
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RestoreExternalCommunication"/> class.
        /// </summary>
        /// <param name="sqlConnectionManager"></param>
        public RestoreExternalCommunication(ISqlConnectionManager sqlConnectionManager)
        {
            SqlConnectionManager = sqlConnectionManager;
        }

        /// <summary>
        /// Gets the SQL connectionManager.
        /// </summary>
        public ISqlConnectionManager SqlConnectionManager { get; }

        /// <summary>
        /// Directories the exists.
        /// </summary>
        /// <param name="path">The path.</param>
        /// <returns></returns>
        public bool DirectoryExists(string path)
        {
            return Directory.Exists(path);
        }

        /// <summary>
        /// Deletes the files.
        /// </summary>
        /// <param name="folderName">Name of the folder.</param>
        public void DeleteFiles(string folderName)
        {
            DirectoryUtilities.DeleteFiles(folderName);
        }

        /// <summary>
        /// Deletes the folder.
        /// </summary>
        /// <param name="fullFolderPath">Full path of the folder.</param>
        /// <returns></returns>
        public bool DeleteFolder(string fullFolderPath)
        {
            return DirectoryUtilities.DeleteFolder(fullFolderPath);
        }

        /// <summary>
        /// Creates the shared folder SQL server account.
        /// </summary>
        /// <param name="fullBackupFolderPath">Path to Restore folder.</param>
        /// <param name="shareName">Name of the share.</param>
        /// <param name="corporateSqlData">Corporate SQL data.</param>
        public void CreateSharedFolderSqlServerAccount(string fullBackupFolderPath, string shareName, CorporateSqlData corporateSqlData)
        {
            DirectoryUtilities.CreateSharedFolderSqlServerAccount(fullBackupFolderPath, shareName, corporateSqlData);
        }

        /// <summary>
        /// Removes the share.
        /// </summary>
        /// <param name="shareName">Name of the share.</param>
        public void RemoveShare(string shareName)
        {
            DirectoryUtilities.RemoveShare(shareName);
        }

        /// <summary>
        /// Copies the file with progress.
        /// </summary>
        /// <param name="sourceFileName">Name of the source file.</param>
        /// <param name="targetFolderName">Name of the target folder.</param>
        /// <param name="reportComponentStatus"></param>
        public void CopyFileWithProgress(string sourceFileName, string targetFolderName, ReportComponentStatus reportComponentStatus)
        {
            if (reportComponentStatus == null)
            {
                throw new ArgumentNullException("reportComponentStatus");
            }

            byte[] buffer = new byte[65536];
            using (FileStream source = File.OpenRead(sourceFileName))
            {
                using (FileStream target = File.Create(Path.Combine(targetFolderName, Path.GetFileName(sourceFileName))))
                {
                    int readBytes = source.Read(buffer, 0, buffer.Length);
                    while (readBytes > 0)
                    {
                        target.Write(buffer, 0, readBytes);
                        // Percent is position times 100 over length, for example 32768 of 131072
                        // bytes gives 25; the loop is never entered for an empty file, so no
                        // report is made and there is no division by zero.
                        reportComponentStatus("CopyFile", Convert.ToInt32(source.Position * 100 / source.Length));
                        readBytes = source.Read(buffer, 0, buffer.Length);
                    }

                    target.Close();
                }

                source.Close();
            }
        }

        /// <summary>
        /// Decompresses the file with progress.
        /// </summary>
        /// <param name="fileName">Name of the file.</param>
        /// <param name="targetFolderName">Name of the target folder.</param>
        /// <param name="reportComponentProgress"></param>
        public void DecompressFileWithProgress(string fileName, string targetFolderName, ReportComponentStatus reportComponentProgress)
        {
            if (reportComponentProgress == null)
            {
                throw new ArgumentNullException("reportComponentProgress");
            }

            using (ZipArchive zipArchive = ZipFile.OpenRead(fileName))
            {
                // The total is the uncompressed size of all entries, used as the denominator for
                // progress.
                long size = zipArchive.Entries.Sum(e => e.Length);
                long sizeRead = 0;

                byte[] buffer = new byte[65536];
                foreach (ZipArchiveEntry entry in zipArchive.Entries)
                {
                    // Only entry.Name is used, so folders inside the archive are flattened into
                    // targetFolderName, and entries with the same name overwrite each other. A
                    // folder entry has an empty name and is skipped.
                    if (string.IsNullOrEmpty(entry.Name))
                    {
                        continue;
                    }

                    string path = Path.Combine(targetFolderName, entry.Name);
                    string dir = Path.GetDirectoryName(path);
                    if (!Directory.Exists(dir))
                    {
                        Directory.CreateDirectory(dir);
                    }

                    using (FileStream target = File.Create(path))
                    {
                        using (Stream source = entry.Open())
                        {
                            // Each read is capped at what is left of the entry's declared length,
                            // so no more than Length bytes are written.
                            int readBytes = source.Read(buffer, 0, (int)Math.Min(buffer.Length, entry.Length));
                            long sizeReadFromEntry = readBytes;
                            while (readBytes > 0)
                            {
                                target.Write(buffer, 0, readBytes);
                                readBytes = source.Read(buffer, 0, (int)Math.Min(buffer.Length, entry.Length - sizeReadFromEntry));
                                sizeReadFromEntry += readBytes;
                            }

                            // Progress counts the bytes actually written, for example 3 of 4 MB
                            // gives 75.
                            sizeRead += target.Position;
                            target.Close();
                        }
                    }

                    // An archive whose entries total zero bytes would divide by zero here.
                    reportComponentProgress("Decompress", Convert.ToInt32(sizeRead * 100 / size));
                }
            }
        }

        /// <summary>
        /// Reads the config from file.
        /// </summary>
        /// <param name="folder">Name of the folder.</param>
        /// <returns></returns>
        public BackupConfigSettings ReadConfigFromFile(string folder)
        {
            return BackupConfigSettings.ReadFromFile(Path.Combine(folder, BackupResources.BackupSettingsFileName));
        }
    }
}
