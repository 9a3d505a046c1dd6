using System;
using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Providers.ToastNotifier;
using ZennoVex.Services.Utilities.Multilingual;
using Xamarin.Forms;

namespace ZennoVex.Helpers
{
    public static class StringHelper
    {
        public static string StripTagsRegex(this string source)
        {
            // Decodes entities before stripping, so encoded markup such as &lt;b&gt; is removed as
            // a tag too.
            return Regex.Replace(WebUtility.HtmlDecode(source), "<.*?>", string.Empty);
        }

        public static string StripHtmlTags(this string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return string.Empty;
            }

            // The lazy pattern matches the shortest tag, so text between two tags is kept; tags
            // broken across lines are not matched because '.' skips '\n'.
            var noTags = Regex.Replace(source, "<.*?>", string.Empty);

            var noNbsp = Regex.Replace(noTags, "&nbsp;", string.Empty);

            // Tabs and line breaks are deleted without a space, so "a\nb" becomes "ab".
            return Regex.Replace(noNbsp, @"\t|\n|\r", string.Empty).TrimStart().TrimEnd();
        }

        public static void ToToast(this string message, ToastType type = ToastType.Info)
        {
            // The notifier must be reached on the main thread, so callers may use this from any
            // thread.
            Device.BeginInvokeOnMainThread(() =>
            {
                var toastNotifier = Locator.Current.GetService<IToastNotifier>();

                toastNotifier?.Notify(type, message, TimeSpan.FromSeconds(2.5));
            });
        }

        public static string UpperFirst(this string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return string.Empty;
            }

            // Lowercases the rest, e.g. "hELLO" becomes "Hello".
            return $"{char.ToUpper(source[0])}{(source.Length > 1 ? source.Substring(1).ToLower() : string.Empty)}";
        }

        /// <summary>
        /// Only the first character changes, e.g. "at home" becomes "At home".
        /// </summary>
        public static string FirstCharToUpper(this string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return string.Empty;
            }

            return char.ToUpper(source[0]) + source.Substring(1);
        }

        public static string ToTitleCase(this string str)
        {
            // Throws on null, unlike the other helpers here.
            return CultureInfo.CurrentCulture.TextInfo.ToTitleCase(str.ToLower());
        }

        public static string ConvertLineBreak(this string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return string.Empty;
            }

            return source.Replace("<br>", "\n");
        }

        public static string ConvertLineBreakToHtml(this string source)
        {
            if (string.IsNullOrEmpty(source))
            {
                return string.Empty;
            }

            return source.Replace("\n", "<br>");
        }

        /// <summary>
        /// With some reason the translator could not protect the format chars. At the end if the translator fail, it will fall back to the default string
        /// </summary>
        public static string Format(this string format, params object[] args)
        {
            if (string.IsNullOrEmpty(format))
            {
                return format;
            }

            try
            {
                // A translated format with broken placeholders throws FormatException; the raw
                // format text is returned instead of crashing.
                return string.Format(format, args);
            }
            catch (Exception e)
            {
                e.TrackError($"[Error] String.Format: {format}", shouldReport: false);
            }

            return format;
        }

        /// <summary>
        /// With some reason the translator could not protect the format chars. At the end if the translator fail, it will fall back to the default string
        /// </summary>
        public static string MultilingualFormat(string format, params object[] args)
        {
            if (string.IsNullOrEmpty(format))
            {
                return format;
            }

            // May the default has the format so we try to format first
            try
            {
                return string.Format(format, args);
            }
            catch (Exception e)
            {
                e.TrackError($"[Error] String.MultilingualFormat: {format}", shouldReport: false);
            }

            // Try to format as translation value
            try
            {
                // A missing service throws inside this try and falls through to returning the raw
                // format.
                var multilingualService = Locator.Current.GetService<IMultilingualService>();

                return string.Format(multilingualService.GetDefaultValue(format), args);
            }
            catch (Exception e)
            {
                e.TrackError($"[Error] String.Format: {format}", shouldReport: false);
            }

            return format;
        }
    }
}
