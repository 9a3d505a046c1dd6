/*
 * Backs the SSO sign-in screen: it exposes AccountService.LoginUrl for a bound view to load, along
 * with a loading title and flags. It turns the token pair the view hands to Authenticate into a
 * logged-in session, or opens the login error page on any failure. The constructor starts a timed
 * task that hides the first spinner after two seconds unless IsWaitForCompleting was set before
 * then. OnAppearing and OnDisappearing work as a pair, because the second restores the Android
 * soft-input mode that the first saved.
 */
using System.Threading.Tasks;
using FFImageLoading;
using ZennoVex.Extensions;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.App;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Login.OrganizationLogin;
using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration.AndroidSpecific;

namespace ZennoVex.ViewModels.Login.SamlAuth
{
    public class SamlAuthViewModel : BaseViewModel
    {
        #region -- Public properties --

        /// <summary>
        /// A null or empty backing value reads as _emptyUrl, so reads never return an empty string.
        /// Setting an empty value stores it but raises no change notification, so a bound view
        /// keeps its last URL.
        /// </summary>
        public string SamlUrl
        {
            get
            {
                if (string.IsNullOrEmpty(_samlUrl))
                {
                    return _emptyUrl;
                }
                return _samlUrl;
            }
            set
            {
                _samlUrl = value;
                if (!string.IsNullOrEmpty(_samlUrl))
                {
                    OnPropertyChanged();
                }
            }
        }

        public string LoadingTitle
        {
            get => _loadingTitle;
            set
            {
                _loadingTitle = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The lock is needed because the constructor's background task reads this flag off the
        /// main thread. Only a change from false to true switches the title to the waiting text and
        /// turns the spinner on; setting false changes neither.
        /// </summary>
        public bool IsWaitForCompleting
        {
            get
            {
                lock (_lockerIsWaitForCompleting)
                {
                    return _isWaitForCompleting;
                }
            }
            set
            {
                lock (_lockerIsWaitForCompleting)
                {
                    if (_isWaitForCompleting != value)
                    {
                        _isWaitForCompleting = value;

                        if (_isWaitForCompleting)
                        {
                            LoadingTitle = AppStrings.Waiting;
                            IsLoading = true;
                        }

                        OnPropertyChanged();
                    }
                }
            }
        }

        #endregion

        #region -- Overrides --
        public override bool AllowOfflineExecution => true;

        private bool _isWaitForCompleting = false;
        private string _samlUrl = string.Empty;
        private string _loadingTitle = string.Empty;
        private readonly object _lockerIsWaitForCompleting = new object();
        private string _emptyUrl = "https://www.EmptyUrl";

        public SamlAuthViewModel()
        {
            LoadingTitle = AppStrings.LoadingProvider;
            BarTitle = AppStrings.SSOAuthorization;
            IsLoading = true;

            // After 2000 ms on the thread pool, this clears IsLoading only if IsWaitForCompleting
            // is still false by then.
            Task.Run(async () =>
            {
                await Task.Delay(2000);

                if (!IsWaitForCompleting)
                {
                    IsLoading = false;
                }
            });

            SamlUrl = AccountService.LoginUrl;
        }

        /// <summary>
        /// Assigning the non-empty _emptyUrl raises a change notification, so a bound view is
        /// handed that URL before the base class is disposed.
        /// </summary>
        public override void Dispose()
        {
            SamlUrl = _emptyUrl;
            base.Dispose();
        }
        #endregion

        /// <summary>
        /// The steps must succeed in order: the token must be non-blank,
        /// AccountService.Authenticate must return true, and then AccountService.Login must return
        /// true. Any failure or exception opens the error page with its own reason string. The
        /// finally block clears IsLoading and IsBusy on every path. A call made while IsBusy is set
        /// returns at once.
        /// </summary>
        public async Task Authenticate(string token, string refreshToken)
        {
            if (IsBusy)
            {
                return;
            }

            try
            {
                IsLoading = true;

                IsBusy = true;

                LoadingTitle = AppStrings.LoadingData;

                if (string.IsNullOrWhiteSpace(token))
                {
                    await Coordinator.Instance.OpenLoginErrorPage(AppStrings.ProblemWithYourLogin, "Token is NULL");
                    return;
                }

                if (!await AccountService.Authenticate(token, refreshToken))
                {
                    await Coordinator.Instance.OpenLoginErrorPage(AppStrings.ProblemWithYourLogin, "Authenticate process is failed");
                    return;
                }

                var logined = await AccountService.Login();

                if (!logined)
                {
                    await Coordinator.Instance.OpenLoginErrorPage(AppStrings.ProblemWithYourLogin, "Login process is failed");
                }
            }
            catch (System.Exception e)
            {
                await Coordinator.Instance.OpenLoginErrorPage(AppStrings.ProblemWithYourLogin, "Login process is failed");
                e.TrackError();
            }
            finally
            {
                IsLoading = false;
                IsBusy = false;
            }
        }

        /// <summary>
        /// Marshals to the main thread, so it can be called from a non-UI callback.
        /// </summary>
        public void Failed()
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Coordinator.Instance.OpenLoginErrorPage(AppStrings.ProblemWithYourLogin, "Login process is failed");
            });
        }

        /// <summary>
        /// Keeps its default value until OnAppearing has run.
        /// </summary>
        private WindowSoftInputModeAdjust previousMode;

        public override void OnAppearing()
        {
            base.OnAppearing();
            // Saves the current mode before switching to Resize, so that OnDisappearing can put it
            // back.
            previousMode = Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().GetWindowSoftInputModeAdjust();
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(WindowSoftInputModeAdjust.Resize);
         }

        public override void OnDisappearing()
        {
            base.OnDisappearing();
            Xamarin.Forms.Application.Current.On<Xamarin.Forms.PlatformConfiguration.Android>().UseWindowSoftInputModeAdjust(previousMode);
        }

    }
}
