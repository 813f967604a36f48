// Stand-in for the outside server administration library: registration of the services' clients
// with the identity server.
using System;
using System.Threading.Tasks;

namespace VideoOS.Server.Admin
{
    public static class RegistrationService
    {
        /// <summary>Registers the clients; gives the number still not registered.</summary>
        public static Task<int> RegisterAllClients(int? expectedMissing)
        {
            throw new NotImplementedException();
        }
    }
}
