namespace ZennoVex.Extensions
{
    /// <summary>
    /// Number conversions of ids and inputs kept as text; text that is not a number gives 0 or null.
    /// </summary>
    public static class StringExtension
    {
        public static long ToLong(this string value)
        {
            return long.TryParse(value, out var result) ? result : 0;
        }

        public static long? ToNullableLong(this string value)
        {
            return long.TryParse(value, out var result) ? result : (long?)null;
        }

        public static int ToInt(this string value)
        {
            return int.TryParse(value, out var result) ? result : 0;
        }

        public static int? ToNullableInt(this string value)
        {
            return int.TryParse(value, out var result) ? result : (int?)null;
        }
    }
}
