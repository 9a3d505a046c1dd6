/*
 * Text view whose TextStyle is applied whole to the inner TextView, not just its font size as in
 * AddMoreView. The change callback runs only when a different value is set, so the resource
 * default read at type initialization is never applied by it. Application.Current and that
 * resource must exist before first use.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Controls.ChipsView.ItemTemplates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SmallTitleView
    {
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(nameof(TextStyle),
            typeof(Style), typeof(SmallTitleView), (Style) Application.Current.Resources[Styles.StyleControls.LabelStyle.DarkSmallStyle], BindingMode.OneWay, null,
            (bindable, oldValue, newValue) => ((SmallTitleView) bindable).TextStylePropertyChanged(bindable, (Style) oldValue, (Style) newValue));

        private void TextStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is SmallTitleView view))
                return;

            view.TextView.Style = newValue;
        }

        public Style TextStyle
        {
            get => (Style) GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        public SmallTitleView()
        {
            InitializeComponent();
        }
    }
}
