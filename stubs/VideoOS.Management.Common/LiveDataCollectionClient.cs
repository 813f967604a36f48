// Stand-in for the outside management library: the client of the data collector service on a host.
using System;

namespace VideoOS.Management.Common
{
    public class LiveDataCollectionClient
    {
        private readonly string _hostName;

        public LiveDataCollectionClient(string hostName)
        {
            _hostName = hostName;
        }

        /// <param name="instanceName">The counter instance; null for every instance.</param>
        public PerformanceCounterValue[] GetPerformanceCounterValues(string categoryName, string counterName, string instanceName, int sampleSeconds)
        {
            throw new NotImplementedException("The data collector stand-in comes with the plug-in's run issue.");
        }

        public void Close()
        {
        }

        public void Abort()
        {
        }
    }
}
