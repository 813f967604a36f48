// Stand-in for the outside management library: asks a failover server for its state. The failover
// servers are the entries of "FailoverServers.xml" in the stand-in state folder,
//   <FailoverServers><FailoverServer Host="..." ConnectStatus="..." Status="..." WatchingState="..." /></FailoverServers>
// A host without an entry fails as an unreachable endpoint does.
using System;
using System.Linq;
using System.ServiceModel;
using System.Xml.Linq;
using Stubs;

namespace VideoOS.Management.Common
{
    public static class FailoverWebService
    {
        public static FailoverServiceStatus GetFailoverStatus(string hostName)
        {
            var server = XDocument.Load(StubsState.PathOf("FailoverServers.xml")).Root.Elements("FailoverServer")
                .FirstOrDefault(element => string.Equals((string)element.Attribute("Host"), hostName, StringComparison.OrdinalIgnoreCase));
            if (server == null)
            {
                throw new EndpointNotFoundException("No failover server is listening on '" + hostName + "'.");
            }
            return new FailoverServiceStatus
            {
                ConnectStatus = (string)server.Attribute("ConnectStatus"),
                Status = (string)server.Attribute("Status"),
                WatchingState = (string)server.Attribute("WatchingState")
            };
        }
    }

    /// <summary>The failover server's states, by name.</summary>
    public class FailoverServiceStatus
    {
        public string ConnectStatus { get; set; }
        public string Status { get; set; }
        public string WatchingState { get; set; }
    }
}
