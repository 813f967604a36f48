// Stand-in for the outside server administration library: IIS site paths and control.
using System;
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
            throw new NotImplementedException();
        }
    }
}
