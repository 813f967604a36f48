// Stand-in for IIS's administration library: the application pools and their identities.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json.Linq;

namespace Microsoft.Web.Administration
{
    public class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        private readonly ServerManager _serverManager;
        private readonly JObject _pools;

        internal ApplicationPoolCollection(ServerManager serverManager, JObject pools)
        {
            _serverManager = serverManager;
            _pools = pools;
        }

        /// <summary>The pool of that name, or null when there is none.</summary>
        public ApplicationPool this[string name] => _pools[name] is JObject pool ? new ApplicationPool(_serverManager, pool) : null;

        public IEnumerator<ApplicationPool> GetEnumerator()
        {
            return _pools.Properties().Select(pool => new ApplicationPool(_serverManager, (JObject)pool.Value)).GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ApplicationPool
    {
        private readonly ServerManager _serverManager;
        private readonly JObject _pool;

        internal ApplicationPool(ServerManager serverManager, JObject pool)
        {
            _serverManager = serverManager;
            _pool = pool;
        }

        public ApplicationPoolProcessModel ProcessModel => new ApplicationPoolProcessModel(_pool);

        /// <summary>New worker processes take over; the time of the recycle is noted in the pool's "Recycled".</summary>
        public ObjectState Recycle()
        {
            _pool["Recycled"] = DateTime.Now.ToString("o");
            _serverManager.Save();
            return ServerManager.StateOf(_pool);
        }
    }

    public class ApplicationPoolProcessModel
    {
        private readonly JObject _pool;

        internal ApplicationPoolProcessModel(JObject pool)
        {
            _pool = pool;
        }

        public ProcessModelIdentityType IdentityType =>
            Enum.TryParse((string)_pool["IdentityType"], out ProcessModelIdentityType identityType) ? identityType : ProcessModelIdentityType.ApplicationPoolIdentity;

        /// <summary>The account of a pool that runs as a specific user; empty otherwise.</summary>
        public string UserName => (string)_pool["UserName"] ?? string.Empty;
    }
}
