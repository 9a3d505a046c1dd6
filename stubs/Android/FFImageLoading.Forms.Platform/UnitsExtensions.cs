// Stand-in for FFImageLoading's Android UnitsExtensions: dp to pixels and back by the screen density.
using Android.App;

namespace FFImageLoading.Extensions
{
    public static class UnitsExtensions
    {
        private static float Density => Application.Context?.Resources.DisplayMetrics.Density ?? 1;

        public static int DpToPixels(this int dp)
        {
            return (int)System.Math.Round(dp * Density);
        }

        public static int DpToPixels(this double dp)
        {
            return (int)System.Math.Round(dp * Density);
        }

        public static int PixelsToDp(this int px)
        {
            return (int)System.Math.Round(px / Density);
        }

        public static int PixelsToDp(this double px)
        {
            return (int)System.Math.Round(px / Density);
        }
    }
}
