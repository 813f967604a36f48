// Part of the stand-ins for the outside management library: tells whether a host name or service
// address names this machine, the only one whose services the stand-ins can answer for.
using System;
using System.Net;

namespace VideoOS.Management.Common
{
    internal static class ThisMachine
    {
        public static bool Is(string hostOrAddress)
        {
            string host = hostOrAddress != null && hostOrAddress.Contains("://") ? new Uri(hostOrAddress).Host : hostOrAddress;
            return host == "." || string.Equals(host, "localhost", StringComparison.OrdinalIgnoreCase)
                || string.Equals(host, Environment.MachineName, StringComparison.OrdinalIgnoreCase)
                || (IPAddress.TryParse(host, out IPAddress address) && IPAddress.IsLoopback(address));
        }
    }
}
