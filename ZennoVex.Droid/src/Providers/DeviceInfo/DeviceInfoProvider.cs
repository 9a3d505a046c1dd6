/*
 * Answers device and display queries from shared code by reading Android resources, display
 * metrics and the current activity's window. Orientation is tracked locally: HandleNewOrientation
 * stores it, GetCurrent returns it, and a real change raises the base class's display-info event.
 * The title bar offset that GetCoordinates needs is measured once and cached in _titleBarHeight.
 */
using System;
using System.Drawing;
using Android.Graphics;
using ZennoVex.Droid.Utilities;
using ZennoVex.Providers.DeviceInfo;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using PointF = System.Drawing.PointF;

namespace ZennoVex.Droid.Providers.DeviceInfo
{
    public class DeviceInfoProvider : AbstractDeviceInfoProvider
    {
        /// <summary>
        /// A value of -1 means not yet measured; GetWindowPaddingSize fills it on first use and
        /// reuses it afterwards.
        /// </summary>
        int _titleBarHeight = -1;

        DisplayOrientation CurrentOrientation { get; set; }

        public override string DeviceName()
        {
            // No separator is added, so manufacturer and model run together.
            return Android.OS.Build.Manufacturer + Android.OS.Build.Model;
        }

        public override bool FeatureAvailable(Feature feature)
        {
            // Only speech-to-text is actually probed; every other feature reports true.
            return feature == Feature.SpeachToText
                    ? Android.Speech.SpeechRecognizer.IsRecognitionAvailable(Android.App.Application.Context)
                    : true;
        }

        public override int GetScreenWidth()
        {
            // Pixels are divided by density and truncated: 1080 px at density 2.75 gives 392.
            return (int)(Android.App.Application.Context.Resources.DisplayMetrics.WidthPixels / Android.App.Application.Context.Resources.DisplayMetrics.Density);
        }

        public override int GetScreenHeight()
        {
            return (int)(Android.App.Application.Context.Resources.DisplayMetrics.HeightPixels / Android.App.Application.Context.Resources.DisplayMetrics.Density);
        }

        public override int GetBarHeight()
        {
            int result = 0;
            // The resource is looked up by name in the framework resources. The result is in raw
            // pixels, not density-independent units, and is 0 when the resource is absent.
            int resourceId = Android.App.Application.Context.Resources.GetIdentifier("status_bar_height", "dimen", "android");
            if (resourceId > 0)
            {
                result = Android.App.Application.Context.Resources.GetDimensionPixelSize(resourceId);
            }
            return result;
        }
        public override Thickness GetSystemPadding()
        {
            return new Thickness(0, 0, 0, 0);
        }

        public override DisplayOrientation GetCurrent()
        {
            return CurrentOrientation;
        }

        public override bool IsSmallTablet()
        {
            return Android.App.Application.Context.Resources.GetBoolean(Resource.Boolean.HasTwoPanes);
        }

        public override void HandleNewOrientation(bool isLandscape)
        {
            DisplayOrientation newOrientation = isLandscape ? DisplayOrientation.Landscape : DisplayOrientation.Portrait;

            // The event fires only when the orientation actually changes, so repeated calls with
            // the same value raise nothing.
            if (newOrientation != CurrentOrientation)
            {
                CurrentOrientation = newOrientation;

                // Size, density and rotation are copied from the current main display; only the
                // orientation is replaced.
                var newDisplayInfo = new DisplayInfo(
                    DeviceDisplay.MainDisplayInfo.Width,
                    DeviceDisplay.MainDisplayInfo.Height,
                    DeviceDisplay.MainDisplayInfo.Density,
                    isLandscape ? DisplayOrientation.Landscape : DisplayOrientation.Portrait,
                    DeviceDisplay.MainDisplayInfo.Rotation);

                _mainDisplayInfoChanged?.Invoke(this, new DisplayInfoChangedEventArgs(newDisplayInfo));
            }
        }

        public override void SetStatusBarColor(Xamarin.Forms.Color color)
        {
            if (Android.OS.Build.VERSION.SdkInt >= Android.OS.BuildVersionCodes.Lollipop)
            {
                Android.Views.Window window = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Window;
                window.ClearFlags(Android.Views.WindowManagerFlags.TranslucentStatus);
                window.AddFlags(Android.Views.WindowManagerFlags.DrawsSystemBarBackgrounds);
                int newUiOptions = (int)window.DecorView.SystemUiVisibility;
                                
                // Xamarin.Forms colour channels run from 0 to 1, so this matches pure white only.
                // White clears the light-status-bar flag and any other colour sets it. Other
                // visibility bits are kept.
                if (color.R == 1 && color.G == 1 && color.B == 1)
                {
                    newUiOptions &= ~(int)Android.Views.StatusBarVisibility.LightStatusBar;
                }
                else
                {
                    newUiOptions |= (int)Android.Views.StatusBarVisibility.LightStatusBar;
                }

                window.DecorView.SystemUiVisibility = (Android.Views.StatusBarVisibility)newUiOptions;
            }
        }

        public override System.Drawing.PointF GetCoordinates(VisualElement view)
        {
            Android.Views.View nativeView = Xamarin.Forms.Platform.Android.Platform.GetRenderer(view).View;
            int[] corLoc = new int[2];

            // Getting screen density to calculate dimension regardless of screen size
            float density = nativeView.Context.Resources.DisplayMetrics.Density;
            nativeView.GetLocationInWindow(corLoc);

            // Density indepedent pixels (normalized to medium density)
            // ((loc[0] - windowPaddingSize.X) / density)  
            // The x-coordinate within the rectangle.
            // * (loc[1] + windowPaddingSize.Y) / density) 
            // The y-coordinate within the rectangle.
            PointF windowPaddingSize = GetWindowPaddingSize();
            // X removes the window's left offset and Y adds the title bar offset; both are then
            // divided by density to give density-independent units.
            return new PointF((corLoc[0] - windowPaddingSize.X) / density, (corLoc[1] + windowPaddingSize.Y) / density);
        }

        PointF GetWindowPaddingSize()
        {
            int x = 0;

            // The left offset is read only on the call that fills the cache; later calls return 0
            // for X.
            if (_titleBarHeight < 0)
            {
                Android.Graphics.Rect visibleFrame = new Android.Graphics.Rect();
                var window = Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Window;
                window?.DecorView?.GetWindowVisibleDisplayFrame(visibleFrame);
                _titleBarHeight = visibleFrame.Top;
                // The title bar height is the content view's top minus the visible frame's top.
                // With no window, both terms are 0 and the cached height becomes 0.
                _titleBarHeight = (window?.FindViewById(Android.Resource.Id.Content)?.Top ?? 0) - _titleBarHeight;
                x = visibleFrame.Left;
            }

            return new PointF(x, _titleBarHeight);
        }
    }
}
