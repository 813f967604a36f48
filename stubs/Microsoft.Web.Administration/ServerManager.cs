// Stand-in for IIS's administration library: the web sites, their applications and the
// application pools of this machine.
using System;

namespace Microsoft.Web.Administration
{
    public enum ObjectState
    {
        Starting,
        Started,
        Stopping,
        Stopped,
        Unknown
    }

    public enum ProcessModelIdentityType
    {
        LocalSystem,
        LocalService,
        NetworkService,
        SpecificUser,
        ApplicationPoolIdentity
    }

    public class ServerManager : IDisposable
    {
        public SiteCollection Sites => throw new NotImplementedException();

        public ApplicationPoolCollection ApplicationPools => throw new NotImplementedException();

        public void Dispose()
        {
        }
    }
}
