// Stand-in for the outside integration library's data protection provider (handed to the failover wizard).
namespace VideoOS.Common.Integration.Security
{
    public class DPAPIProtectionProvider
    {
    }
}
