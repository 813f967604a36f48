// Stand-in for the outside security utilities library: the rules a new password must meet.
using System;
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
        public PasswordValidationResult ValidateNewPassword(SecureString password, SecureString repeatedPassword)
        {
            throw new NotImplementedException();
        }
    }
}
