// Stand-in for the outside security utilities library: SecureString helpers.
using System;
using System.Security;

namespace VideoOS.Utilities.Security
{
    public static class SecureStringUtil
    {
        public static string DecryptSecureString(SecureString secureString)
        {
            throw new NotImplementedException();
        }
    }
}
