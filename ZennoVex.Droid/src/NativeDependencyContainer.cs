/*
 * Maps each shared provider interface to its Android implementation in Splat's mutable locator.
 * Registering only stores a factory; with RegisterLazySingleton the factory runs on the first
 * resolve and that same instance is returned from then on, while the HttpClientHandler entry is
 * built anew on every resolve. The two methods register different interfaces, so neither overrides
 * the other, but a service resolved before its method has run is not found.
 */
using System.Net.Http;
using Splat;
using ZennoVex.Droid.Providers.Analytics;
using ZennoVex.Droid.Providers.Config;
using ZennoVex.Droid.Providers.Cookies;
using ZennoVex.Droid.Providers.DeviceInfo;
using ZennoVex.Droid.Providers.File;
using ZennoVex.Droid.Providers.ImageService;
using ZennoVex.Droid.Providers.Keyboard;
using ZennoVex.Droid.Providers.Localization;
using ZennoVex.Droid.Providers.MultiMediaPickerService;
using ZennoVex.Droid.Providers.Navigation;
using ZennoVex.Droid.Providers.Networking;
using ZennoVex.Droid.Providers.Picture;
using ZennoVex.Droid.Providers.PushNotifications;
using ZennoVex.Droid.Providers.SharePreview;
using ZennoVex.Droid.Providers.SpeechToText;
using ZennoVex.Droid.Providers.ToastNotifier;
using ZennoVex.Providers;
using ZennoVex.Providers.Analytics;
using ZennoVex.Providers.Config;
using ZennoVex.Providers.Cookie;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Providers.File;
using ZennoVex.Providers.ImageService;
using ZennoVex.Providers.Keyboard;
using ZennoVex.Providers.Localization;
using ZennoVex.Providers.MultiMediaPickerService;
using ZennoVex.Providers.Picture;
using ZennoVex.Providers.PushNotifications.PushNotificationRegistration;
using ZennoVex.Providers.SharePreview;
using ZennoVex.Providers.SpeechToText;
using ZennoVex.Providers.ToastNotifier;
using ZennoVex.Services.Navigation;

namespace ZennoVex.Droid
{
    /// <summary>
    /// Registers the Android providers with Splat under their shared interfaces. The providers that
    /// the start-up needs come in PrimaryRegistration, the others in LazyRegistration.
    /// </summary>
    public class NativeDependencyContainer : INativeDependencyContainer
    {
        public void PrimaryRegistration()
        {
            // Nothing is constructed here: ConfigProvider and the others below are created by
            // whichever caller first resolves their interface.
            Locator.CurrentMutable.RegisterLazySingleton<IConfigProvider>(() => new ConfigProvider());
            Locator.CurrentMutable.RegisterLazySingleton<IDeviceInfoProvider>(() => new DeviceInfoProvider());
            Locator.CurrentMutable.RegisterLazySingleton<IFileProvider>(() => new FileProvider());
            Locator.CurrentMutable.RegisterLazySingleton<IAnalyticsProvider>(() => new AnalyticsProvider());
            Locator.CurrentMutable.RegisterLazySingleton<ILocalizationProvider>(() => new LocalizationProvider());
            // The one MainActivity registered its containers and drawer with (a new one would leave the
            // drawer's open and closed events on the old one).
            Locator.CurrentMutable.RegisterLazySingleton<INavigationProvider>(() => NavigationProvider.CurrentInstance);
            // Register rather than RegisterLazySingleton, so each resolve of HttpClientHandler
            // runs the factory and returns a new CookiesMessageHandler; a caller asking for an
            // HttpClientHandler gets this subclass.
            Locator.CurrentMutable.Register<HttpClientHandler>(() => new CookiesMessageHandler());
            // Every view model takes the speech recognizer when it is made, the start-up one too.
            Locator.CurrentMutable.RegisterLazySingleton<ISpeechToText>(() => new SpeechToTextProvider());
        }

        /// <summary>
        /// These are singletons as well, so state a provider keeps is shared by every caller; for
        /// example, the picker's list of cached copies is the same for all callers, and one
        /// caller's Clean deletes every copy.
        /// </summary>
        public void LazyRegistration()
        {
            Locator.CurrentMutable.RegisterLazySingleton<ICookiesProvider>(() => new CookiesProvider());
            Locator.CurrentMutable.RegisterLazySingleton<IImageServiceProvider>(() => new ImageServiceProvider());
            Locator.CurrentMutable.RegisterLazySingleton<IKeyboardProvider>(() => new KeyboardProvider());
            Locator.CurrentMutable.RegisterLazySingleton<IPicture>(() => new PictureProvider());
            Locator.CurrentMutable.RegisterLazySingleton<IMultiMediaPickerService>(() => new MultiMediaPickerService());
            Locator.CurrentMutable.RegisterLazySingleton<IPushNotificationRegister>(() => new PushNotificationProvider());
            Locator.CurrentMutable.RegisterLazySingleton<ISharePreview>(() => new SharePreviewProvider());
            Locator.CurrentMutable.RegisterLazySingleton<IToastNotifier>(() => new ToastNotifierProvider());
        }
    }
}
