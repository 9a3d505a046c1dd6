/*
 * Shows a selectable chip made of an icon and a text label. Two two-way bindable properties copy
 * each new value straight into the XAML-named IconView and TextView. A Text change also rebuilds
 * the accessibility setup: the chip itself is hidden from screen readers, and its Container is
 * read out with the text plus a selected marker.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using FFImageLoading.Transformations;
using ZennoVex.Resources;

namespace ZennoVex.Templates.Chips
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ChipsRoundIconTagView : ChipsSelectableTagView
    {
        public static readonly BindableProperty IconSourceProperty =
                BindableProperty.Create(nameof(IconSource), typeof(ImageSource), typeof(ChipsRoundIconTagView),
                    defaultValue: null, BindingMode.TwoWay,
                    propertyChanged: (bindable, oldValue, newValue) => ((ChipsRoundIconTagView)bindable).IconSourcePropertyChanged(bindable, (ImageSource)oldValue, (ImageSource)newValue));



        /// <summary>
        /// The default is an empty string, so no change callback runs, and no accessible name is
        /// set, until Text gets a different value.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ChipsRoundIconTagView),
                defaultValue: string.Empty, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((ChipsRoundIconTagView)bindable).TextPropertyChanged(bindable, (string)oldValue, (string)newValue));


        public ChipsRoundIconTagView()
        {
            // This builds the named XAML elements (IconView, TextView, Container) that the change
            // handlers write to.
            InitializeComponent();
        }

        void IconSourcePropertyChanged(BindableObject bindable, ImageSource oldValue, ImageSource newValue)
        {
            ChipsRoundIconTagView customControl = bindable as ChipsRoundIconTagView;
            if (customControl == null) return;

        //  Since the binding needs to update the internal control, we need to created method to bind the layout (control material) to the BindableProperty
            customControl.IconView.Source = newValue;
        }

        public ImageSource IconSource
        {
            get { return (ImageSource)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }




        void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            ChipsRoundIconTagView customControl = bindable as ChipsRoundIconTagView;
            if (customControl == null) return;

            customControl.TextView.Text = newValue;

            // This runs after the label update so the spoken name carries the new text.
            SetAccessibilityText(customControl);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }







        protected override void SetAccessibilityText(ChipsSelectableTagView panel)
        {
            // This is a hard cast, so passing any other ChipsSelectableTagView type throws.
            ChipsRoundIconTagView customControl = (ChipsRoundIconTagView)panel;

            AutomationProperties.SetIsInAccessibleTree(customControl, false);

            AutomationProperties.SetIsInAccessibleTree(Container, true);

            // For example, Text "Music" gives "Music " followed by AppStrings.Selected when
            // selected, and "Music " with a trailing space when not.
            AutomationProperties.SetName(Container, customControl.Text + " " + (customControl.IsSelected ? AppStrings.Selected : ""));

        }

    }
}
