namespace ZennoVex.Extensions
{
    /// <summary>
    /// Numeric ids turned back into the text form the services take.
    /// </summary>
    public static class LongExtension
    {
        /// <summary>
        /// Null stays null.
        /// </summary>
        public static string ToNullableString(this long? value)
        {
            return value?.ToString();
        }

        public static string ToNullableString(this long value)
        {
            return value.ToString();
        }

        /// <summary>
        /// Null stays null, so a missing id is never compared equal to a real one.
        /// </summary>
        public static string ToIdString(this long? value)
        {
            return value?.ToString();
        }

        public static string ToIdString(this long value)
        {
            return value.ToString();
        }
    }
}
