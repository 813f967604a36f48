// Stand-in for the outside management common library: one address of a registered service.
namespace VideoOS.Management.Common
{
    public class ServerAddress
    {
        public string URL { get; set; }
        public string Type { get; set; }
    }
}
