/*
 * Static helpers that turn an HTML fragment into a full page; each takes the markup string and
 * returns a modified copy. The helpers depend on one another's output: AddHeadTag needs <html>,
 * AddBodyTag needs </head>, AddScriptTag needs </body>, AddMetaViewPort needs <head>, AddStyle
 * needs </head>, and AddScriptLinkForImg needs <script>. A helper whose anchor is missing returns
 * its input unchanged. BaseUrl and AccessToken are shared static state that AddScriptLinkForImg
 * writes into the page, so they must be set before it runs.
 */
using FFImageLoading.Transformations;
using Splat;
using System;
using System.IO;
using System.Reflection;
using System.Text.RegularExpressions;
using ZennoVex.Extensions;
using ZennoVex.Providers.File;
using ZennoVex.Styles;
using Xamarin.Forms;

namespace ZennoVex.Controls.WebViewExtendedControl
{
    public static class WebViewExtendedUtil
    {
        public static string Domain { get; set; }

        public static string AccessToken;
        public static string BaseUrl;

        private const string TAG_HTML = "html";
        private const string TAG_HEAD = "head";
        private const string TAG_BODY = "body";
        private const string TAG_STYLE = "style";
        private const string TAG_SCRIPT = "script";

        /// <summary>
        /// Removes every &lt;script element, matched case-insensitively, and then every on-prefixed
        /// attribute inside a tag.
        /// </summary>
        public static string CheckVulnerability(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return value;

            int index;
            // Each pass cuts from <script to whichever comes first, a later </script> or a later
            // />, or to the end of the string if neither exists. For example, <script>x</script>ok
            // becomes ok, because the closing tag ends at index 18.
            while ((index = value.IndexOf("<script", StringComparison.OrdinalIgnoreCase)) > -1)
            {
                int closingTagIndex = value.IndexOf("</script>", index, StringComparison.OrdinalIgnoreCase);
                if (closingTagIndex > -1)
                {
                    closingTagIndex += "</script>".Length;
                }

                int endTagIndex = value.IndexOf("/>", index, StringComparison.Ordinal);
                if (endTagIndex > -1)
                {
                    endTagIndex += "/>".Length;

                    // The self-closing end wins only when it comes before the closing tag. So
                    // <script src=a/>text</script> loses just <script src=a/> and keeps
                    // text</script>.
                    if (endTagIndex < closingTagIndex || closingTagIndex < 0)
                        closingTagIndex = endTagIndex;
                }

                if (closingTagIndex < 0) closingTagIndex = value.Length;

                value = value.Remove(index, closingTagIndex - index);

            }

            const string EVENT_HANDLER_PATTERN = @"(<[^>]*?)\son[a-z]+\s*=\s*(""[^""]*""|'[^']*'|[^\s>]+)";
            // Each Replace pass strips at most the first handler of each tag, because every match
            // starts at the tag's <. The loop therefore repeats until none are left: <a
            // onclick="x" onfocus='y'> takes two passes to become <a>.
            while (Regex.IsMatch(value, EVENT_HANDLER_PATTERN, RegexOptions.IgnoreCase))
            {
                value = Regex.Replace(value, EVENT_HANDLER_PATTERN, "$1", RegexOptions.IgnoreCase);
            }

            return value;
        }

        /// <summary>
        /// Only the literal, attribute-free &lt;html&gt; counts as present. Anything else is
        /// wrapped whole, so x becomes &lt;html&gt;x&lt;/html&gt;.
        /// </summary>
        public static string AddHtmlTag(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return value;

            if (value.Contains($"<{TAG_HTML}>"))
                return value;

            return $"<{TAG_HTML}>{value}</{TAG_HTML}>";
        }

        public static string AddHeadTag(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return value;

            if (value.Contains($"<{TAG_HEAD}>"))
                return value;

            var customIndex = value.IndexOf($"<{TAG_HTML}>");

            if (customIndex < 0)
                return value;

            return value.Insert(customIndex + $"<{TAG_HTML}>".Length, $"<{TAG_HEAD}></{TAG_HEAD}>");
        }

        /// <summary>
        /// The body opens right after &lt;/head&gt; and closes right before the first
        /// &lt;/html&gt;. If &lt;/html&gt; is missing, the body is left open.
        /// </summary>
        public static string AddBodyTag(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return value;

            if (value.Contains($"<{TAG_BODY}>"))
                return value;

            int customIndex = value.IndexOf($"</{TAG_HEAD}>");

            if (customIndex < 0)
                return value;

            value = value.Insert(customIndex + $"</{TAG_HEAD}>".Length, $"<{TAG_BODY}>");

            customIndex = value.IndexOf($"</{TAG_HTML}>");

            if (customIndex < 0)
                return value;

            return value.Insert(customIndex, $"</{TAG_BODY}>");
        }

