/*
 * Packs and unpacks Android measure specs, which keep the mode in the top two bits and the size in
 * the lower 30.
 */
using Android.Views;

namespace ZennoVex.Droid.Utilities
{
    internal static class MeasureSpecFactory
    {
        public static int GetSize(int measureSpec)
        {
            const int modeMask = 0x3 << 30;
            return measureSpec & ~modeMask;
        }

        public static int MakeMeasureSpec(int size, MeasureSpecMode mode)
        {
            return size + (int)mode;
        }
    }
}
