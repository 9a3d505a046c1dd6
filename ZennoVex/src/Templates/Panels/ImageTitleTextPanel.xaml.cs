/*
 * Builds a tappable row that shows an image, a title, an optional text line, a required marker, a
 * separator and a detail icon. Each bindable property's change callback copies the new value onto
 * a named child view from the XAML half of the class, so a child view changes only when its
 * property changes. Title and Text changes also rebuild the spoken accessibility name. Setting
 * TappedCommand attaches a single tap recognizer, and each tap then runs the command and raises
 * Tapped with the same arguments.
 */
using System.Windows.Input;
using FFImageLoading.Transformations;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Resources;
using ZennoVex.Styles.StyleControls;

namespace ZennoVex.Templates.Panels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ImageTitleTextPanel : BasePanel
    {
        /// <summary>
        /// Has no explicit default, so it starts as null. Its callback only forwards the new source
        /// to ImageView.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty =
            BindableProperty.Create(nameof(ImageSource), typeof(ImageSource), typeof(ImageTitleTextPanel),
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).ImageSourcePropertyChanged(bindable, (ImageSource) oldValue,
                        (ImageSource) newValue));

        public ImageSource ImageSource
        {
            get => (ImageSource) GetValue(ImageSourceProperty);
            set => SetValue(ImageSourceProperty, value);
        }

        /// <summary>
        /// The callback sets the placeholder, calls SetIsLoading(true) on ImageView and then forces
        /// a layout pass, so that the panel is measured again with the placeholder in place.
        /// </summary>
        public static readonly BindableProperty ImagePlaceholderProperty =
            BindableProperty.Create(nameof(ImagePlaceholder), typeof(string), typeof(ImageTitleTextPanel), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).ImagePlaceholderPropertyChanged(bindable, (string) oldValue, (string) newValue));

        public string ImagePlaceholder
        {
            get => (string) GetValue(ImagePlaceholderProperty);
            set => SetValue(ImagePlaceholderProperty, value);
        }

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(ImageTitleTextPanel), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).TitlePropertyChanged(bindable, (string) oldValue, (string) newValue));

        public string Title
        {
            get => (string) GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// The default style is read from Application.Current.Resources when the class's static
        /// fields are initialized. Application.Current and the GreySmallStyle key must therefore
        /// exist before the first panel is created. The callback runs only on changes, so this
        /// default is never pushed onto TitleView by this code.
        /// </summary>
        public static readonly BindableProperty TitleStyleProperty =
            BindableProperty.Create(nameof(TitleStyle), typeof(Style), typeof(ImageTitleTextPanel),
                Application.Current.Resources[LabelStyle.GreySmallStyle],
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).TitleStylePropertyChanged(bindable, (Style) oldValue,
                        (Style) newValue));

        public Style TitleStyle
        {
            get => (Style) GetValue(TitleStyleProperty);
            set => SetValue(TitleStyleProperty, value);
        }

        /// <summary>
        /// An empty or whitespace value hides TextView entirely instead of leaving a blank line.
        /// </summary>
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(ImageTitleTextPanel), string.Empty,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).TextPropertyChanged(bindable, (string) oldValue, (string) newValue));

        public string Text
        {
            get => (string) GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Like TitleStyle, this default comes from application resources at type initialization,
        /// and DarkNormalStyle must already be present.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(Style), typeof(ImageTitleTextPanel),
                Application.Current.Resources[LabelStyle.DarkNormalStyle],
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).TextStylePropertyChanged(bindable, (Style) oldValue, (Style) newValue));

        public Style TextStyle
        {
            get => (Style) GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        public static readonly BindableProperty IsRequiredProperty =
            BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(ImageTitleTextPanel), false,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).IsRequiredPropertyChanged(bindable, (bool) oldValue, (bool) newValue));

        public bool IsRequired
        {
            get => (bool) GetValue(IsRequiredProperty);
            set => SetValue(IsRequiredProperty, value);
        }

        /// <summary>
        /// Defaults to a zero Thickness. A new value sets the inner padding and also shifts the
        /// separator outward by the same amount.
        /// </summary>
        public static readonly BindableProperty InnerOffsetProperty =
            BindableProperty.Create(nameof(InnerOffset), typeof(Thickness), typeof(ImageTitleTextPanel), new Thickness(),
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).InnerOffsetPropertyChanged(bindable, (Thickness) oldValue,
                        (Thickness) newValue));

        public Thickness InnerOffset
        {
            get => (Thickness) GetValue(InnerOffsetProperty);
            set => SetValue(InnerOffsetProperty, value);
        }

        /// <summary>
        /// Defaults to true. Changing it shows or hides SeparatorView.
        /// </summary>
        public static readonly BindableProperty WithSeparatorProperty =
            BindableProperty.Create(nameof(WithSeparator), typeof(bool), typeof(ImageTitleTextPanel), true,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).WithSeparatorPropertyChanged(bindable, (bool) oldValue, (bool) newValue));

        public bool WithSeparator
        {
            get => (bool) GetValue(WithSeparatorProperty);
            set => SetValue(WithSeparatorProperty, value);
        }

        /// <summary>
        /// Holds an image file name used as the detail icon source. Only later changes reach
        /// IconDetail through the callback.
        /// </summary>
        public static readonly BindableProperty IconDetailSourceProperty =
            BindableProperty.Create(nameof(IconDetailSource), typeof(string), typeof(ImageTitleTextPanel),
                "arrow_circle_gray_right.png",
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).IconDetailSourcePropertyChanged(bindable, (string) oldValue, (string) newValue));

        public string IconDetailSource
        {
            get => (string) GetValue(IconDetailSourceProperty);
            set => SetValue(IconDetailSourceProperty, value);
        }

        public static readonly BindableProperty WithArrowProperty =
            BindableProperty.Create(nameof(WithArrow), typeof(bool), typeof(ImageTitleTextPanel), true,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).WithArrowPropertyChanged(bindable, (bool) oldValue, (bool) newValue));

        public bool WithArrow
        {
            get => (bool) GetValue(WithArrowProperty);
            set => SetValue(WithArrowProperty, value);
        }

        /// <summary>
        /// The callback ignores both values and only makes sure a tap recognizer is attached.
        /// Setting the command to null therefore leaves the recognizer in place, and taps then just
        /// raise Tapped.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(ImageTitleTextPanel),
                null, BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).SetTapGesture());

        public ICommand TappedCommand
        {
            get => (ICommand) GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }

        /// <summary>
        /// The backing delegate for Tapped. Only TapGestureRecognizer_OnTapped invokes it.
        /// </summary>
        private event System.EventHandler<ItemTappedEventArgs> _tapped;

        /// <summary>
        /// Hides the base class's Tapped event with `new`. Handlers that subscribe through a
        /// BasePanel-typed reference go to the base event and are not raised by this class.
        /// Subscribing here does not attach a recognizer; only a TappedCommand change does that in
        /// this code.
        /// </summary>
        public new event System.EventHandler<ItemTappedEventArgs> Tapped
        {
            add => _tapped += value;
            remove => _tapped -= value;
        }

        /// <summary>
        /// Defaults to false. Its callback toggles DeferredImage visibility.
        /// </summary>
        public static readonly BindableProperty DeferredImageVisibleProperty =
            BindableProperty.Create(nameof(DeferredImageVisible), typeof(bool), typeof(ImageTitleTextPanel), false,
                propertyChanged: (bindable, oldValue, newValue) =>
                    ((ImageTitleTextPanel) bindable).IsDeferredImageVisiblePropertyChanged(bindable, (bool) oldValue, (bool) newValue));

        public bool DeferredImageVisible
        {
            get => (bool) GetValue(DeferredImageVisibleProperty);
            set => SetValue(DeferredImageVisibleProperty, value);
        }

        public ImageTitleTextPanel()
        {
            InitializeComponent();
        }

        private void ImageSourcePropertyChanged(BindableObject bindable, ImageSource oldValue, ImageSource newValue)
        {
            // BindableProperty invokes these callbacks with the panel that owns the property. The
            // pattern test just gives a typed reference and returns early for any other object.
            if (!(bindable is ImageTitleTextPanel panel)) return;
            
            panel.ImageView.Source = newValue;
        }

        private void ImagePlaceholderPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is ImageTitleTextPanel panel)) return;
            
            panel.ImageView.LoadingPlaceholder = newValue;
            panel.ImageView.SetIsLoading(true);
            panel.ForceLayout();
        }

        private void TitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is ImageTitleTextPanel panel)) return;

            panel.TitleView.Text = newValue;
            // Title changes rebuild the accessibility name so that it always holds the current
            // title and text.
            SetAccessibilityText(panel);
        }

        private void TitleStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is ImageTitleTextPanel panel)) return;
            
            panel.TitleView.Style = newValue;
        }

        private void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is ImageTitleTextPanel panel)) return;

            panel.TextView.Text = newValue;
            // For example, Text "Paid" shows the label, while null, "" or "   " hides it.
            panel.TextView.IsVisible = !string.IsNullOrWhiteSpace(newValue);
            SetAccessibilityText(panel);
        }

        private void TextStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is ImageTitleTextPanel panel)) return;
            
            panel.TextView.Style = newValue;
        }

        private void IsRequiredPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is ImageTitleTextPanel panel)) return;
            
            panel.RequiredView.IsVisible = newValue;
        }

        private void InnerOffsetPropertyChanged(BindableObject bindable, Thickness oldValue, Thickness newValue)
        {
            // This callback uses `this` instead of the pattern variable. That is the same object,
            // because the static lambda calls the method on the cast bindable.
            if (!(bindable is ImageTitleTextPanel)) return;
            
            ImageTitleTextPanelLayout.Padding = newValue;
            // The negative horizontal margin cancels the padding for the separator alone. With
            // InnerOffset 16,8,12,8 the layout padding is 16,8,12,8 and the separator margin is
            // -16,0,-12,0, so the line still reaches both outer edges.
            SeparatorView.Margin = new Thickness(-newValue.Left, 0, -newValue.Right, 0);
        }

        private void WithSeparatorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is ImageTitleTextPanel panel)) return;
            
            panel.SeparatorView.IsVisible = newValue;
        }

        private void IconDetailSourcePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is ImageTitleTextPanel panel)) return;
            
            panel.IconDetail.Source = newValue;
        }

        private void WithArrowPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is ImageTitleTextPanel panel)) return;
            
            panel.IconDetail.IsVisible = newValue;
        }

        private void IsDeferredImageVisiblePropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is ImageTitleTextPanel panel)) return;
            
            panel.DeferredImage.IsVisible = newValue;
        }

        private void TapGestureRecognizer_OnTapped(object sender, System.EventArgs e)
        {
            // No list is involved, so the item index is -1, and the panel's BindingContext is
            // passed as the tapped item. The command runs first, then event handlers get the same
            // args object.
            var args = new ItemTappedEventArgs(this, this.BindingContext, -1);
            TappedCommand?.Execute(args);
            _tapped?.Invoke(this, args);
        }

        private void SetTapGesture()
        {
            // Returns if the layout already has any recognizer of any kind. Repeated TappedCommand
            // changes therefore never stack handlers, so one tap never fires the command twice.
            if (ImageTitleTextPanelLayout.GestureRecognizers.Count > 0) return;

            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_OnTapped;

            ImageTitleTextPanelLayout.GestureRecognizers.Add(tap);
        }


        protected override void SetAccessibilityText(BasePanel panel)
        {
            // The cast throws InvalidCastException if a BasePanel of another type is passed in.
            // The callbacks here always pass an ImageTitleTextPanel.
            var basePanel = (ImageTitleTextPanel) panel;
            // Removes the outer panel from the accessibility tree and exposes the inner layout
            // instead. Screen readers then announce one element with a combined name rather than
            // each child label.
            AutomationProperties.SetIsInAccessibleTree(basePanel, false);
            AutomationProperties.SetIsInAccessibleTree(ImageTitleTextPanelLayout, true);
            // The name is the lowercased title and text joined by a space. Title "Name" with Text
            // "John" gives "name john". A null Title interpolates as empty, giving " john".
            AutomationProperties.SetName(ImageTitleTextPanelLayout, $"{basePanel.Title?.ToLower()} {basePanel.Text?.ToLower()}");
        }
    }
}
