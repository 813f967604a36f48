/*
 * Calls the password view model's non-public checks through reflection: Apply invokes a named
 * method with no arguments, and Change sets both secure passwords, runs the change check and
 * returns the error message it left. The first constructor argument selects enter mode when true
 * and change mode when false, and each test builds its key storage after any edits to the state.
 */
using System.IO;
using System.Net;
using System.Reflection;
using System.Security;
using Newtonsoft.Json.Linq;
using Server.UACParts;
using Server.UACParts.Properties;
using VideoOS.Common.Integration;
using VideoOS.Utilities.KeyManagement;
using Xunit;

namespace Tests.UACParts
{
    /// <summary>
    /// The view model behind SETSYSTEMRECOVERYPASSWORD and CHANGESYSTEMRECOVERYPASSWORD, against the
    /// sample key store (its key is protected by StoredPassword). ApplyCommand names a WPF message
    /// box, which Mono cannot load, so the checks behind it are called directly.
    /// </summary>
    [Collection("StandInState")]
    public class SystemConfigurationPasswordTests
    {
        /// <summary>
        /// The password the sample key decrypts with, as the change tests assert before and after
        /// each change.
        /// </summary>
        private const string StoredPassword = "Recovery2024";

        [Fact]
        public void EnterMode_SavesOnlyThePasswordThatDecryptsTheKey()
        {
            using (var state = new StandInState())
            {
                string store = Path.Combine(state.Folder, "keystorage.json");
                JObject stored = JObject.Parse(File.ReadAllText(store));
                // Removing the saved password makes HasPassword false, so the later save is the
                // only way one appears.
                stored.Remove("Password");
                File.WriteAllText(store, stored.ToString());
                IKeyStorage keyStorage = CreateKeyStorage();
                using (var viewModel = new SystemConfigurationPasswordViewModel(true, keyStorage, "TestAccount", Logger))
                {
                    viewModel.Password = Secure("Wrong2024");
                    // A password that cannot decrypt the key returns false, sets the
                    // incorrect-password message and saves nothing.
                    Assert.False((bool)Apply(viewModel, "ValidateAndEnterPassword"));
                    Assert.Equal(Resources.DialogSystemConfigurationIncorrectPassword, viewModel.ErrorMessage);
                    Assert.False(keyStorage.HasPassword());

                    viewModel.Password = Secure(StoredPassword);
                    Assert.True((bool)Apply(viewModel, "ValidateAndEnterPassword"));
                    // The correct password is saved and reads back unchanged.
                    Assert.Equal(StoredPassword, keyStorage.LoadPassword());
                }
            }
        }

        [Fact]
        public void ChangeMode_ValidatesThenChangesOrRemovesThePassword()
        {
            using (new StandInState())
            {
                IKeyStorage keyStorage = CreateKeyStorage();
                using (var viewModel = new SystemConfigurationPasswordViewModel(false, keyStorage, "TestAccount", Logger))
                {
                    // Mismatched entries and a too-short password each leave their own message and
                    // no success.
                    Assert.Equal(Resources.NewPasswordPasswordsDoNotMatch, Change(viewModel, "NewPass2025", "NewPass2026"));
                    Assert.Equal(Resources.NewPasswordTooShort, Change(viewModel, "Pass1", "Pass1"));
                    Assert.False(viewModel.IsSuccess);

                    Assert.Equal(string.Empty, Change(viewModel, "NewPass2025", "NewPass2025"));
                    Assert.True(viewModel.IsSuccess);
                    // A successful change leaves no error and re-protects the key, so the new
                    // password decrypts it and the old one no longer does.
                    Assert.True(keyStorage.CanDecrypt("NewPass2025", keyStorage.GetKey()));
                    Assert.False(keyStorage.CanDecrypt(StoredPassword, keyStorage.GetKey()));

                    // With DoNotUsePassword set, the typed pair is not used; the key afterwards
                    // decrypts with the empty password.
                    viewModel.DoNotUsePassword = true;
                    Assert.Equal(string.Empty, Change(viewModel, "Ignored2025", "Ignored2025"));
                    Assert.True(keyStorage.CanDecrypt(string.Empty, keyStorage.GetKey()));
                }
            }
        }

        [Fact]
        public void ChangeMode_SavedPasswordThatNoLongerDecryptsTheKey_SaysOldPasswordDoesNotMatch()
        {
            using (new StandInState())
            {
                IKeyStorage keyStorage = CreateKeyStorage();
                // A saved password that does not decrypt the key takes the place of the old one,
                // so the change is refused and the key keeps StoredPassword.
                keyStorage.SavePassword("Other2024", "TestAccount");
                using (var viewModel = new SystemConfigurationPasswordViewModel(false, keyStorage, "TestAccount", Logger))
                {
                    Assert.Equal(Resources.DialogSystemConfigurationChangePasswordInvalid, Change(viewModel, "NewPass2025", "NewPass2025"));
                    Assert.False(viewModel.IsSuccess);
                    Assert.True(keyStorage.CanDecrypt(StoredPassword, keyStorage.GetKey()));
                }
            }
        }

        private static ILogExt Logger => new LoggerProvider(OemResources.Instance.Server).Logger;

        /// <summary>
        /// Created for the company name with no SQL connection manager.
        /// </summary>
        private static IKeyStorage CreateKeyStorage() => KeyStorageFactory.CreateKeyStorage(OemResources.Instance.SmartClient.Company, null, Logger);

        /// <summary>
        /// NetworkCredential turns plain text into the SecureString the view model's properties
        /// take.
        /// </summary>
        private static SecureString Secure(string text) => new NetworkCredential(string.Empty, text).SecurePassword;

        private static string Change(SystemConfigurationPasswordViewModel viewModel, string password, string repeatedPassword)
        {
            viewModel.Password = Secure(password);
            viewModel.RepeatedPassword = Secure(repeatedPassword);
            Apply(viewModel, "ValidateAndChangePassword");
            return viewModel.ErrorMessage;
        }

        /// <summary>
        /// The method must be a non-public instance method without parameters;
        /// ValidateAndEnterPassword's result comes back as a boxed bool.
        /// </summary>
        private static object Apply(SystemConfigurationPasswordViewModel viewModel, string check) =>
            typeof(SystemConfigurationPasswordViewModel).GetMethod(check, BindingFlags.NonPublic | BindingFlags.Instance).Invoke(viewModel, null);
    }
}
