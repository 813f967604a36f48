// Stand-in for the outside failover configurator's events namespace, which the program imports
// but does not use.
namespace VideoOS.Server.Failover.Events
{
    internal static class NamespaceMarker
    {
    }
}
