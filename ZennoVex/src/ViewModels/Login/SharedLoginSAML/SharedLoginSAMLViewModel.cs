/*
 * A shared-device login screen that takes only a user name and routes it to SAML sign-in.
 * SaveNewLoginInfo validates the name and asks AccountService.GetAuthParam to resolve it. It then
 * reads the AuthProvider the service exposes. A SAML provider replaces this screen with
 * SamlAuthViewModel; any other provider shows a toast and closes the screen.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.App;
using ZennoVex.ViewModels.Login.SamlAuth;
using ZennoVex.ViewModels.Login.SharedDeviceAuth;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Login.SharedLoginSAML
{
    public class SharedLoginSAMLViewModel : SharedDeviceAuthViewModel
    {
        /// <summary>
        /// Starts as an empty string rather than null, so the whitespace check always has a string
        /// to test.
        /// </summary>
        private string _loginValue = string.Empty;

        public string LoginValue
        {
            get => _loginValue;
            set
            {
                _loginValue = value;
                OnPropertyChanged(nameof(LoginValue));
            }
        }

        public ICommand SaveNewLoginInfoCommand => new LockedCommand(SaveNewLoginInfo);

        private async Task SaveNewLoginInfo()
        {
            // This check turns away a second run while one is still in progress, and it comes
            // before the try. Returning here therefore leaves IsLoading untouched.
            if (IsLoading)
            {
                return;
            }

            try
            {
                IsLoading = true;

                // The early returns below still reach the finally block, so IsLoading is cleared
                // on every path.
                if (string.IsNullOrWhiteSpace(_loginValue))
                {
                    AppStrings.PleaseEnterUsernameAndPassword.ToToast(ToastNotifier.ToastType.Info);
                    return;
                }

                // A false result means the name could not be resolved. The user gets a toast and
                // the screen stays open.
                if (!await AccountService.GetAuthParam(_loginValue))
                {
                    AppStrings.UsernameNotFound.ToToast(ToastNotifier.ToastType.Info);
                    return;
                }

                if (AccountService.AuthProvider == AuthTypes.SAML)
                {
                    // This screen is closed before the SAML screen is opened.
                    await NavigationService.CloseAsync(this, true);
                    await NavigationService.OpenAsync<SamlAuthViewModel>();
                }
                else
                {
                    AppStrings.InvalidLoginType.ToToast(ToastNotifier.ToastType.Info);
                    await NavigationService.CloseAsync(this, true);
                }
            }
            finally
            {
                IsLoading = false;
            }
        }
    }
}
