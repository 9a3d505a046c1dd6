/*
 * Code-behind for a selectable chip that shows a text label. Three bindable properties, Text,
 * TextStyle and TitleColor, push their new values onto the TextView label through change handlers.
 * A change of Text also rebuilds the accessibility name, which SetAccessibilityText places on
 * Container rather than on the chip itself.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Templates.Chips;
using ZennoVex.Resources;

namespace ZennoVex.Templates.Chips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChipsTagView : ChipsSelectableTagView
    {
        public ChipsTagView()
        {
            InitializeComponent();
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            "Text",
            typeof(string),
            typeof(ChipsRoundIconTagView),
            string.Empty,
            propertyChanged: (bindable, oldValue, newValue) => ((ChipsTagView) bindable).TextPropertyChanged(bindable, (string) oldValue, (string) newValue),
            defaultBindingMode: BindingMode.OneWay
        );

        /// <summary>
        /// The bindable argument is this same instance, so the handler works on it. It updates the
        /// label first and then the accessibility name, so the name is built from the new Text.
        /// </summary>
        private void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is ChipsTagView chipsTagView))
            {
                return;
            }
            chipsTagView.TextView.Text = (string) (object) newValue;
            SetAccessibilityText(chipsTagView);
        }

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// This default is read from Application.Current.Resources when the type is first
        /// initialised. StyleLoader.Init must therefore have run by then, or the indexer fails
        /// because the key is absent.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(
            "TextStyle",
            typeof(Style),
            typeof(ChipsTagView),
            Xamarin.Forms.Application.Current.Resources[Styles.StyleControls.LabelStyle.DarkSmallStyle],
            propertyChanged: (bindable, oldValue, newValue) => ((ChipsTagView) bindable).TextStylePropertyChanged(bindable, (Style) oldValue, (Style) newValue),
            defaultBindingMode: BindingMode.TwoWay
        );

        private void TextStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is ChipsTagView chipsTagView))
            {
                return;
            }
            chipsTagView.TextView.Style = newValue;
        }

        public Style TextStyle
        {
            get => (Style) GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        /// <summary>
        /// The changed callback calls the Color overload of TextPropertyChanged. The overload is
        /// chosen by the argument types.
        /// </summary>
        public static readonly BindableProperty TitleColorProperty = BindableProperty.Create(
            "TitleColor",
            typeof(Color),
            typeof(ChipsTagView),
            Color.Black,
            propertyChanged: (bindable, oldValue, newValue) => ((ChipsTagView) bindable).TextPropertyChanged(bindable, (Color) oldValue, (Color) newValue),
            defaultBindingMode: BindingMode.TwoWay
        );

        private void TextPropertyChanged(BindableObject bindable, Color oldValue, Color newValue)
        {
            if (!(bindable is ChipsTagView chipsTagView))
            {
                return;
            }
            chipsTagView.TextView.TextColor = (Color) (object) newValue;
        }

        public Color TitleColor
        {
            get => (Color) GetValue(TitleColorProperty);
            set => SetValue(TitleColorProperty, value);
        }

        /// <summary>
        /// The chip is removed from the accessibility tree and Container is exposed instead.
        /// Container is named with Text, a space, and AppStrings.Selected when the chip is
        /// selected; when it is not selected, the name is Text followed by a space and an empty
        /// string.
        /// </summary>
        protected override void SetAccessibilityText(ChipsSelectableTagView panel)
        {
            var tagView = (ChipsTagView) panel;
            AutomationProperties.SetIsInAccessibleTree(tagView, false);
            AutomationProperties.SetIsInAccessibleTree(Container, true);
            AutomationProperties.SetName(Container, tagView.Text + " " + (tagView.IsSelected ? AppStrings.Selected : string.Empty));
        }

    }
}
