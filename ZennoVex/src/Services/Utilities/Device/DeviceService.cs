/*
 * Answers orientation and device-class questions for layout code. Orientation comes from
 * DisplayInfo, which OrientationChanged keeps updated; until it has a value, each property reads
 * DeviceDisplay.MainDisplayInfo directly. Screen sizes, bar height and padding come from the
 * platform IDeviceInfoProvider, resolved from the locator on each read.
 */
using System;
using Xamarin.Forms;
using ZennoVex.Providers.DeviceInfo;
using Splat;
using Xamarin.Essentials;

namespace ZennoVex.Services.Utilities.Device
{
    public static class DeviceService
{
    /// <summary>
    /// Null until the first display change arrives or someone sets it. Once set, it takes
    /// precedence over the live display info.
    /// </summary>
    public static DisplayInfo? DisplayInfo { get; set; }

    public static bool IsLandscapeMode
    {
        get
        {
            if (DisplayInfo.HasValue)
            {
                return IsLandscape(DisplayInfo.Value);
            }

            return IsLandscape(DeviceDisplay.MainDisplayInfo);
        }
    }

    private static bool IsLandscape(DisplayInfo displayInfo)
    {
        // Portrait, square and unknown orientations all count as not landscape.
        return displayInfo.Orientation == DisplayOrientation.Landscape;
    }

    public static bool IsLandscapeTabletMode
    {
        get
        {
            if (DisplayInfo.HasValue)
            {
                return IsLandscapeAndTablet(DisplayInfo.Value);
            }

            return IsLandscapeAndTablet(DeviceDisplay.MainDisplayInfo);
        }
    }

    private static bool IsLandscapeAndTablet(DisplayInfo displayInfo)
    {
        return displayInfo.Orientation == DisplayOrientation.Landscape && Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet;
    }

    public static bool IsLandscapePhoneMode
    {
        get
        {
            if (DisplayInfo.HasValue)
            {
                return IsLandscapeAndPhone(DisplayInfo.Value);
            }

            return IsLandscapeAndPhone(DeviceDisplay.MainDisplayInfo);
        }
    }

    private static bool IsLandscapeAndPhone(DisplayInfo displayInfo)
    {
        return displayInfo.Orientation == DisplayOrientation.Landscape && Xamarin.Forms.Device.Idiom == TargetIdiom.Phone;
    }

    /// <summary>
    /// Short-circuits so the provider is asked only on Android tablets; every other platform or
    /// idiom gives false.
    /// </summary>
    public static bool IsSmallTablet => Xamarin.Forms.Device.Idiom == TargetIdiom.Tablet && Xamarin.Forms.Device.RuntimePlatform == Xamarin.Forms.Device.Android && Locator.Current.GetService<IDeviceInfoProvider>().IsSmallTablet();

    public static int GetScreenWidth => Locator.Current.GetService<IDeviceInfoProvider>().GetScreenWidth();

    public static int GetScreenHeight => Locator.Current.GetService<IDeviceInfoProvider>().GetScreenHeight();

    public static int GetBarHeight => Locator.Current.GetService<IDeviceInfoProvider>().GetBarHeight();

    public static Thickness GetSystemPadding => Locator.Current.GetService<IDeviceInfoProvider>().GetSystemPadding();

    /// <summary>
    /// The signature fits EventHandler, so this can be attached to a display-change event. Args of
    /// any other type leave DisplayInfo unchanged.
    /// </summary>
    public static void OrientationChanged(object sender, EventArgs args)
    {
        if (args is DisplayInfoChangedEventArgs displayInfoChangedEventArgs)
            {
                DisplayInfo = displayInfoChangedEventArgs.DisplayInfo;
            }
        }
    }
}
