using System;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Text;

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

        /// <summary>
        /// The part of an id before the separator, e.g. "12#5" gives "12"; an id without it is
        /// returned as it is.
        /// </summary>
        public static string GetSplitId(this string id, char separator = '#')
        {
            return id?.Split(separator)[0];
        }

        /// <summary>
        /// Lower case, without accents and white space, so that search text and search indexes
        /// compare in one form.
        /// </summary>
        public static string ToNormalizedString(this string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return value;
            }

            var decomposed = value.Normalize(NormalizationForm.FormD);
            var chars = decomposed.Where(c => CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark && !char.IsWhiteSpace(c)).ToArray();

            return new string(chars).Normalize(NormalizationForm.FormC).ToLowerInvariant();
        }

        /// <summary>
        /// A dotted version as a number: the first dot stays the decimal point and the others go,
        /// e.g. "2.4.5.6" gives 2.456; text that is no version gives 0.
        /// </summary>
        public static float ToFloatVersionNumber(this string version)
        {
            if (string.IsNullOrWhiteSpace(version))
            {
                return 0;
            }

            var parts = version.Trim().Split('.');
            var number = parts.Length > 1 ? parts[0] + "." + string.Concat(parts.Skip(1)) : parts[0];

            return float.TryParse(number, NumberStyles.Float, CultureInfo.InvariantCulture, out var result) ? result : 0;
        }

        /// <summary>
        /// Converts plain text (a number, a flag, an enum name...) to T; text that does not convert
        /// gives default(T).
        /// </summary>
        public static T TryParse<T>(this string value)
        {
            try
            {
                return (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromInvariantString(value);
            }
            catch (Exception)
            {
                return default(T);
            }
        }
    }
}
