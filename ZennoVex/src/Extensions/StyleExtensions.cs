using System.Globalization;
using System.Linq;
using Xamarin.Forms;

namespace ZennoVex.Extensions
{
    /// <summary>
    /// Reads the font size and text colour that a style, or a style it is based on, sets.
    /// </summary>
    public static class StyleExtensions
    {
        /// <summary>
        /// Null when no style or no FontSize setter.
        /// </summary>
        public static string GetFontSize(this Style style)
        {
            var value = style.GetSetterValue(nameof(Label.FontSize));

            return value == null ? null : System.Convert.ToString(value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Null when no style or no TextColor setter.
        /// </summary>
        public static Color? GetFontColor(this Style style)
        {
            return style.GetSetterValue(nameof(Label.TextColor)) is Color color ? color : (Color?)null;
        }

        private static object GetSetterValue(this Style style, string propertyName)
        {
            for (var current = style; current != null; current = current.BasedOn)
            {
                var setter = current.Setters.LastOrDefault(x => x.Property?.PropertyName == propertyName);
                if (setter != null)
                {
                    return setter.Value;
                }
            }

            return null;
        }
    }
}
