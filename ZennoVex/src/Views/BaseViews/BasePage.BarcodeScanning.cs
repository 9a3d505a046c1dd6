using System;

using Xamarin.Forms;
using Xamarin.Forms.PlatformConfiguration;
using Xamarin.Forms.PlatformConfiguration.iOSSpecific;

using Xamarin.CommunityToolkit.Effects;

using ZennoVex.Effects;

using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.Views.BaseViews
{
    public delegate void EnableScanDelegate();

    public class BasePage : ContentPage, IDisposable
    {
        #region Public Events
        public EnableScanDelegate OnEnableScanController { get; set; }
        #endregion

        #region Public Static Methods
        public static double GetKeyboardOffset()
        {
            double keyboardOffset = 0;

            #if __IOS__
                if (Device.RuntimePlatform == Device.iOS)
                {
	                keyboardOffset = On<iOS>().GetContentInsetAdjustmentBehavior().ToString().ToLower().Contains("never") ?
                                        SharedGlobal.NAVIGATION_BAR_HEIGHT_IOS + SharedGlobal.STATUS_BAR_HEIGHT :
                                        0;
                }
            #endif

            return keyboardOffset;
        }
        #endregion

        #region Protected Overridden Methods
        protected override void OnAppearing()
        {
            Effects.Add(Xamarin.CommunityToolkit.Effects.StatusBarEffect.Create());

            #if __ANDROID__
                MessagingCenter.Subscribe<MessagingCenterAlert, AlertActions>(this, 
                                                                              SharedGlobal.EVENT_ALERT_RECEIVER_SCANBARCODE, 
                                                                              ShowScanBarcodeController);
            #endif

            base.OnAppearing();
        }

        protected override void OnDisappearing()
        {
            #if __ANDROID__
                MessagingCenter.Unsubscribe<MessagingCenterAlert, AlertActions>(this, SharedGlobal.EVENT_ALERT_RECEIVER_SCANBARCODE);
            #endif

            base.OnDisappearing();
        }
        #endregion

        #region Private Methods
        private async void ShowScanBarcodeController(MessagingCenterAlert sender, AlertActions action)
        {
			var userService = LocatorService.Locator.Resolve<IUserService>();
            var navigationService = LocatorService.Locator.Resolve<INavigationService>();

			var hasUser = await userService.HasUser();

			if (hasUser)
			{
		        switch (action)
		        {
			        case AlertActions.ReceiveScanBarcode:
						BarcodeScannerService barcodeScannerService = new BarcodeScannerService();
				        barcodeScannerService.ShowScannerController();
				        break;
						
			        case AlertActions.ReceiveScanBarcodeSuccess:
						MessagingCenter.Send(new MessagingCenterAlert(), SharedGlobal.EVENT_ALERT_RECEIVER_SCANBARCODE_SUCCESS);
				        break;
						
			        case AlertActions.ReceiveAnalysisScanBarcode:
						BarcodeScannerService barcodeScannerAnalysisService = new BarcodeScannerService();
				        barcodeScannerAnalysisService.ShowScannerController();
				        break;
						
			        case AlertActions.ReceiveNavigateToAccount:
				        await navigationService.RootNavigateAsync(LocatorService.Locator.Resolve<StoreVisitListViewModel>());
				        break;
		        }

                if (OnEnableScanController != null)
                {
                    OnEnableScanController();
                }
			}
            else
			{
				MessagingCenter.Send(new MessagingCenterAlert(), SharedGlobal.EVENT_ALERT_RECEIVER_LOGIN);
			}
        }
        #endregion

        #region IDisposable Implementation
        public void Dispose()
        {
            var storageService = LocatorService.Locator.Resolve<IStorageService>();
            storageService.Dispose();

            #if __ANDROID__
                MessagingCenter.Unsubscribe<MessagingCenterAlert, AlertActions>(this, SharedGlobal.EVENT_ALERT_RECEIVER_SCANBARCODE);
            #endif

            OnEnableScanController = null;
        }
        #endregion
    }
}
