/*
 * Base class for platform device-info providers. Subclasses supply the device name, screen
 * metrics, padding, status bar colour and view coordinates. Shared code here matches device names,
 * reads orientation from Xamarin.Essentials and supplies neutral defaults: font scale 1, not a
 * small tablet, and no orientation handling. Subclasses raise MainDisplayInfoChanged by invoking
 * the protected delegate field.
 */
using System;
using System.Drawing;
using ZennoVex.Extensions;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex.Providers.DeviceInfo
{
    public abstract class AbstractDeviceInfoProvider : IDeviceInfoProvider
    {
        /// <summary>
        /// Backing delegate for the event below; it is protected so subclasses can invoke it, and
        /// it stays null until a handler subscribes.
        /// </summary>
        protected EventHandler<DisplayInfoChangedEventArgs> _mainDisplayInfoChanged;
        private readonly object _lock = new object();

        public event EventHandler<DisplayInfoChangedEventArgs> MainDisplayInfoChanged
        {
            add
            {
                // Combining delegates is not atomic, so add and remove share one lock to keep
                // concurrent subscribers from being lost.
                lock (_lock)
                {
                    _mainDisplayInfoChanged += value;
                }
            }
            remove
            {
                lock (_lock)
                {
                    _mainDisplayInfoChanged -= value;
                }
            }
        }

        public abstract string DeviceName();
        public abstract bool FeatureAvailable(Feature feature);
        public abstract int GetScreenWidth();
        public abstract int GetScreenHeight();
        public abstract int GetBarHeight();
        public abstract Thickness GetSystemPadding();
        public abstract void SetStatusBarColor(Xamarin.Forms.Color color);
        public abstract PointF GetCoordinates(VisualElement view);

        public bool Match(string device)
        {
            // Only the device name is lowercased, so the argument must already be lowercase:
            // "ipad" matches a device named "iPad Pro", but "iPad" does not.
            return DeviceName().ToLower().Contains(device);
        }

        public bool Match(DeviceInfo deviceInfo)
        {
            return Match(deviceInfo.ToDescriptionString());
        }

        public virtual double GetFontScaleFactor()
        {
            return 1;
        }

        public virtual DisplayOrientation GetCurrent()
        {
            return DeviceDisplay.MainDisplayInfo.Orientation;
        }

        public virtual bool IsSmallTablet()
        {
            return false;
        }

        public virtual void HandleNewOrientation(bool isLandscape)
        {
        }
    }
}
