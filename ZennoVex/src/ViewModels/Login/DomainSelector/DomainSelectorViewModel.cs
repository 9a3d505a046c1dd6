/*
 * Handles the first login step, where the user enters a server domain and says whether the device
 * is shared. The single command checks the domain and stores it with the toggle through
 * AccountService. It then asks the server whether it is supported and navigates to the login error
 * page, the organization login page or the simple auth page. The app service supplies the starting
 * domain and the auto-redirect choice. Its parameters are saved after every attempt that gets past
 * the loading guard, whether the attempt succeeded or not.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.Utilities.Error;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Login.Error;
using ZennoVex.ViewModels.Login.OrganizationLogin;
using ZennoVex.ViewModels.Login.SimpleAuth;
using Xamarin.Essentials;
using Xamarin.Forms;
using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Login.DomainSelector
{
    public class DomainSelectorViewModel : BaseViewModel
    {
        #region Attributes

        /// <summary>
        /// Resolved from Splat's locator by the field initializer, so it is available before the
        /// constructor body reads DomainUrl from it.
        /// </summary>
        private readonly IAppService _appService = Locator.Current.GetService<IAppService>();

        string _domainValue = string.Empty;
        bool _isToggled;
        bool _isDomainSuccess;

        #endregion

        #region Public properties

        public string DomainValue
        {
            get => _domainValue;
            set
            {
                _domainValue = value;
                OnPropertyChanged(nameof(DomainValue));
            }
        }

        public bool IsToggled
        {
            get => _isToggled;
            set
            {
                _isToggled = value;
                OnPropertyChanged(nameof(IsToggled));
            }
        }

        public bool IsDomainSuccess
        {
            get => _isDomainSuccess;
            set
            {
                _isDomainSuccess = value;
                OnPropertyChanged(nameof(IsDomainSuccess));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of the property builds a new Command around OpenUserSelector. The command
        /// itself does not block repeated taps; the IsLoading check at the top of the method does.
        /// </summary>
        public ICommand OpenUserSelectorCommand => new Command(async () => await OpenUserSelector()
        );

        #endregion

        #region Constructors

        public DomainSelectorViewModel()
        {
            DomainValue = _appService.DomainUrl;
            BarTitle = AppStrings.LoginPage;
        }

        #endregion

        #region Commands cases

        /// <summary>
        /// Opens the user selector command.
        /// </summary>
        /// <returns>The user selector command.</returns>
        async Task OpenUserSelector()
        {
            // Rejects taps while an attempt is running, and also after a successful one, because
            // the finally block leaves IsLoading true on success.
            if (IsLoading) return;
            
            IsDomainSuccess = false;

            // The offline alert only informs the user; control continues into the try block and
            // the calls below still run.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                ErrorService.BadConnectionErrorAlert();
            }

            try
            {
                IsLoading = true;

                if (string.IsNullOrWhiteSpace(DomainValue))
                {
                    StringHelper.ToToast(AppStrings.PleaseEnterDomain, ToastNotifier.ToastType.Info);
                    return;
                }

                // Both ends are trimmed, so " abc " is sent as "abc". If UpdateLoginPreferences
                // reports failure, the method just returns, and the finally block still saves the
                // parameters and clears the loading flag.
                var successProcess = await AccountService
                    .UpdateLoginPreferences(DomainValue.TrimEnd().TrimStart(), IsToggled);

                if(!successProcess) return;

                var serverSupport = await AccountService.CheckServerSupporting();
                if (!serverSupport.IsSupported)
                {
                    // The ServerSupport result is passed as navigation data, and
                    // LoginErrorViewModel.Initialize turns it into the page's message.
                    await NavigationService.OpenAsync<LoginErrorViewModel>(serverSupport, null, true, true);
                    return;
                }

                // These flags are set only once the server is known to be supported, and they are
                // persisted by the application properties save below.
                Coordinator.Instance.FirstLaunch = false;
                Coordinator.Instance.ShareDevice = IsToggled;

                IsDomainSuccess = true;

                await Xamarin.Forms.Application.Current.SavePropertiesAsync();

                if (_appService.IsAutoRedirectEnabled)
                {
                    await NavigationService.OpenAsync<OrganizationLoginViewModel>();
                }
                else
                {
                    await NavigationService.OpenAsync<SimpleAuthViewModel>();
                }
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            finally
            {
                await _appService.SaveParams();
                // On success IsLoading stays true, which keeps the guard at the top rejecting
                // further taps. On any failure or early return it becomes false, so another
                // attempt can start.
                IsLoading = IsDomainSuccess;
            }
        }

        #endregion
    }
}
