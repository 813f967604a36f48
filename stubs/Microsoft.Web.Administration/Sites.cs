// Stand-in for IIS's administration library: the web sites and their applications.
using System;

namespace Microsoft.Web.Administration
{
    public class SiteCollection
    {
        public Site this[string name] => throw new NotImplementedException();
    }

    public class Site
    {
        public ObjectState State => throw new NotImplementedException();

        public ApplicationCollection Applications => throw new NotImplementedException();

        public ObjectState Start()
        {
            throw new NotImplementedException();
        }

        public ObjectState Stop()
        {
            throw new NotImplementedException();
        }
    }

    public class ApplicationCollection
    {
        public WebApplication this[string path] => throw new NotImplementedException();
    }

    public class WebApplication
    {
        public string ApplicationPoolName => throw new NotImplementedException();
    }
}
