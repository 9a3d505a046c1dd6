/*
 * Tracks display orientation across the app lifecycle and publishes it through static events. The
 * constructor hooks PageOrientationChanged so that DeviceService sees each change, and OnStart
 * starts analytics and crash reporting and subscribes to display changes. OnSleep records the
 * landscape state, clears DisplayInfo and unsubscribes. OnResume restores DisplayInfo,
 * resubscribes and, while the session is still valid, raises a catch-up orientation change if the
 * landscape state differs from before sleep. Sleep and resume are also announced through
 * AppGoingToSleep and AppResumed.
 */
using System;
using Splat;
using ZennoVex.Providers.Analytics;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Utilities.Device;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex
{
    public partial class ZennoVexApp : Application
    {
        /// <summary>
        /// Captured in OnSleep before DisplayInfo is cleared, so that OnResume can compare it with
        /// the landscape state after DisplayInfo is restored.
        /// </summary>
        private bool _isLandscapeBeforeSuspend;

        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();

        /// <summary>
        /// Static handle to the most recently constructed app instance.
        /// </summary>
        public static ZennoVexApp Instance { get; set; }

        public ZennoVexApp()
        {
            Instance = this;

            InitializeComponent();

            PageOrientationChanged += DeviceService.OrientationChanged;
            PageOrientationChanged += (sender, args) =>
            {
                // Only display-info events carry new metrics; the EventArgs.Empty raised by the
                // resume check leaves DisplayInfo as OnResume already set it.
                if (args is DisplayInfoChangedEventArgs eventArgs)
                {
                    DeviceService.DisplayInfo = eventArgs.DisplayInfo;
                }
            };

            if (Device.RuntimePlatform ==Device.Android)
            {
                Device.SetFlags(new[] {
                    "CollectionView_Experimental",
                    "FastRenderers_Experimental",
                    "Expander_Experimental",
                    "CarouselView_Experimental"
                });
            }
            Coordinator.Instance.Initialize();
        }

        protected override void OnStart()
        {
                Console.WriteLine("OnStart");
                Microsoft.AppCenter.AppCenter.Start("ios=<app-center-ios-secret>;" +
                                                    "android=<app-center-android-secret>;",
                                                    typeof(Microsoft.AppCenter.Analytics.Analytics),
                                                    typeof(Microsoft.AppCenter.Crashes.Crashes));
                Microsoft.AppCenter.Analytics.Analytics.SetEnabledAsync(true);
                Microsoft.AppCenter.Crashes.Crashes.SetEnabledAsync(true);
                Locator.Current.GetService<IAnalyticsProvider>().Initialize(AnalyticsLibrary.AppCenter);
                // On iOS, display changes come from Xamarin.Essentials directly; elsewhere they
                // come from the registered device info provider. OnSleep and OnResume must detach
                // and reattach on the same source.
                if (Device.RuntimePlatform == Device.iOS)
                {
                    DeviceDisplay.MainDisplayInfoChanged += OnMainDisplayInfoChanged;
                }else 
                {
                    Locator.Current.GetService<IDeviceInfoProvider>().MainDisplayInfoChanged += OnMainDisplayInfoChanged;
                }
        }

        protected override void OnSleep()
        {
            Console.WriteLine("OnSleep");
            _isLandscapeBeforeSuspend = DeviceService.IsLandscapeTabletMode;
            OnAppGoingToSleep();
            // Cleared after the landscape state is saved; OnResume refills it from DeviceDisplay
            // before any check.
            DeviceService.DisplayInfo = null;
            if (Device.RuntimePlatform == Device.iOS)
            {
                DeviceDisplay.MainDisplayInfoChanged -= OnMainDisplayInfoChanged;
            }else
            {
                Locator.Current.GetService<IDeviceInfoProvider>().MainDisplayInfoChanged -= OnMainDisplayInfoChanged;
            }
            UserProfileService.Settings.Session.BackgroundActivity();

            // The coordinator's monitoring callback, if one is set, receives false on sleep and
            // true on resume.
            Coordinator.Instance.RaygunUserMonitoringInvalidate?.Invoke(false);
        }

        protected override void OnResume()
        {
            Console.WriteLine("OnResume");

            DeviceService.DisplayInfo = DeviceDisplay.MainDisplayInfo;
            if (Device.RuntimePlatform == Device.iOS)
            {
                DeviceDisplay.MainDisplayInfoChanged += OnMainDisplayInfoChanged;
            }
            else
            {
                Locator.Current.GetService<IDeviceInfoProvider>().MainDisplayInfoChanged += OnMainDisplayInfoChanged;
            }

            // A missing profile service (null result) is treated the same as an expired session.
            // An expired session logs out through AccountService.Logout, which starts the sign-in
            // flow itself, so it is started here only without a profile service.
            if (UserProfileService?.IsSessionExpired(false, true) != false)
            {
                if (UserProfileService == null)
                {
                    Coordinator.Instance.Logout();
                }
                // Display info and the display handler are already back for the sign-in pages.
                return;
            }

            //for fix cuurent bug with page clipping
            Device.BeginInvokeOnMainThread(() =>
            {
                // The display handler was detached during sleep, so a rotation made while asleep
                // is caught only by this comparison and is replayed as an orientation change.
                if (_isLandscapeBeforeSuspend != DeviceService.IsLandscapeTabletMode)
                {
                    NeedToChangeOrientation();
                }
            });

            // Raised only for a still-valid session, because the expired-session path returns
            // before this point.
            AppResumed?.Invoke(Current, EventArgs.Empty);

            Coordinator.Instance.RaygunUserMonitoringInvalidate?.Invoke(true);
        }

        public static event EventHandler<EventArgs> PageOrientationChanged;

        private void OnMainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
        {
            NeedToChangeOrientation(e);
        }

        /// <summary>
        /// With no arguments the event carries EventArgs.Empty, so handlers that look for
        /// DisplayInfoChangedEventArgs skip it.
        /// </summary>
        private void NeedToChangeOrientation(EventArgs eventArgs = null)
        {
            if (eventArgs == null)
            {
                eventArgs = EventArgs.Empty;
            }
            PageOrientationChanged?.Invoke(Current, eventArgs);
        }

        public static event EventHandler<EventArgs> AppGoingToSleep;
        public static event EventHandler<EventArgs> AppResumed;

        private static void OnAppGoingToSleep()
        {
            Console.WriteLine("OnSleep called");
            AppGoingToSleep?.Invoke(Current, EventArgs.Empty);
        }
    }
}
