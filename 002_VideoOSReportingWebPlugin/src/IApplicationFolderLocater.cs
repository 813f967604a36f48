/*
 * Resolves an application folder path from a resource file name.
 */
namespace VideoOS.Reporting.Web.Plugin
{
    internal interface IApplicationFolderLocater
    {
        string GetApplicationFolder(string resourceFileName);
    }
}
