// Stand-in for the outside server administration library: IIS site paths and control. Control
// stops and/or starts the server's web site (the registry value WebSiteName of the installation)
// through the IIS stand-in.
using System;
using Microsoft.Web.Administration;
using Microsoft.Win32;
using VideoOS.Diagnostics.Logging;

namespace VideoOS.Server.Admin.Utilities
{
    public enum IisAction
    {
        Start,
        Stop,
        Restart
    }

    public class IisHelper
    {
        private readonly ILog _logger;

        public IisHelper(ILog logger)
        {
            _logger = logger;
        }

        public static long ConfiguredWebSiteId => throw new NotImplementedException();

        public string GetPhysicalPath(long siteId, string applicationPath)
        {
            throw new NotImplementedException();
        }

        public void Control(IisAction action)
        {
            string siteName = Registry.GetValue(@"HKEY_LOCAL_MACHINE\SOFTWARE\VideoOS\Installation\Server", "WebSiteName", null) as string;
            using (var serverManager = new ServerManager())
            {
                Site site = serverManager.Sites[siteName];
                if (action != IisAction.Start)
                    site.Stop();
                if (action != IisAction.Stop)
                    site.Start();
            }
            _logger.LogInfo($"IIS: {action} of {siteName} done.");
        }
    }
}
