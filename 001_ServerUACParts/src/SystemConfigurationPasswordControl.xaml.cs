using System.Windows;

namespace Server.UACParts
{
    public partial class SystemConfigurationPasswordControl
    {
        // A PasswordBox does not bind its password, so each change is handed to the view model
        // here.
        private void PwdPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is SystemConfigurationPasswordViewModel viewModel)
                viewModel.Password = pwdPassword.SecurePassword;
        }

        private void PwdRepeatedPassword_PasswordChanged(object sender, RoutedEventArgs e)
        {
            if (DataContext is SystemConfigurationPasswordViewModel viewModel)
                viewModel.RepeatedPassword = pwdRepeatedPassword.SecurePassword;
        }
    }
}
