// Stand-in for IIS's administration library: the application pools and their identities.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Microsoft.Web.Administration
{
    public class ApplicationPoolCollection : IEnumerable<ApplicationPool>
    {
        public ApplicationPool this[string name] => throw new NotImplementedException();

        public IEnumerator<ApplicationPool> GetEnumerator()
        {
            throw new NotImplementedException();
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class ApplicationPool
    {
        public ApplicationPoolProcessModel ProcessModel => throw new NotImplementedException();

        public ObjectState Recycle()
        {
            throw new NotImplementedException();
        }
    }

    public class ApplicationPoolProcessModel
    {
        public ProcessModelIdentityType IdentityType => throw new NotImplementedException();

        public string UserName => throw new NotImplementedException();
    }
}
