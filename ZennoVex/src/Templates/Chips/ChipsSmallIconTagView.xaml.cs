/*
 * A chip that shows an icon next to a text label, built on the selectable tag base view. Each of
 * the four bindable properties registers a change callback that copies the new value straight into
 * a child view declared in the XAML, either IconView or TextView. Xamarin.Forms runs these
 * callbacks only when a value changes, so defaults are never pushed to the children. A Text change
 * also rebuilds the accessible name, which joins the label with the selection state.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Chips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChipsSmallIconTagView : ChipsSelectableTagView
    {
        public ChipsSmallIconTagView()
        {
            // Builds the XAML tree that supplies IconView, TextView and Container, which every
            // property callback below dereferences.
            InitializeComponent();
        }

        /// <summary>
        /// A null default means no icon is shown until a source is bound.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create("IconSource", typeof(ImageSource), typeof(ChipsSmallIconTagView), null, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((ChipsSmallIconTagView)bindable).IconSourcePropertyChanged(bindable, (ImageSource)oldValue, (ImageSource)newValue);
            });

        private void IconSourcePropertyChanged(BindableObject bindable, ImageSource oldValue, ImageSource newValue)
        {
            // The callback acts on the bindable object passed in, which is the same instance the
            // static delegate cast.
            if (!(bindable is ChipsSmallIconTagView tagView))
            {
                return;
            }

            tagView.IconView.Source = newValue;
        }

        public ImageSource IconSource
        {
            get
            {
                return (ImageSource)GetValue(IconSourceProperty);
            }
            set
            {
                SetValue(IconSourceProperty, value);
            }
        }

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create("Text", typeof(string), typeof(ChipsSmallIconTagView), string.Empty, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((ChipsSmallIconTagView)bindable).TextPropertyChanged(bindable, (string)oldValue, (string)newValue);
            });

        private void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is ChipsSmallIconTagView tagView))
            {
                return;
            }

            tagView.TextView.Text = newValue;
            // Rebuilds the accessible name so screen readers announce the new label.
            SetAccessibilityText(tagView);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Because the arguments are Colors, overload resolution picks the Color version of
        /// TextPropertyChanged, which sets the label's text color and not its text.
        /// </summary>
        public static readonly BindableProperty TitleColorProperty =
            BindableProperty.Create("TitleColor", typeof(Color), typeof(ChipsSmallIconTagView), Color.Black, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((ChipsSmallIconTagView)bindable).TextPropertyChanged(bindable, (Color)oldValue, (Color)newValue);
            });

        private void TextPropertyChanged(BindableObject bindable, Color oldValue, Color newValue)
        {
            if (!(bindable is ChipsSmallIconTagView tagView))
            {
                return;
            }

            tagView.TextView.TextColor = newValue;
        }

        public Color TitleColor
        {
            get { return (Color)GetValue(TitleColorProperty); }
            set { SetValue(TitleColorProperty, value); }
        }

        /// <summary>
        /// Changes go to RadiusPropertyChanged, which writes the value to both height and width.
        /// For example, IconSize 16 requests a 16 by 16 icon.
        /// </summary>
        public static readonly BindableProperty IconSizeProperty =
            BindableProperty.Create("IconSize", typeof(double), typeof(ChipsSmallIconTagView), 12d, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((ChipsSmallIconTagView)bindable).RadiusPropertyChanged(bindable, (double)oldValue, (double)newValue);
            });

        public double IconSize
        {
            get
            {
                return (double)GetValue(IconSizeProperty);
            }
            set
            {
                SetValue(IconSizeProperty, value);
            }
        }

        private void RadiusPropertyChanged(BindableObject bindable, double oldValue, double newValue)
        {
            if(!(bindable is ChipsSmallIconTagView tagView))
            {
                return;
            }

            tagView.IconView.HeightRequest = newValue;
            tagView.IconView.WidthRequest = newValue;
        }

        /// <summary>
        /// Removes the chip itself from the accessibility tree and exposes only Container, so
        /// assistive tools see one element. With Text "Music", its name is "Music " plus the
        /// Selected string when selected, or "Music " with a trailing space when not.
        /// </summary>
        protected override void SetAccessibilityText(ChipsSelectableTagView panel)
        {
            // Any panel of another type makes this cast throw InvalidCastException.
            var iconPanel = (ChipsSmallIconTagView)panel;

            AutomationProperties.SetIsInAccessibleTree(iconPanel, false);
            AutomationProperties.SetIsInAccessibleTree(Container, true);

            AutomationProperties.SetName(Container, iconPanel.Text + " " + (iconPanel.IsSelected ? ZennoVex.Resources.AppStrings.Selected : ""));
        }
    }
}
