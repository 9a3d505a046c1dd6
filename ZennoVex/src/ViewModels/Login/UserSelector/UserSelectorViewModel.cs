/*
 * Looks up the entered user name with the account service and routes the user by the auth provider
 * it reports. SAML accounts open the SAML sign-in view model. An empty name or an unknown user
 * shows an info toast and stays here. Any other provider shows an invalid-login toast and closes
 * this view model.
 */
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Login.SamlAuth;
using ZennoVex.ViewModels.Login.SimpleAuth;
using ZennoVex.Services.App.Models.App;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Login.UserSelector
{
    public class UserSelectorViewModel : SimpleAuthViewModel
    {
        public UserSelectorViewModel()
        {
        }

        /// <summary>
        /// Each read builds a new LockedCommand around the handler.
        /// </summary>
        public ICommand ProceedAuthCommand => new LockedCommand(ProceedAuth);
        public ICommand OpenSimpleAuthCommand => new LockedCommand(OpenSimpleAuth);

        async Task ProceedAuth()
        {
            // Skips re-entry while an earlier lookup is still running; IsLoading is cleared in
            // finally even after the early returns.
            if (IsLoading)
                return;

            try
            {
                IsLoading = true;

                if (string.IsNullOrWhiteSpace(UserNameValue))
                {
                    AppStrings.PleaseEnterUsernameAndPassword.ToToast(ToastNotifier.ToastType.Info);
                    return;
                }

                // A false result means the user name was not found; AuthProvider is only read
                // after a successful lookup.
                if (!await AccountService.GetAuthParam(UserNameValue))
                {
                    AppStrings.UsernameNotFound.ToToast(ToastNotifier.ToastType.Info);
                    return;
                }

                if (AccountService.AuthProvider == AuthTypes.SAML)
                {
                    await NavigationService.OpenAsync<SamlAuthViewModel>();
                    return;
                }

                // Any provider other than SAML lands here and falls back by closing this view
                // model.
                AppStrings.InvalidLoginType.ToToast(ToastNotifier.ToastType.Info);
                await OpenSimpleAuth();
            }
            finally
            {
                IsLoading = false;
            }
        }

        async Task OpenSimpleAuth()
        {
            await NavigationService.CloseAsync(this);
        }
    }
}
