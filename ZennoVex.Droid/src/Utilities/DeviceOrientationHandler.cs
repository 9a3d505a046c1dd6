/*
 * Keeps one shared orientation policy for the app's activities and tells the device-info provider,
 * resolved through Splat's Locator, whether the screen is now landscape. When
 * OrientationShouldBeLocked is set, every change is treated as portrait and the activity is pinned
 * to portrait. ResetOrientationLock re-reads the rule from OriginalOrientationRule and pins
 * portrait again if needed.
 */
using Android.OS;
using Android.App;
using Android.Content.PM;
using Android.Content.Res;
using Splat;
using ZennoVex.Providers.DeviceInfo;

namespace ZennoVex.Droid.Utilities
{
    public class DeviceOrientationHandler
    {
        public static readonly DeviceOrientationHandler Instance = new DeviceOrientationHandler();

        public bool OrientationShouldBeLocked = OriginalOrientationRule();

        public void HandleOrientation(Activity activity, Orientation newOrientation)
        {
            // A locked handler also rewrites the orientation it reports, so the provider is told
            // false even when the device is physically in landscape.
            if (OrientationShouldBeLocked)
            {
                //only portrait mode is allowed when this condition is met
                newOrientation = Orientation.Portrait;
                LockRotation(activity, newOrientation);
            }

            // Any value other than Landscape, such as Undefined or Square, counts as not
            // landscape.
            bool IsLandscape = newOrientation == Orientation.Landscape;

            var deviceInfoService = Locator.Current.GetService<IDeviceInfoProvider>();
            deviceInfoService.HandleNewOrientation(IsLandscape);
        }

        private void LockRotation(Activity activity, Orientation orientation)
        {
            switch (orientation)
            {
                case Orientation.Portrait:
                    activity.RequestedOrientation = ScreenOrientation.Portrait;
                    break;

                case Orientation.Landscape:
                    activity.RequestedOrientation = ScreenOrientation.Landscape;
                    break;
            }
        }

        public void ResetOrientationLock(Activity activity)
        {
            OrientationShouldBeLocked = OriginalOrientationRule();

            //This logic must be same for all pages, don't forget reset lock in onWillDisappear event
            if (OrientationShouldBeLocked)
            {
                activity.RequestedOrientation = ScreenOrientation.Portrait;
            }
        }

        private static bool OriginalOrientationRule()
        {
            return false;
        }
    }
}