        public static string AddScriptTag(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return value;

            if (value.Contains($"<{TAG_SCRIPT}>"))
                return value;

            var customIndex = value.IndexOf($"</{TAG_BODY}>");

            if (customIndex < 0)
                return value;

            return value.Insert(customIndex, $"<{TAG_SCRIPT}></{TAG_SCRIPT}>");
        }

        public static string AddMetaViewPort(string value)
        {
            const string META_TAG_CUSTOM = "<meta name=\"viewport\" content=\"width=device-width, initial-scale=1,maximum-scale=1.0, minimum-scale=1.0\">";

            if (string.IsNullOrWhiteSpace(value))
                return value;

            if (value.Contains($"<{TAG_HEAD}>"))
            {
                int customIndex = value.IndexOf($"<{TAG_HEAD}>") + $"<{TAG_HEAD}>".Length;
                value = value.Insert(customIndex, META_TAG_CUSTOM);
            }
            return value;
        }

        public static string AddStyle(string value, Style customStyle)
        {
            // The {0}, {1} and {2} markers are filled with string.Replace rather than
            // string.Format, because the CSS braces in this template would break format parsing.
            const string STYLE_TAG_CUSTOM = "<style> @font-face {font-family: 'Source Sans Pro';src: url(data:application/x-font-woff;charset=utf-8;base64,{0}) format('woff');font-weight: normal;font-style: normal;}body { margin: 0; font-family: 'Source Sans Pro', sans-serif; color: {1}; font-size: {2}px; overflow-wrap: break-word;word-wrap: break-word;word-break: break-word; } img { max-width: 100%; display:block; float:none;} a { word-break: break-all; color: #429c42; } </style>";

            if (string.IsNullOrWhiteSpace(value))
                return value;

            var customIndex = value.IndexOf($"</{TAG_HEAD}>");

            if (customIndex < 0)
                return value;

            string fontType;
            // The font's bundle path differs per platform. Any platform other than iOS or Android
            // throws NotSupportedException before the font is read.
            if (Device.RuntimePlatform == "iOS")
            {
                fontType = "Fonts/SourceSansPro/SourceSansPro-Regular.ttf.woff";
            }
            else if (Device.RuntimePlatform == "Android")
            {
                fontType = "SourceSansPro-Regular.ttf.woff";
            }
            else
            {
                throw new NotSupportedException("Platform isn't supported: WebViewExtendedUtil.GetAddLinkForImgScript");
            }

            string fontSize = customStyle.GetFontSize();
            // The WOFF file is read as base64 through the IFileProvider registered with Splat's
            // locator. It is embedded inline as a data URL, so the page needs no file access for
            // the font.
            string font = Locator.Current.GetService<IFileProvider>().ReadBase64FromBundleResource(fontType);

            if (fontSize == null)
                fontSize = Application.Current.Resources[FontStyle.FontMediumSize].ToString();

            Color color = customStyle.GetFontColor() ?? (Color)Application.Current.Resources[ColorStyle.GrayColor];

            // Each channel is scaled from 0–1 to 0–255 and truncated, giving #RRGGBBAA with alpha
            // last. For example, opaque Color(1, 0.5, 0) gives #FF7F00FF, since 0.5 * 255 = 127.5
            // truncates to 127 = 7F.
            int redColorValue = (int)(color.R * 255);
            int greenColorValue = (int)(color.G * 255);
            int blueColorValue = (int)(color.B * 255);
            int alphaColorValue = (int)(color.A * 255);

            var customColor = $"#{redColorValue:X2}{greenColorValue:X2}{blueColorValue:X2}{alphaColorValue:X2}";

            var styleText = STYLE_TAG_CUSTOM.Replace("{0}", font).Replace("{1}", customColor).Replace("{2}", fontSize);

            return value.Insert(customIndex, styleText);
        }

        public static string AddScriptLinkForImg(string value)
        {
            var assembly = typeof(WebViewExtendedUtil).GetTypeInfo().Assembly;

            string script = string.Empty;
            // The script body comes from a resource embedded in this assembly. If the resource is
            // missing the body stays empty, but the baseUrl and token declarations are still
            // prepended.
            Stream stream = assembly.GetManifestResourceStream("ZennoVex.Controls.WebViewExtendedControl.Scripts.AddLinkForImgScript.js");

            if (stream != null)
            {
                using (var reader = new StreamReader(stream))
                {
                    script = reader.ReadToEnd();
                }
            }

            // access token
            script = $"var baseUrl = '{BaseUrl}';\nvar access_token_core_service = '{AccessToken}';\n" + script;

            // A null BaseUrl or AccessToken interpolates as an empty string inside the quotes. The
            // script is inserted right after the first literal <script>.
            if (!string.IsNullOrWhiteSpace(script) && value.Contains($"<{TAG_SCRIPT}>"))
            {
                var customIndex = value.IndexOf($"<{TAG_SCRIPT}>") + $"<{TAG_SCRIPT}>".Length;
                value = value.Insert(customIndex, script);
            }

            return value;
        }
    }
}
