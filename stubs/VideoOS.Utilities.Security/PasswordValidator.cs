// Stand-in for the outside security utilities library: the rules a new password must meet.
using System.Linq;
using System.Security;

namespace VideoOS.Utilities.Security
{
    public enum PasswordValidationResult
    {
        Success,
        RepeatedPasswordMismatch,
        PasswordEmpty,
        PasswordTooShort,
        PasswordTooLong,
        PasswordMissingDigit,
        PasswordMissingNonDigit,
        PasswordIncompatibleCharacters
    }

    public class PasswordValidator
    {
        private const int MinimumLength = 8;
        private const int MaximumLength = 64;

        /// <summary>
        /// A new password has 8 to 64 printable ASCII characters, at least one digit and one other
        /// character, and the repeat matches it.
        /// </summary>
        public PasswordValidationResult ValidateNewPassword(SecureString password, SecureString repeatedPassword)
        {
            string text = SecureStringUtil.DecryptSecureString(password);
            if (text.Length == 0)
                return PasswordValidationResult.PasswordEmpty;
            if (text != SecureStringUtil.DecryptSecureString(repeatedPassword))
                return PasswordValidationResult.RepeatedPasswordMismatch;
            if (text.Length < MinimumLength)
                return PasswordValidationResult.PasswordTooShort;
            if (text.Length > MaximumLength)
                return PasswordValidationResult.PasswordTooLong;
            if (text.Any(c => c < ' ' || c > '~'))
                return PasswordValidationResult.PasswordIncompatibleCharacters;
            if (!text.Any(char.IsDigit))
                return PasswordValidationResult.PasswordMissingDigit;
            if (text.All(char.IsDigit))
                return PasswordValidationResult.PasswordMissingNonDigit;
            return PasswordValidationResult.Success;
        }
    }
}
