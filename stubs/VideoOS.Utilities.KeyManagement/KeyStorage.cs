// Stand-in for the outside key management library: the key store that holds the system
// configuration password and the key it protects. The store is "keystorage.json" in the state
// folder: "Key" is the encryption key protected by the system configuration password (base64, as
// the database holds it), "Password" the password saved on this machine and "Account" the account
// it was saved for.
using System;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using Newtonsoft.Json.Linq;
using Stubs;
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
            return new KeyStorage(logger);
        }
    }

    internal class KeyStorage : IKeyStorage
    {
        private const int SaltLength = 16;
        private const int HashLength = 32;

        private readonly ILog _logger;

        public KeyStorage(ILog logger)
        {
            _logger = logger;
        }

        private static string StoreFile => StubsState.PathOf("keystorage.json");

        public bool HasKey() => (string)Read()["Key"] != null;

        /// <summary>The protected key, as the database holds it.</summary>
        public byte[] GetKey()
        {
            string key = (string)Read()["Key"];
            if (key == null)
                throw new KeyStorageException(KeyStorageErrorCode.KEY_MISSING, "No encryption key is stored.");
            return Convert.FromBase64String(key);
        }

        public bool CanDecrypt(string password, byte[] key) => Unprotect(key, password) != null;

        public void SavePassword(string password, string accountName)
        {
            JObject store = Read();
            store["Password"] = password;
            store["Account"] = accountName;
            File.WriteAllText(StoreFile, store.ToString());
            _logger?.LogInfo("System configuration password saved for " + accountName + ".");
        }

        /// <summary>Protects the key with the new password (the empty one for "no password") and saves it.</summary>
        public void ChangePassword(string password, string accountName)
        {
            byte[] key = Unprotect(GetKey(), LoadPassword());
            if (key == null)
                throw new KeyStorageException(KeyStorageErrorCode.SecureStorageError, "The saved password does not decrypt the encryption key.");
            JObject store = Read();
            store["Key"] = Convert.ToBase64String(Protect(key, password));
            File.WriteAllText(StoreFile, store.ToString());
            SavePassword(password, accountName);
        }

        public bool HasPassword() => (string)Read()["Password"] != null;

        public string LoadPassword()
        {
            string password = (string)Read()["Password"];
            if (password == null)
                throw new KeyStorageException(KeyStorageErrorCode.NotFound, "No system configuration password is saved on this machine.");
            return password;
        }

        private static JObject Read() => File.Exists(StoreFile) ? JObject.Parse(File.ReadAllText(StoreFile)) : new JObject();

        /// <summary>Salt, then the key behind its hash, encrypted with a key derived from the password.</summary>
        private static byte[] Protect(byte[] key, string password)
        {
            byte[] salt = new byte[SaltLength];
            using (var random = RandomNumberGenerator.Create())
                random.GetBytes(salt);
            byte[] plain = Hash(key).Concat(key).ToArray();
            using (Aes aes = CreateAes(password, salt))
            using (ICryptoTransform encryptor = aes.CreateEncryptor())
                return salt.Concat(encryptor.TransformFinalBlock(plain, 0, plain.Length)).ToArray();
        }

        /// <summary>The key, or null when the password does not decrypt it.</summary>
        private static byte[] Unprotect(byte[] protectedKey, string password)
        {
            try
            {
                using (Aes aes = CreateAes(password, protectedKey.Take(SaltLength).ToArray()))
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    byte[] plain = decryptor.TransformFinalBlock(protectedKey, SaltLength, protectedKey.Length - SaltLength);
                    byte[] key = plain.Skip(HashLength).ToArray();
                    return plain.Length > HashLength && Hash(key).SequenceEqual(plain.Take(HashLength)) ? key : null;
                }
            }
            catch (CryptographicException)
            {
                return null;
            }
        }

        private static Aes CreateAes(string password, byte[] salt)
        {
            Aes aes = Aes.Create();
            using (var derived = new Rfc2898DeriveBytes(password, salt, 10000))
            {
                aes.Key = derived.GetBytes(32);
                aes.IV = derived.GetBytes(16);
            }
            return aes;
        }

        private static byte[] Hash(byte[] data)
        {
            using (SHA256 sha = SHA256.Create())
                return sha.ComputeHash(data);
        }
    }
}
