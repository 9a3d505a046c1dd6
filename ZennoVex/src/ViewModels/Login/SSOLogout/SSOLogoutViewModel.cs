/*
 * Starts logging out as soon as it is constructed: it reads the current user name, stops session
 * handling and calls TryToLogout, which publishes the account service's logout URL through
 * LogoutUrl for binding. With no user name it launches the login flow instead. If no logout URL is
 * available, it offers a retry, and on cancel it opens the main page at the user's start module.
 * Any exception is tracked and also leads to the login flow.
 */
using System;
using Splat;
using Acr.UserDialogs;
using Xamarin.Forms;
using ZennoVex.Extensions;
using ZennoVex.Resources;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.ViewModels.Login.SSOLogout
{
    public class SSOLogoutViewModel : BaseViewModel
    {
        public SSOLogoutViewModel()
        {
            BarTitle = AppStrings.Logout;

            // Null when there is no profile; TryToLogout treats null like an empty name and goes
            // straight to the login flow.
            _userName = _userProfileService.Profile?.UserName;

            UserProfileService.StopHandleSession();

            TryToLogout();
        }

        private readonly IUserProfileService _userProfileService = Splat.Locator.Current.GetService<IUserProfileService>();
        private string _logoutUrl = string.Empty;

        public string LogoutUrl 
        {
            // An empty backing value is never returned; bindings get a fixed placeholder URL
            // instead.
            get => string.IsNullOrEmpty(_logoutUrl)? "https://www.EmptyUrl": _logoutUrl;
            set
            {
                _logoutUrl = value;
                // Only non-empty assignments raise a change notification, so clearing the URL
                // leaves bound views on the last one.
                if (!string.IsNullOrEmpty(_logoutUrl))
                    OnPropertyChanged();
            }
        }

        private string _userName = string.Empty;

        /// <summary>
        /// Runs from the constructor without being awaited, so every exception must be caught here;
        /// IsLoading is cleared in finally on every path.
        /// </summary>
        async void TryToLogout()
        {
            try
            {
                IsLoading = true;

                if (string.IsNullOrWhiteSpace(_userName))
                {
                    CoordinatorLogin();
                    return;
                }

                if (string.IsNullOrEmpty(AccountService.LogoutUrl))
                {
                    if (await UserDialogs.Instance.ConfirmAsync(AppStrings.YourConnectionWasInterrupted, AppStrings.ConnectionError, AppStrings.Retry, AppStrings.Cancel))
                    {
                        // A retry re-reads AccountService.LogoutUrl from scratch; the retried call
                        // is not awaited.
                        TryToLogout();
                        return;
                    }

                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        NavigationService.OpenMainPage(UserProfileService.Settings.StartSettings.StartModule);
                    });
                    return;
                }

                LogoutUrl = AccountService.LogoutUrl;
            }
            catch (Exception e)
            {
                e.TrackError();
                CoordinatorLogin();
            }
            finally
            {
                IsLoading = false;
            }

        }

        /// <summary>
        /// Posts the login flow launch to the main thread, so callers on any thread can use it.
        /// </summary>
        public void CoordinatorLogin()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Coordinator.Instance.LaunchLoginFlow();
            });
        }
    }
}
