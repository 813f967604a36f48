/*
 * A named server entry with an Included flag and a StateField string.
 */
namespace VideoOS.Reporting.Web.Plugin.Business.Model
{
    public class ServerData
    {
        public bool Included { get; set; }

        public string Name { get; set; }

        public string StateField { get; set; }
    }
}
