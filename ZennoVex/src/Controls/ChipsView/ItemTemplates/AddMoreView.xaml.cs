/*
 * Button view whose Text and TextStyle are forwarded to its inner ButtonView by change callbacks.
 * These run only when a new, different value is set, so until then ButtonView keeps what its XAML
 * gives it, not the property defaults.
 */
using System.Linq;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
// ReSharper disable UnusedAutoPropertyAccessor.Global

namespace ZennoVex.Controls.ChipsView.ItemTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AddMoreView
    {
        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text),
            typeof(string), typeof(Templates.Chips.ChipsRoundIconTagView), string.Empty, BindingMode.OneWay, null,
            (bindable, oldValue, newValue) => ((AddMoreView) bindable).TextPropertyChanged(bindable, (string) oldValue, (string) newValue));

        private void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is AddMoreView view))
                return;

            view.ButtonView.Text = newValue;
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// The default style is read from the application resources when this static field is first
        /// initialized, so Application.Current and that resource must exist before the type is
        /// first used.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(nameof(TextStyle),
            typeof(Style), typeof(AddMoreView), (Style) Application.Current.Resources[Styles.StyleControls.LabelStyle.DarkSmallStyle], BindingMode.OneWay, null,
            (bindable, oldValue, newValue) => ((AddMoreView) bindable).TextStylePropertyChanged(bindable, (Style) oldValue, (Style) newValue));

        private void TextStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is AddMoreView view))
                return;

            // Only a font size setter listed directly on this style is copied, and its value must
            // be a boxed double or the cast throws; BasedOn and other setters are ignored.
            var setter = newValue?.Setters.FirstOrDefault(x => x.Property == Label.FontSizeProperty);

            if (setter != null)
                view.ButtonView.FontSize = (double) setter.Value;
        }

        public Style TextStyle
        {
            get => (Style) GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        public AddMoreView()
        {
            InitializeComponent();
        }
    }
}
