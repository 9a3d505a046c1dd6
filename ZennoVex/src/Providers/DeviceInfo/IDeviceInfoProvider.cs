/*
 * Declares device queries: name matching, feature checks, screen and bar sizes, font scale, system
 * padding, orientation and small-tablet detection. It also declares status bar coloring, view
 * coordinates and a display-change event.
 */
using System;
using System.Drawing;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex.Providers.DeviceInfo
{
    public interface IDeviceInfoProvider
    {
        string DeviceName();

        /// <summary>
        /// Two Match overloads: one takes a raw device string, the other takes a DeviceInfo value.
        /// </summary>
        bool Match(string device);

        bool Match(DeviceInfo deviceInfo);

        bool FeatureAvailable(Feature feature);

        int GetScreenWidth();

        int GetScreenHeight();

        int GetBarHeight();

        double GetFontScaleFactor();

        Thickness GetSystemPadding();

        DisplayOrientation GetCurrent();

        bool IsSmallTablet();

        event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged;

        void HandleNewOrientation(bool isLandscape);

        void SetStatusBarColor(Xamarin.Forms.Color color);

        PointF GetCoordinates(VisualElement view);
    }
}
