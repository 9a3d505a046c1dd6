/*
 * Converts an array's Length to mebibytes by dividing by 1024 twice; null gives null.
 */
using System;

namespace ZennoVex.Helpers
{
    public static class ArrayHelper
    {
        public static double? GetSizeInMB(this Array source)
        {
            if (source == null) return null;

            return source.Length / 1024.0 / 1024.0;
        }
    }
}
