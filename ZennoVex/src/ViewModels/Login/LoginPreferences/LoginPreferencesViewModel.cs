/*
 * Lets the user change the server domain and shared-device setting from a modal, prefilled from
 * the app service's DomainUrl and Coordinator's ShareDevice flag. Saving stores the values through
 * AccountService and checks server support. It then opens the login error page, or returns an
 * unsupported result to the opener through OnCloseCallback and closes, or opens the shared-device
 * or simple auth page and closes itself. The app parameters are saved and the loading flag is
 * cleared after every save attempt.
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
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Login.Error;
using ZennoVex.ViewModels.Login.SharedDeviceAuth;
using ZennoVex.ViewModels.Login.SimpleAuth;
using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Login.LoginPreferences
{
    public class LoginPreferencesViewModel : BaseViewModel
    {
        #region Attributes

        private readonly IAppService _appService = Locator.Current.GetService<IAppService>();

        private string _domainValue = string.Empty;
        private bool _isToggled;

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

        public override bool AllowOfflineExecution => true;

        #endregion

        #region Commands

        public ICommand SaveNewLoginInfoCommand => new LockedCommand(SaveLoginInfo);

        #endregion


        #region Constructors

        public LoginPreferencesViewModel()
        {
            DomainValue = _appService.DomainUrl;

            // Reads the shared flag that DomainSelectorViewModel stores in Coordinator after a
            // supported domain is accepted.
            CheckToggleStatus();
        }

        #endregion

        #region Commands cases

        private void CheckToggleStatus()
        {
            IsToggled = Coordinator.Instance.ShareDevice;
        }

        async Task SaveLoginInfo()
        {
            try
            {
                // The flag is set inside the try block, so the finally block below resets it even
                // after the empty-domain early return.
                IsLoading = true;

                if (string.IsNullOrWhiteSpace(DomainValue))
                {
                    StringHelper.ToToast(AppStrings.PleaseEnterDomain, ToastNotifier.ToastType.Info);
                    return;
                }

                var successProcess = await AccountService
                    .UpdateLoginPreferences(DomainValue.TrimEnd().TrimStart(), IsToggled);

                if (!successProcess) return;

                var serverSupport = await AccountService.CheckServerSupporting();
                
                if (!serverSupport.IsSupported)
                {
                    // An obsolete server opens the error page, leaving this modal open and the
                    // callback uncalled. Any other unsupported level is handed back to the opener
                    // and the modal closes.
                    if (serverSupport.SupportLevel == SupportLevels.ServerObsolete)
                    {
                        await NavigationService.OpenAsync<LoginErrorViewModel>(serverSupport, null, true, true);
                        return;
                    }

                    OnCloseCallback?.Invoke(serverSupport);
                    await NavigationService.CloseAsync(this,true);
                    return;
                }

                // Shared devices go to SharedDeviceAuthViewModel and others to
                // SimpleAuthViewModel; the app service's auto-redirect setting is not consulted
                // here.
                if (IsToggled)
                {
                    await NavigationService.OpenAsync<SharedDeviceAuthViewModel>(null, null, true, false);
                }
                else
                {
                    await NavigationService.OpenAsync<SimpleAuthViewModel>(null, null, true, false);
                }
                // Null tells the opener there is no warning to show. It is invoked after the next
                // page opens and before this modal closes.
                OnCloseCallback?.Invoke(null);
                await CancelFromScreen();
            }
            catch (Exception ex)
            {
                ex.TrackError();
            }
            finally
            {
                await _appService.SaveParams();
                // Always cleared here, whereas DomainSelectorViewModel keeps the flag set after a
                // success.
                IsLoading = false;
            }

        }

        async Task CancelFromScreen()
        {
            await NavigationService.CloseAsync(this,true);
        }

        #endregion
    }
}
