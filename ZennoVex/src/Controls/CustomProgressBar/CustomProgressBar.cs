/*
 * Extends ProgressBar with a bindable BorderColor that has no default given here, so it starts at
 * the default Color; nothing in this class draws it.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.CustomProgressBar
{
    public class CustomProgressBar : ProgressBar
    {
        public Color BorderColor
        {
            get => (Color)GetValue(BorderColorProperty);
            set => SetValue(BorderColorProperty, value);
        }

        public static readonly BindableProperty BorderColorProperty =
           BindableProperty.Create(nameof(BorderColor), typeof(Color), typeof(CustomProgressBar));
    }
}
