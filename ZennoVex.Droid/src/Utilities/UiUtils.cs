/*
 * Color and font helpers for Android views: channel scaling, a saturation transform, and loading a
 * typeface from the app's assets.
 */
using System;
using Android.Content;
using Android.Graphics;

namespace ZennoVex.Droid.Utilities
{
    public static class UiUtils
    {
        /// <summary>
        /// Scales every channel except the largest by factor and caps the result at 255, keeping
        /// alpha. For example, (200,100,50) with factor 1.5 gives (200,150,75).
        /// </summary>
        public static Color ModifyColor(this Color color, float factor)
        {
            byte alpha = color.A;
            int max = Math.Max(color.R, Math.Max(color.G, color.B));
            int red = (color.R == max) ? color.R : (int) Math.Round(color.R*factor);
            int green = (color.G == max) ? color.G : (int) Math.Round(color.G*factor);
            int blue = (color.B == max) ? color.B : (int) Math.Round(color.B*factor);
            return Color.Argb(alpha, Math.Min(red, 255), Math.Min(green, 255), Math.Min(blue, 255));
        }

        /// <summary>
        /// A saturation of 1 leaves each channel unchanged, and 0 turns the color gray using the
        /// weighted channel sum. Alpha is also set from saturation, so 0.3 gives an alpha of 76.
        /// </summary>
        public static Color Saturate(Color c, double saturation)
        {
            var s = saturation;
            Func<double, int> mod = i => Math.Min(255, Math.Max(0, Convert.ToInt32(i)));

            return Color.Argb((int)(255 * saturation),
                mod((0.213 + 0.787 * s) * c.R + (0.715 - 0.715 * s) * c.G + (0.072 - 0.072 * s) * c.B),
                mod((0.213 - 0.213 * s) * c.R + (0.715 + 0.285 * s) * c.G + (0.072 - 0.072 * s) * c.B),
                mod((0.213 - 0.213 * s) * c.R + (0.715 - 0.715 * s) * c.G + (0.072 + 0.928 * s) * c.B));
        }

        //"fonts/OpenSans-Light#Regular"
        public static Typeface GetTypeface(string fontFamily)
        {
            var index = fontFamily.LastIndexOf("#");
            string fontPath = string.Empty;
            // Text after the last '#' is dropped. With no '#', or one at index 0, the path stays
            // empty.
            if (index > 0)
            {
                fontPath = fontFamily.Substring(0, index);
            }

            return Typeface.CreateFromAsset(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity.Assets, fontPath);
        }
    }
}
