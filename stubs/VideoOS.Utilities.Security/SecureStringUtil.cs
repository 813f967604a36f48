// Stand-in for the outside security utilities library: SecureString helpers.
using System;
using System.Runtime.InteropServices;
using System.Security;

namespace VideoOS.Utilities.Security
{
    public static class SecureStringUtil
    {
        /// <summary>The characters the secure string holds.</summary>
        public static string DecryptSecureString(SecureString secureString)
        {
            IntPtr text = Marshal.SecureStringToGlobalAllocUnicode(secureString);
            try
            {
                return Marshal.PtrToStringUni(text, secureString.Length);
            }
            finally
            {
                Marshal.ZeroFreeGlobalAllocUnicode(text);
            }
        }
    }
}
