/*
 * Turns a bound HTML string into a full page for the extended web view by passing it through a
 * fixed chain of WebViewExtendedUtil steps. Each step takes the previous step's output. Any value
 * that is not a string yields an empty string.
 */
using System;
using System.Globalization;
using ZennoVex.Controls.WebViewExtendedControl;
using ZennoVex.Helpers;
using Xamarin.Forms;

namespace ZennoVex.Converters
{
    public class HtmlConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var htmlSource = (value as string);

            if (htmlSource != null)
            {
                // Each call works on the text the one before it returned, so reordering changes
                // what later steps see. The vulnerability check runs before any tags are added.
                htmlSource = WebViewExtendedUtil.CheckVulnerability(htmlSource);
                htmlSource = WebViewExtendedUtil.AddHtmlTag(htmlSource);
                htmlSource = WebViewExtendedUtil.AddHeadTag(htmlSource);
                htmlSource = WebViewExtendedUtil.AddBodyTag(htmlSource);
                htmlSource = WebViewExtendedUtil.AddScriptTag(htmlSource);
                htmlSource = WebViewExtendedUtil.AddMetaViewPort(htmlSource);
                // A parameter that does not implement IHaveStyle passes a null custom style.
                htmlSource = WebViewExtendedUtil.AddStyle(htmlSource,(  parameter as IHaveStyle)?.CustomStyle);
                htmlSource = WebViewExtendedUtil.AddScriptLinkForImg(htmlSource);
                return htmlSource;
            }

            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
