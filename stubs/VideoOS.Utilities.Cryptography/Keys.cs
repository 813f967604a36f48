// Stand-in for the outside cryptography utilities library: the site's licence key, set by the caller.
namespace VideoOS.Utilities.Cryptography
{
    public static class Keys
    {
        public static string SiteSpecificPrivatePublicKey { get; set; }
    }
}
