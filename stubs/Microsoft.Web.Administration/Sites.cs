// Stand-in for IIS's administration library: the web sites and their applications.
using Newtonsoft.Json.Linq;

namespace Microsoft.Web.Administration
{
    public class SiteCollection
    {
        private readonly ServerManager _serverManager;
        private readonly JObject _sites;

        internal SiteCollection(ServerManager serverManager, JObject sites)
        {
            _serverManager = serverManager;
            _sites = sites;
        }

        /// <summary>The site of that name, or null when there is none.</summary>
        public Site this[string name] => _sites[name] is JObject site ? new Site(_serverManager, site) : null;
    }

    public class Site
    {
        private readonly ServerManager _serverManager;
        private readonly JObject _site;

        internal Site(ServerManager serverManager, JObject site)
        {
            _serverManager = serverManager;
            _site = site;
        }

        public ObjectState State => ServerManager.StateOf(_site);

        public ApplicationCollection Applications => new ApplicationCollection((JObject)_site["Applications"]);

        /// <summary>
        /// Start and Stop only write the requested state into the site's entry in iis.json, save
        /// the file and return that state, and State reads it back from there; unlike IIS, no
        /// running site is started, stopped or queried.
        /// </summary>
        public ObjectState Start() => SetState(ObjectState.Started);

        public ObjectState Stop() => SetState(ObjectState.Stopped);

        private ObjectState SetState(ObjectState state)
        {
            _site["State"] = state.ToString();
            _serverManager.Save();
            return state;
        }
    }

    public class ApplicationCollection
    {
        private readonly JObject _applications;

        internal ApplicationCollection(JObject applications)
        {
            _applications = applications;
        }

        /// <summary>The application at that path, or null when there is none.</summary>
        public WebApplication this[string path] => _applications[path] is JObject application ? new WebApplication(application) : null;
    }

    public class WebApplication
    {
        private readonly JObject _application;

        internal WebApplication(JObject application)
        {
            _application = application;
        }

        public string ApplicationPoolName => (string)_application["ApplicationPool"];
    }
}
