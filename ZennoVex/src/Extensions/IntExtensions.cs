/*
 * Inclusive range test for integers: both minimum and maximum count as within.
 */
namespace ZennoVex.Extensions
{
    public static class IntExtensions
    {
        public static bool IsWithin(this int value, int minimum, int maximum)
        {
            return value >= minimum && value <= maximum;
        }
    }
}
