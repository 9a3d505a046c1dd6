/*
 * Drives the startup screen. LoadData starts a background task and returns before it finishes;
 * that task reports progress through OnProgressChanged and runs the startup checks. The checks
 * load app parameters, initialize the user profile service, and start deferred dependency
 * registration in the background. Then they either open the domain selector on first launch, or
 * check server support and the domain's support level, sending each failure to a login error page.
 * Only when every check passes is the login flow launched. Navigation is posted to the main thread
 * because the checks run on a worker thread.
 */
using System;
using System.Threading.Tasks;
using Microsoft.Rest;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.App.Services.Account;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using Splat;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZennoVex.ViewModels.Login.Error;
using ZennoVex.ViewModels.Login.DomainSelector;
using ZennoVex.Resources;

namespace ZennoVex.ViewModels.Startup
{
    public class StartupViewModel : BaseViewModel
    {
        /// <summary>
        /// Receives progress as a fraction from 0 to 1, reset to 0 before a failure page opens. It
        /// is invoked from a worker thread, so a handler that touches the UI must marshal itself.
        /// </summary>
        public Action<double> OnProgressChanged;

        public bool IsSynchronizing { get; set; }
        public override bool IsLoaderViewVisible => false;
        public override bool AllowOfflineExecution => true;
        private IAppService AppService => Locator.Current.GetService<IAppService>();
        public string AppVersion => StringHelper.Format(AppStrings.MobileAppVersionSettingsText, AppInfo.VersionString);

        public StartupViewModel()
        {

        }

        public override Task LoadData()
        {
            base.LoadData();
            IsSynchronizing = true;
            IsNotifyPropertyChangesEnabled = true;

            // The returned task completes at once, so callers cannot await startup. After a 500 ms
            // pause progress moves to 0.3.
            Task.Run(async () =>
            {
                await Task.Delay(500);
                OnProgressChanged?.Invoke(0.3);
                await LoginFlowInitialization();
            });

            return Task.CompletedTask;
        }

        async Task LoginFlowInitialization()
        {
            try
            {
                try
                {
                    await AppService.LoadParams();

                    await Locator.Current.GetService<IUserProfileService>().Init();

                    // Not awaited, so the remaining checks go on while lazy registration runs. The
                    // flag check skips registration once everything is already initialized.
                    Task.Run(() =>
                    {
                        if (DependencyContainer.IsAllInitilizationFinished)
                        {
                            return;
                        }
                        DependencyContainer.LazyRegistration();
                    });

                    // On first launch the server checks are skipped, progress stays at 0.3, and
                    // the domain selector takes over.
                    if (Coordinator.Instance.FirstLaunch)
                    {
                        await NavigationService.OpenAsync<DomainSelectorViewModel>(null);
                        return;
                    }

                    var serverSupport = await AccountService.CheckServerSupporting();
                    OnProgressChanged?.Invoke(0.5);
                    // A null result is treated as a connection problem, shown with a retry that
                    // opens the login page.
                    if (serverSupport == null)
                    {
                        OnProgressChanged?.Invoke(0);
                        // Waits 300 ms after resetting progress before the error page opens.
                        await Task.Delay(300);
                        ShowWarningPage(AppStrings.Error, AppStrings.ProblemConnectingToServer);
                        return;
                    }

                    // The unsupported result itself is passed as navigation data to the error
                    // page, rather than a message text.
                    if (!serverSupport.IsSupported)
                    {
                        OnProgressChanged?.Invoke(0);
                        await Task.Delay(300);
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await NavigationService.OpenAsync<LoginErrorViewModel>(serverSupport);
                        });
                        return;
                    }

                    OnProgressChanged?.Invoke(0.8);
                    var result = await AccountService.GetDomainInfo();
                    // SUPPORTED means no problem here; any other level is an error. NOT_SUPPORTED gets
                    // its own message.
                    if (result != AppSupportLevel.SUPPORTED)
                    {
                        if (result == AppSupportLevel.NOT_SUPPORTED)
                        {
                            ShowWarningPage(AppStrings.VersionNotCompatible);
                            return;
                        }

                        ShowWarningPage(AppStrings.InvalidDomainTryAgain);
                        return;
                    }

                    // Progress reaches 1.0 and pauses 300 ms before the login flow starts on the
                    // main thread.
                    OnProgressChanged?.Invoke(1.0);
                    await Task.Delay(300);
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await Coordinator.Instance.LaunchLoginFlow();
                    });
                }
                catch (Exception ex)
                {
                    // Any exception from the steps above opens the error page with this fatal text
                    // and no retry action. The error is tracked after the page has opened.
                    var errorText = "Startup is failed.";
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        await NavigationService.OpenAsync<LoginErrorViewModel>(null, initVm =>
                        {
                            initVm.FatalError = errorText;
                        });
                        ex.TrackError(errorText);
                    });
                }

            }
            finally
            {
                // Runs on success, on every early return and after the catch, so the flag is
                // cleared whichever way startup ends.
                IsSynchronizing = false;
            }

        }

        /// <summary>
        /// Unlike the exception path, this page gets a retry action that opens the login page.
        /// </summary>
        void ShowWarningPage(string errorMessage, string errorDetailMessage = null)
        {
            Device.BeginInvokeOnMainThread(async () =>
                await NavigationService.OpenAsync<LoginErrorViewModel>(null, initVm =>
                {
                    initVm.MessageText = errorMessage;
                    initVm.DetailText = errorDetailMessage;
                    initVm.TryAction = async () =>
                    {
                        await Coordinator.Instance.OpenLoginPage();
                    };
                })
            );
        }
    }
}
