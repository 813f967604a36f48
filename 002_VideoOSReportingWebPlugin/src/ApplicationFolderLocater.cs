/*
 * Finds the folder that holds a given resource file. It first tries the directory of the executing
 * assembly, and only when the file is not there does it fall back to the app domain's base
 * directory or its relative search path.
 */
using System;
using System.IO;
using System.Reflection;

namespace VideoOS.Reporting.Web.Plugin
{
    /// <summary>
    /// When needed returns the application folder
    /// </summary>
    internal class ApplicationFolderLocater : IApplicationFolderLocater
    {
        /// <summary>
        /// Gets the application folder.
        /// </summary>
        /// <param name="resourceFileName">Name of the resource file.</param>
        /// <returns></returns>
        public string GetApplicationFolder(string resourceFileName)
        {
            string appFolder = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            if (!File.Exists(Path.Combine(appFolder, resourceFileName)))
            {
                // The fallback does not check that the file exists. A rooted RelativeSearchPath is
                // used as it is, while a relative one is resolved against BaseDirectory; for
                // example, a base of C:\site\ and "bin" give C:\site\bin.
                appFolder = AppDomain.CurrentDomain.BaseDirectory;
                if (AppDomain.CurrentDomain.RelativeSearchPath != null && AppDomain.CurrentDomain.RelativeSearchPath.Length > 0)
                {
                    if (Path.IsPathRooted(AppDomain.CurrentDomain.RelativeSearchPath))
                    { //rooted path like c:\ProgramFiles
                        appFolder = AppDomain.CurrentDomain.RelativeSearchPath;
                    }
                    else
                    {
                        appFolder = new DirectoryInfo(Path.Combine(appFolder, AppDomain.CurrentDomain.RelativeSearchPath)).FullName;
                    }
                }
            }
            return appFolder;
        }
    }
}
