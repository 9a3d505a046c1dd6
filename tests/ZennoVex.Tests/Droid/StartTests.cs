using System;
using Android.App;
using Android.OS;
using Splat;
using Xunit;
using ZennoVex.Droid;
using ZennoVex.Droid.Providers.Analytics;
using ZennoVex.Droid.Providers.Config;
using ZennoVex.Droid.Providers.DeviceInfo;
using ZennoVex.Droid.Providers.File;
using ZennoVex.Droid.Providers.Localization;
using ZennoVex.Droid.Providers.Navigation;
using ZennoVex.Providers.Analytics;
using ZennoVex.Providers.Config;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Providers.File;
using ZennoVex.Providers.Localization;
using ZennoVex.Services.Navigation;

namespace ZennoVex.Tests.Droid
{
    public class StartTests
    {
        [Fact]
        public void LaunchingTheSplashScreenLoadsTheAppWithTheDroidProvidersRegistered()
        {
            // As Android starts the app: the main looper, the application class, the launcher activity.
            Looper.PrepareMainLooper();
            Android.App.Application.Start(typeof(MainActivity).Assembly);
            Activity.Launch(typeof(SplashScreen));
            Looper.MainLooper.RunPending(TimeSpan.FromSeconds(10));

            Assert.IsType<MainActivity>(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity);
            Assert.IsType<ZennoVexApp>(Xamarin.Forms.Application.Current);
            Assert.IsType<ConfigProvider>(Locator.Current.GetService<IConfigProvider>());
            Assert.IsType<DeviceInfoProvider>(Locator.Current.GetService<IDeviceInfoProvider>());
            Assert.IsType<FileProvider>(Locator.Current.GetService<IFileProvider>());
            Assert.IsType<AnalyticsProvider>(Locator.Current.GetService<IAnalyticsProvider>());
            Assert.IsType<LocalizationProvider>(Locator.Current.GetService<ILocalizationProvider>());
            Assert.IsType<NavigationProvider>(Locator.Current.GetService<INavigationProvider>());
        }
    }
}
