// Stand-in for the outside key management library: the key store that holds the system
// configuration password and the key it protects.
using System;
using VideoOS.Diagnostics.Logging;
using VideoOS.Utilities.Database;

namespace VideoOS.Utilities.KeyManagement
{
    public interface IKeyStorage
    {
        bool HasKey();
        byte[] GetKey();
        bool CanDecrypt(string password, byte[] key);
        void SavePassword(string password, string accountName);
        void ChangePassword(string password, string accountName);
        bool HasPassword();
        string LoadPassword();
    }

    public static class KeyStorageFactory
    {
        public static IKeyStorage CreateKeyStorage(string company, ISqlConnectionManager sqlConnectionManager, ILog logger)
        {
            throw new NotImplementedException();
        }
    }
}
