/*
 * Maps enum values to and from their Description texts, translated strings, numbers and names.
 * Whenever a value can't be matched, the result falls back to the type's DefaultValue attribute or
 * to zero. Descriptions are read from the field named by the value. Translation uses the
 * Description as its key in the IMultilingualService resolved from Splat's Locator. IsContain
 * tests flag bits, and DistinctBy filters any sequence by key.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using Splat;
using ZennoVex.Services.Utilities.Multilingual;

namespace ZennoVex.Extensions
{
    public static class EnumExtensions
    {
        public static string ToDescriptionString(this object value)
        {
            // Casts first, so a non-enum argument throws InvalidCastException.
            return ((Enum)value).ToDescriptionString();
        }

        public static string ToDescriptionString(this Enum val)
        {
            // Looks up the field named by ToString, so values without a member name of their own,
            // such as combined flags, give empty text, as does a member with no Description.
            if (!(val.GetType()?.GetField(val.ToString())?.GetCustomAttributes(typeof(DescriptionAttribute), false) is DescriptionAttribute[] attributes) || attributes.Length == 0)
            {
                return string.Empty;
            }

            return attributes[0].Description;
        }

        public static string ToMultilingualString(this object val)
        {
            if (val is Enum @enum)
            {
                return @enum.ToMultilingualString();
            }

            return null;
        }

        public static string ToMultilingualString(this Enum val)
        {
            if (!(val.GetType()?.GetField(val.ToString())?.GetCustomAttributes(typeof(DescriptionAttribute), false) is DescriptionAttribute[] attributes) || attributes.Length == 0 || string.IsNullOrEmpty(attributes[0].Description))
            {
                return string.Empty;
            }

            // The Description text is used as the lookup key, not shown directly.
            return Locator.Current.GetService<IMultilingualService>()[attributes[0].Description];
        }

        public static TEnum FromDescription<TEnum>(this string description)
        where TEnum : struct
        {
            foreach (object val in Enum.GetValues(typeof(TEnum)))
            {
                // Compares each value's Description by Equals; the first match wins, and no match
                // gives the default value.
                if (Equals(description, val.ToDescriptionString()))
                {
                    return (TEnum)val;
                }
            }

            return GetDefaultValue<TEnum>();
        }

        public static TEnum ConvertToEnum<TEnum>(this string status)
        where TEnum : struct
        {
            if (string.IsNullOrWhiteSpace(status))
            {
                return GetDefaultValue<TEnum>();
            }

            // Numeric text goes through the int overload, so "2" maps only to a defined value 2;
            // names are tried exactly first and then ignoring case.
            if (int.TryParse(status, out var result))
            {
                return result.ConvertToEnum<TEnum>();
            }

            if (Enum.IsDefined(typeof(TEnum), status))
            {
                return (TEnum)Enum.Parse(typeof(TEnum), status);
            }

            // The IsDefined check rejects parses that produced a number with no member name.
            if (Enum.TryParse(status, true, out TEnum resultTryParse) && Enum.IsDefined(typeof(TEnum), resultTryParse.ToString()))
            {
                return resultTryParse;
            }

            return GetDefaultValue<TEnum>();
        }

        public static TEnum ConvertToEnum<TEnum>(this int status)
        where TEnum : struct
        {
            if (Enum.IsDefined(typeof(TEnum), status))
            {
                return (TEnum)Enum.ToObject(typeof(TEnum), status);
            }

            return GetDefaultValue<TEnum>();
        }

        public static int Ordinal<TEnum>(this TEnum status)
        where TEnum : struct
        {
            if (Enum.IsDefined(typeof(TEnum), status))
            {
                return (int)Enum.ToObject(typeof(TEnum), status);
            }

            // Undefined values report the default value's number instead.
            return (int)Enum.ToObject(typeof(TEnum), GetDefaultValue<TEnum>());
        }

        public static string OrdinalToString<TEnum>(this TEnum status)
        where TEnum : struct
        {
            if (Enum.IsDefined(typeof(TEnum), status))
            {
                return ((int)Enum.ToObject(typeof(TEnum), status)).ToString();
            }

            return ((int)Enum.ToObject(typeof(TEnum), GetDefaultValue<TEnum>())).ToString();
        }

        public static TEnum ConvertToEnum<TEnum>(this int? status)
        where TEnum : struct
        {
            if (!status.HasValue)
            {
                return GetDefaultValue<TEnum>();
            }

            return status.GetValueOrDefault().ConvertToEnum<TEnum>();
        }

        public static TEnum GetDefaultValue<TEnum>()
        where TEnum : struct
        {
            // A DefaultValue attribute on the enum type overrides default(TEnum), which is zero.
            if (typeof(TEnum).GetCustomAttributes(typeof(DefaultValueAttribute), false) is DefaultValueAttribute[] attributes && attributes.Length > 0)
            {
                return (TEnum)attributes[0].Value;
            }

            return default(TEnum);
        }

        public static bool IsContain(this Enum source, Enum flag)
        {
            ulong sourceLong = Convert.ToUInt64(source);
            ulong flagLong   = Convert.ToUInt64(flag);

            // True only when every bit of flag is set in source: 0b101 contains 0b100 but not
            // 0b110, and a zero flag always matches.
            return (sourceLong & flagLong) == flagLong;
        }

        // http://stackoverflow.com/a/4087514
        public static IEnumerable<TSource> DistinctBy<TSource, TKey>(this IEnumerable<TSource> source, Func<TSource, TKey> keySelector)
        {
            // Streams lazily and keeps the first element for each key; later elements with a key
            // already seen are dropped.
            HashSet<TKey> seenKeys = new HashSet<TKey>();
            foreach (TSource element in source)
            {
                if (seenKeys.Add(keySelector(element)))
                {
                    yield return element;
                }
            }
        }
    }
}
