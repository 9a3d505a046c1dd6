using Android.Content;
using Android.Views;
using Android.Views.Accessibility;

namespace ZennoVex.Droid.Utilities
{
    public static class MiscUtils
    {
        /// <summary>
        /// Pixels to density-independent pixels, by the screen density of the context.
        /// </summary>
        public static float PixelToDp(Context context, float pixels)
        {
            return pixels / context.Resources.DisplayMetrics.Density;
        }

        /// <summary>
        /// Density-independent pixels to pixels, by the screen density of the context.
        /// </summary>
        public static int DpToPixel(this Context context, float dp)
        {
            return (int)System.Math.Round(dp * context.Resources.DisplayMetrics.Density);
        }

        /// <summary>
        /// True when the raw screen point (x, y) lies within the view's bounds on screen.
        /// </summary>
        public static bool IsPointInsideView(View view, float x, float y)
        {
            var location = new int[2];
            view.GetLocationOnScreen(location);
            return x >= location[0] && x <= location[0] + view.Width
                && y >= location[1] && y <= location[1] + view.Height;
        }

        public static bool IsAccessibilityEnabled(this Context context)
        {
            var accessibilityManager = context?.GetSystemService(Context.AccessibilityService) as AccessibilityManager;
            return accessibilityManager?.IsEnabled == true;
        }
    }
}
