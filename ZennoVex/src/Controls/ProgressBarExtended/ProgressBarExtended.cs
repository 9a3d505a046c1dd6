/*
 * A ProgressBar that adds a bindable integer ProgressHeight, 2 by default; its value is only
 * stored and read back through the property system.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.ProgressBarExtended
{
    public class ProgressBarExtended : ProgressBar
    {
        public static readonly BindableProperty ProgressHeightProperty = BindableProperty.Create(nameof(ProgressHeight), typeof(int), typeof(ProgressBarExtended), defaultValue: 2);

        public int ProgressHeight
        {
            get => (int)GetValue(ProgressHeightProperty);
            set => SetValue(ProgressHeightProperty, value);
        }
    }
}
