using System;

namespace ZennoVex.Extensions
{
    /// <summary>
    /// Math extension for doubles.
    /// </summary>
    public static class DoubleExtensions
    {
        /// <summary>
        /// Limits double value using mix and max visits
        /// </summary>
        /// <param name="self">Current value</param>
        /// <param name="min">Minimal possible value</param>
        /// <param name="max">Maximal possible value</param>
        /// <returns>Value which definitely within the given range</returns>
        public static double Clamp(this double self, double min, double max)
        {
            // If min exceeds max the result is always max.
            return Math.Min(max, Math.Max(self, min));
        }
    }
}
