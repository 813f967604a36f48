// Stand-in for IIS's administration library: the web sites, their applications and the
// application pools of this machine, read from "iis.json" in the state folder ("Sites": by name,
// each with "State" and "Applications" by path, each naming its "ApplicationPool";
// "ApplicationPools": by name, each with "State", "IdentityType" and "UserName"). Starting or
// stopping a site and recycling a pool are written back to that file.
using System;
using System.IO;
using Newtonsoft.Json.Linq;
using Stubs;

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
        private readonly JObject _configuration = JObject.Parse(File.ReadAllText(StubsState.PathOf("iis.json")));

        public ServerManager()
        {
            Sites = new SiteCollection(this, (JObject)_configuration["Sites"]);
            ApplicationPools = new ApplicationPoolCollection(this, (JObject)_configuration["ApplicationPools"]);
        }

        public SiteCollection Sites { get; }

        public ApplicationPoolCollection ApplicationPools { get; }

        public void Dispose()
        {
        }

        internal static ObjectState StateOf(JObject element) =>
            Enum.TryParse((string)element["State"], out ObjectState state) ? state : ObjectState.Unknown;

        internal void Save() => File.WriteAllText(StubsState.PathOf("iis.json"), _configuration.ToString());
    }
}
