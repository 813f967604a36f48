/*
 * A WinForms dialog that hosts a WPF control. Its view model either checks an existing system
 * configuration password against the stored key, or sets a new password, or removes it. The form
 * wires the WPF buttons to help and to its DialogResult, and the caller assigns ViewModel after
 * construction. ApplyCommand picks the flow from ShowEnterExistingPassword. Entering checks the
 * password against key storage and saves it for the account. Changing asks for confirmation,
 * validates the new pair unless passwords are turned off, then calls ChangePassword. Results are
 * published through IsSuccess and ErrorMessage.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Security;
using System.Windows;
using VideoOS.Common.Controls;

namespace Server.UACParts
{
    public partial class SystemConfigurationPasswordForm : HelpForm
    {
        /// <summary>
        /// The view model lives as the DataContext of the hosted WPF control. The getter returns
        /// null when the DataContext is missing or of another type.
        /// </summary>
        public SystemConfigurationPasswordViewModel ViewModel
        {
            get => _wpfControl.DataContext as SystemConfigurationPasswordViewModel;
            set => _wpfControl.DataContext = value;
        }
        
        /// <summary>
        /// Created in the constructor and never replaced, so ViewModel reads and writes the same
        /// DataContext for the whole life of the form.
        /// </summary>
        private SystemConfigurationPasswordControl _wpfControl;
        
        public SystemConfigurationPasswordForm()
        {
            InitializeComponent();
            _wpfControl = new SystemConfigurationPasswordControl();
            _wpfControl.InitializeComponent();

            _wpfControl.btnHelp.Click += (s, e) => { ShowHelp(); };
            // Close reports OK whatever the view model's IsSuccess says, and a caller has to read
            // IsSuccess to learn whether anything was applied. Setting DialogResult on a modal
            // form closes it.
            _wpfControl.btnClose.Click += (s, e) => { DialogResult = System.Windows.Forms.DialogResult.OK; };
            _wpfControl.btnCancel.Click += (s, e) => { DialogResult = System.Windows.Forms.DialogResult.Cancel; };

            // The WPF control only becomes visible once it is attached to the designer's
            // ElementHost, and its buttons are wired before that.
            elementHost1.Child = _wpfControl;
        }
    }

    public partial class SystemConfigurationPasswordControl : System.Windows.Controls.UserControl
    {
        public SystemConfigurationPasswordControl()
        {
            InitializeComponent();
        }
    }

    public class SystemConfigurationPasswordViewModel : VideoOS.UI.Common.WPF.Utils.MvvmHelpers.ViewModelBase, IDisposable
    {
        /// <summary>
        /// Shared placeholder for "no password". Both password properties start as this instance
        /// and fall back to it whenever passwords are turned off. Its length of 0 is what
        /// ValidateAndEnterPassword treats as empty.
        /// </summary>
        private readonly SecureString _emptySecureString = new SecureString();

        private ILogExt _logger;
        private VideoOS.Utilities.KeyManagement.IKeyStorage _keyStorage;
        private string _accountName;
        private bool _isSuccess;
        private string _errorMessage;
        private SecureString _password;
        private SecureString _repeatedPassword;
        private bool _doNotUsePassword;
        private bool _disposedValue;

        public bool IsSuccess
        {
            get => _isSuccess;
            set => SetProperty(ref _isSuccess, value);
        }

        public string ErrorMessage
        {
            get => _errorMessage;
            set => SetProperty(ref _errorMessage, value);
        }

        /// <summary>
        /// Fixed at construction; ApplyCommand uses it to choose between the enter-existing flow
        /// and the change flow.
        /// </summary>
        public bool ShowEnterExistingPassword { get; }
        
        public SecureString Password
        {
            get => _password;
            set
            {
                // While DoNotUsePassword is set, any incoming value is swapped for the empty
                // placeholder, so typing into a box with the option on stores length 0.
                SecureString val = DoNotUsePassword ? _emptySecureString : value;
                SetProperty(ref _password, val);

                // Each edit clears the last error so an old message does not stay next to changed
                // input.
                ErrorMessage = string.Empty;
            }
        }

        public SecureString RepeatedPassword
        {
            get => _repeatedPassword;
            set
            {
                SecureString val = DoNotUsePassword ? _emptySecureString : value;
                SetProperty(ref _repeatedPassword, val);

                ErrorMessage = string.Empty;
            }
        }

        public bool DoNotUsePassword
        {
            get => _doNotUsePassword;
            set
            {
                // Turning the option on replaces both entries with the empty placeholder. Turning
                // it off does not bring the old entries back, so the user has to type them again.
                if (value)
                {
                    ClearPasswordEntries();
                }

                SetProperty(ref _doNotUsePassword, value);  

                ErrorMessage = string.Empty;
            }
        }

        public System.Windows.Input.ICommand ApplyCommand { get; }

        public SystemConfigurationPasswordViewModel(bool showEnterExistingPassword, VideoOS.Utilities.KeyManagement.IKeyStorage keyStorage, string accountName, ILogExt logger)
        {
            // All three dependencies are required; a null for any of them throws before the
            // command is built.
            _keyStorage = keyStorage ?? throw new ArgumentNullException(nameof(keyStorage));
            _accountName = accountName ?? throw new ArgumentNullException(nameof(accountName));
            _logger = logger ?? throw new ArgumentNullException(nameof(logger));

            ShowEnterExistingPassword = showEnterExistingPassword;

            _password = _emptySecureString;
            _repeatedPassword = _emptySecureString;

            // The enter flow assigns IsSuccess from the check, so a failed attempt sets it back to
            // false. The change flow runs only after the user answers Yes, and the warning shown
            // is about no encryption when passwords are turned off. That flow sets IsSuccess only
            // when it succeeds.
            ApplyCommand = new VideoOS.UI.Common.WPF.Utils.MvvmHelpers.DelegateCommand(_ =>
            {
                if (ShowEnterExistingPassword)
                {
                    IsSuccess = ValidateAndEnterPassword();
                }
                else if (System.Windows.MessageBox.Show(_doNotUsePassword ? Properties.Resources.DialogSystemConfigurationConfirmNoEncryption : Properties.Resources.DialogSystemConfigurationConfirmChangePassword, Properties.Resources.DialogSystemConfigurationCaption, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
                {
                    ValidateAndChangePassword();
                }
            });
        }
        
        /// <summary>
        /// With passwords turned off, an empty entry passes the first check and is then tested
        /// against the stored key like any other value. A password is accepted only when storage
        /// holds a key and CanDecrypt succeeds with the plain text; the password is then saved for
        /// the account.
        /// </summary>
        private bool ValidateAndEnterPassword()
        {
            if (Password.Length == 0 && !_doNotUsePassword)
            {
                ErrorMessage = Properties.Resources.PasswordEmpty;
                return false;
            }

            try
            {
                if (_keyStorage.HasKey())
                {
                    var key = _keyStorage.GetKey();

                    // The SecureString is turned into plain text twice: once for the check and
                    // once for saving.
                    if (_keyStorage.CanDecrypt(VideoOS.Utilities.Security.SecureStringUtil.DecryptSecureString(Password), key))
                    {
                        
                        _keyStorage.SavePassword(VideoOS.Utilities.Security.SecureStringUtil.DecryptSecureString(Password), _accountName);
                        _logger.LogInfo("Successfully entered system configuration password.");

                        return true;
                    }

                    _logger.LogError(FormattableString.Invariant($"Failed to set password. Password is invalid"));
                    ErrorMessage = Properties.Resources.DialogSystemConfigurationIncorrectPassword;
                    return false;
                }
                else
                {
                    _logger.LogError(FormattableString.Invariant($"Failed to set password. Could not find the encryption key in the database in order to validate password."));
                    // A missing key gives only the generic message, which points the user to the
                    // log file.
                    ErrorMessage = GenericErrorMessage;
                    return false;
                }
            }
            catch (VideoOS.Utilities.KeyManagement.KeyStorageException e)
            {
                // Storage failures are logged with their error type and the full exception, while
                // the user sees only the generic log-file message.
                _logger.LogError(FormattableString.Invariant($"Failed to set password: {e.ErrorType}{Environment.NewLine}{e}"));
                ErrorMessage = GenericErrorMessage;
                return false;
            }
        }

        /// <summary>
        /// When passwords are turned off, validation of the new pair is skipped entirely. The empty
        /// placeholder then goes to ChangePassword, and the log line records that as a removal.
        /// </summary>
        private void ValidateAndChangePassword()
        {
            if (!_doNotUsePassword)
            {
                var validationResult = new VideoOS.Utilities.Security.PasswordValidator().ValidateNewPassword(Password, RepeatedPassword);

                if (validationResult != VideoOS.Utilities.Security.PasswordValidationResult.Success)
                {
                    // A result other than Success, such as RepeatedPasswordMismatch, is turned
                    // into a message and stops the flow before storage is touched.
                    ErrorMessage = ToErrorMessage(validationResult);
                    return;
                }
            }

            try
            {
                _keyStorage.ChangePassword(VideoOS.Utilities.Security.SecureStringUtil.DecryptSecureString(Password), _accountName);
                _logger.LogInfo(string.Format(CultureInfo.InvariantCulture, "Successfully {0} system configuration password.", DoNotUsePassword ? "removed" : "changed"));
            }
            catch (VideoOS.Utilities.KeyManagement.KeyStorageException e)
            {
                _logger.LogError(FormattableString.Invariant($"Failed to change password: {e.ErrorType}{Environment.NewLine}{e}"));

                // The key is probably missing because the user to storage key is not correct,
                // so we also show 'old password does not match' in the case something went wrong when getting the key.
                if (e.ErrorType == VideoOS.Utilities.KeyManagement.KeyStorageErrorCode.NotFound || e.ErrorType == VideoOS.Utilities.KeyManagement.KeyStorageErrorCode.SecureStorageError)
                {
                    ErrorMessage = Properties.Resources.DialogSystemConfigurationChangePasswordInvalid;
                }
                else
                {
                    ErrorMessage = GenericErrorMessage;
                }

                return;
            }

            // Reached only when ChangePassword returned without throwing; this path never sets
            // IsSuccess back to false.
            IsSuccess = true;
        }

        /// <summary>
        /// Computed each time it is read, from the logger's current log file path, so the message
        /// always names where the details were written.
        /// </summary>
        private string GenericErrorMessage => string.Format(CultureInfo.CurrentCulture, Properties.Resources.DialogSystemConfigurationLogDetails, _logger.LogFilePath);

        private void ClearPasswordEntries()
        {
            Password = _emptySecureString;
            RepeatedPassword = _emptySecureString;
        }

        /// <summary>
        /// Missing-digit and missing-non-digit results share the complexity message.
        /// IncompatibleCharacters and any value not listed map to NewPasswordInvalid. Success maps
        /// to an empty string.
        /// </summary>
        private static string ToErrorMessage(VideoOS.Utilities.Security.PasswordValidationResult result) => result switch
        {
            VideoOS.Utilities.Security.PasswordValidationResult.Success => string.Empty,
            VideoOS.Utilities.Security.PasswordValidationResult.RepeatedPasswordMismatch => Properties.Resources.NewPasswordPasswordsDoNotMatch,
            VideoOS.Utilities.Security.PasswordValidationResult.PasswordEmpty => Properties.Resources.PasswordEmpty,
            VideoOS.Utilities.Security.PasswordValidationResult.PasswordTooShort => Properties.Resources.NewPasswordTooShort,
            VideoOS.Utilities.Security.PasswordValidationResult.PasswordTooLong => Properties.Resources.NewPasswordTooLong,
            VideoOS.Utilities.Security.PasswordValidationResult.PasswordMissingDigit or VideoOS.Utilities.Security.PasswordValidationResult.PasswordMissingNonDigit => Properties.Resources.NewPasswordDoesNotMeetComplexityPolicy,
            VideoOS.Utilities.Security.PasswordValidationResult.PasswordIncompatibleCharacters => Properties.Resources.NewPasswordInvalid,
            _ => Properties.Resources.NewPasswordInvalid,
        };

        /// <summary>
        /// The _disposedValue guard means the shared placeholder is released only once, however
        /// many times Dispose runs.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                _emptySecureString.Dispose();
             
                _disposedValue = true;
            }
        }

        ~SystemConfigurationPasswordViewModel()
        {
            Dispose(disposing: false);
        }

        public void Dispose()
        {
            Dispose(disposing: true);
            // After an explicit Dispose the finalizer is suppressed, so it does not run a second
            // pass.
            GC.SuppressFinalize(this);
        }
    }
}
