/*
 * Extends the Xamarin.Forms Entry with three bindable settings, each registered as a static
 * BindableProperty and exposed through a CLR property that reads and writes it with GetValue and
 * SetValue. The class only stores these values and applies none of them itself.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.EntryExtended
{
    public class EntryExtended : Entry
    {
        /// <summary>
        /// Defaults to true, so a border is requested unless it is cleared. OneWay lets bindings
        /// flow only from the source into this control.
        /// </summary>
        public static readonly BindableProperty HasBorderProperty = BindableProperty.Create(nameof(HasBorder), typeof(bool), typeof(EntryExtended), true, BindingMode.OneWay);

        public static readonly BindableProperty HasNumericMinusProperty = BindableProperty.Create(nameof(HasNumericMinus), typeof(bool), typeof(EntryExtended), false, BindingMode.OneWay);

        /// <summary>
        /// Defaults to Transparent, so an unset cursor color has zero alpha.
        /// </summary>
        public static readonly BindableProperty CursorColorProperty = BindableProperty.Create(nameof(CursorColor), typeof(Color), typeof(EntryExtended), Color.Transparent, BindingMode.OneWay);

        public bool HasBorder
        {
            get
            {
                return (bool)GetValue(HasBorderProperty);
            }
            set
            {
                SetValue(HasBorderProperty, value);
            }
        }

        public bool HasNumericMinus
        {
            get
            {
                return (bool)GetValue(HasNumericMinusProperty);
            }
            set
            {
                SetValue(HasNumericMinusProperty, value);
            }
        }

        public Color CursorColor
        {
            get
            {
                return (Color)GetValue(CursorColorProperty);
            }
            set
            {
                SetValue(CursorColorProperty, value);
            }
        }
    }
}
