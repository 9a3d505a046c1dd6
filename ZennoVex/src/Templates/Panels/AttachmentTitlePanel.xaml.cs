/*
 * Shows an attachment row made of an image preview, a title, optional secondary text, a detail
 * arrow icon and a separator. Each public bindable property has a change callback that copies the
 * new value onto a named child view created by the XAML. Title and Text changes also rebuild one
 * spoken name for the whole row. IsBlueMode sets the background, TitleStyle and arrow icon
 * together, so it overwrites earlier values of those. Setting TappedCommand adds one tap
 * recognizer to the layout, and each tap then goes to both the command and the Tapped event.
 */
using System;
using System.Windows.Input;
using ZennoVex.Styles;
using StyleControls = ZennoVex.Styles.StyleControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Panels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AttachmentTitlePanel : BasePanel
    {
        /// <summary>
        /// The property callbacks write to the named child views (ImgPreview, TitleView, TextView,
        /// IconDetail, SeparatorView, AttachmentTitlePanelLayout) that InitializeComponent creates.
        /// Bindable defaults do not run those callbacks, so a child keeps its XAML state until its
        /// property is set to a different value.
        /// </summary>
        public AttachmentTitlePanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Passes the image straight to ImgPreview.Source. The callback runs only when the value
        /// changes, so setting the same source twice does nothing.
        /// </summary>
        public static readonly BindableProperty ImageSourceProperty = BindableProperty.Create(
            propertyName: "ImageSource",
            returnType: typeof(ImageSource),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: null,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).ImageSourcePropertyChanged(bindable, (ImageSource)oldValue, (ImageSource)newValue);
            });

        private void ImageSourcePropertyChanged(BindableObject bindable, ImageSource oldValue, ImageSource newValue)
        {
            // The callback's bindable is the instance whose property changed. The view updates go
            // through that reference.
            if (!(bindable is AttachmentTitlePanel panel)) return;

            panel.ImgPreview.Source = newValue;
        }

        public ImageSource ImageSource
        {
            get { return (ImageSource)GetValue(ImageSourceProperty); }
            set { SetValue(ImageSourceProperty, value); }
        }

        /// <summary>
        /// Passes the flag on to ImgPreview.IsImage. The default is false, which does not fire the
        /// callback.
        /// </summary>
        public static readonly BindableProperty IsImageProperty = BindableProperty.Create(
            propertyName: "IsImage",
            returnType: typeof(bool),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).IsImagePropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        private void IsImagePropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            panel.ImgPreview.IsImage = newValue;
        }

        public bool IsImage
        {
            get { return (bool)GetValue(IsImageProperty); }
            set { SetValue(IsImageProperty, value); }
        }

        /// <summary>
        /// Takes a string, not an ImageSource. The callback turns the string into an image through
        /// the implicit conversion from string to ImageSource.
        /// </summary>
        public static readonly BindableProperty ImagePlaceholderProperty = BindableProperty.Create(
            propertyName: "ImagePlaceholder",
            returnType: typeof(string),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).ImagePlaceholderPropertyChanged(bindable, (string)oldValue, (string)newValue);
            });

        private void ImagePlaceholderPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            // After the placeholder is set, the preview is put into its loading state and the
            // panel is laid out again. This measures the row with the placeholder showing.
            panel.ImgPreview.LoadingPlaceholder = (ImageSource)newValue;
            panel.ImgPreview.SetIsLoading(true);
            panel.ForceLayout();
        }

        public string ImagePlaceholder
        {
            get { return (string)GetValue(ImagePlaceholderProperty); }
            set { SetValue(ImagePlaceholderProperty, value); }
        }

        /// <summary>
        /// A new title replaces the whole text of TitleView instead of being added to it.
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            propertyName: "Title",
            returnType: typeof(string),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).TitlePropertyChanged(bindable, (string)oldValue, (string)newValue);
            });

        private void TitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            // A fresh FormattedString drops the spans left from the last title, so the label holds
            // exactly one span.
            panel.TitleView.FormattedText = new FormattedString();
            panel.TitleView.FormattedText?.Spans?.Add(new Span() { Text = newValue });
            // Refreshes the spoken name so it uses the new title.
            panel.SetAccessibilityText(panel);
        }

        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// Reads the default style from Application.Current.Resources when the type is first
        /// initialised. The application and the GreySmallStyle key must already exist when the
        /// first panel is created.
        /// </summary>
        public static readonly BindableProperty TitleStyleProperty = BindableProperty.Create(
            propertyName: "TitleStyle",
            returnType: typeof(Style),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: Application.Current.Resources[StyleControls.LabelStyle.GreySmallStyle],
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).TitleStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue);
            });

        /// <summary>
        /// IsBlueMode also writes this property, so a later IsBlueMode change replaces a style set
        /// here.
        /// </summary>
        private void TitleStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            panel.TitleView.Style = newValue;
        }

        public Style TitleStyle
        {
            get { return (Style)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        /// <summary>
        /// Secondary text shown under or beside the title. Its label is hidden when the text is
        /// empty.
        /// </summary>
        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            propertyName: "Text",
            returnType: typeof(string),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: string.Empty,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).TextPropertyChanged(bindable, (string)oldValue, (string)newValue);
            });

        private void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            panel.TextView.Text = newValue;
            // The label is shown only for non-empty text. For example, "" or null hides it, while
            // " " keeps it visible.
            panel.TextView.IsVisible = !string.IsNullOrEmpty(newValue);
            panel.SetAccessibilityText(panel);
        }

        public string Text
        {
            get { return (string)GetValue(TextProperty); }
            set { SetValue(TextProperty, value); }
        }

        /// <summary>
        /// Like TitleStyle, this default is read from application resources when the type is
        /// initialised, so DarkNormalStyle must be registered by then.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(
            propertyName: "TextStyle",
            returnType: typeof(Style),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: Application.Current.Resources[StyleControls.LabelStyle.DarkNormalStyle],
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).TextStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue);
            });

        private void TextStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            panel.TextView.Style = newValue;
        }

        public Style TextStyle
        {
            get { return (Style)GetValue(TextStyleProperty); }
            set { SetValue(TextStyleProperty, value); }
        }

        public static readonly BindableProperty IsBlueModeProperty = BindableProperty.Create(
            propertyName: "IsBlueMode",
            returnType: typeof(bool),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: false,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).IsBlueModePropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        /// <summary>
        /// Sets three things on this panel at once: the background colour, the title style and the
        /// arrow image.
        /// </summary>
        private void IsBlueModePropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            if (newValue)
            {
                BackgroundColor = (Color)Application.Current.Resources[ColorStyle.BlueDarkColor];

                // Going through the TitleStyle property fires TitleStylePropertyChanged, which
                // updates TitleView.Style only if the style actually changed.
                TitleStyle = (Style)Application.Current.Resources[StyleControls.LabelStyle.LightNormalSemiboldStyle];

                // Writes IconDetail.Source directly and leaves IconDetailSource unchanged. Setting
                // IconDetailSource again to its old value will not restore the icon, because the
                // callback only fires on a change.
                IconDetail.Source = "arrow_circle_white_right.png";
            }
            else
            {
                BackgroundColor = Color.White;

                TitleStyle = (Style)Application.Current.Resources[StyleControls.LabelStyle.DarkNormalStyle];

                IconDetail.Source = "arrow_circle_gray_right.png";
            }
        }

        public bool IsBlueMode
        {
            get { return (bool)GetValue(IsBlueModeProperty); }
            set { SetValue(IsBlueModeProperty, value); }
        }

        /// <summary>
        /// Inner padding of the row layout. The separator is pushed outward by the same amount so
        /// it still runs edge to edge.
        /// </summary>
        public static readonly BindableProperty InnerOffsetProperty = BindableProperty.Create(
            propertyName: "InnerOffset",
            returnType: typeof(Thickness),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: new Thickness(),
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).InnerOffsetPropertyChanged(bindable, (Thickness)oldValue, (Thickness)newValue);
            });

        private void InnerOffsetPropertyChanged(BindableObject bindable, Thickness oldValue, Thickness newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            panel.AttachmentTitlePanelLayout.Padding = newValue;
            // The negative horizontal margins cancel the layout padding for the separator. For
            // example, InnerOffset (16,8,16,8) gives padding 16,8,16,8 and a separator margin of
            // (-16,0,-16,0).
            panel.SeparatorView.Margin = new Thickness(-newValue.Left, 0, -newValue.Right, 0);
        }

        public Thickness InnerOffset
        {
            get { return (Thickness)GetValue(InnerOffsetProperty); }
            set { SetValue(InnerOffsetProperty, value); }
        }

        /// <summary>
        /// The default of true does not run the callback, so the separator starts with whatever
        /// visibility the XAML gives it.
        /// </summary>
        public static readonly BindableProperty WithSeparatorProperty = BindableProperty.Create(
            propertyName: "WithSeparator",
            returnType: typeof(bool),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).WithSeparatorPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        private void WithSeparatorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            panel.SeparatorView.IsVisible = newValue;
        }

        public bool WithSeparator
        {
            get { return (bool)GetValue(WithSeparatorProperty); }
            set { SetValue(WithSeparatorProperty, value); }
        }

        /// <summary>
        /// The default file name is not applied by the callback. The icon starts from the XAML
        /// source until this property or IsBlueMode changes it.
        /// </summary>
        public static readonly BindableProperty IconDetailSourceProperty = BindableProperty.Create(
           propertyName: "IconDetailSource",
           returnType: typeof(string),
           declaringType: typeof(AttachmentTitlePanel),
           defaultValue: "arrow_circle_gray_right.png",
           defaultBindingMode: BindingMode.OneWay,
           propertyChanged: (bindable, oldValue, newValue) =>
           {
               ((AttachmentTitlePanel)bindable).IconDetailSourcePropertyChanged(bindable, (string)oldValue, (string)newValue);
           });

        private void IconDetailSourcePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            panel.IconDetail.Source = newValue;
        }

        public string IconDetailSource
        {
            get { return (string)GetValue(IconDetailSourceProperty); }
            set { SetValue(IconDetailSourceProperty, value); }
        }

        /// <summary>
        /// Shows or hides the arrow icon without changing its source.
        /// </summary>
        public static readonly BindableProperty WithArrowProperty = BindableProperty.Create(
            propertyName: "WithArrow",
            returnType: typeof(bool),
            declaringType: typeof(AttachmentTitlePanel),
            defaultValue: true,
            defaultBindingMode: BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).WithArrowPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        private void WithArrowPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is AttachmentTitlePanel panel)) return;

            panel.IconDetail.IsVisible = newValue;
        }

        public bool WithArrow
        {
            get { return (bool)GetValue(WithArrowProperty); }
            set { SetValue(WithArrowProperty, value); }
        }

        /// <summary>
        /// Each change of this value, including a change to null, calls SetTapGesture. That call
        /// adds the tap recognizer at most once.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
            propertyName: nameof(TappedCommand),
            returnType: typeof(ICommand),
            declaringType: typeof(AttachmentTitlePanel),
            defaultBindingMode: BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((AttachmentTitlePanel)bindable).SetTapGesture();
            });

        public ICommand TappedCommand
        {
            get
            { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }

        /// <summary>
        /// Raised only after TappedCommand has been set to a non-default value at least once. Until
        /// then no tap recognizer exists on the layout.
        /// </summary>
        public event EventHandler<ItemTappedEventArgs> Tapped;
        void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The panel is the group, the BindingContext is the item, and -1 is used as the index
            // because the row has no list position.
            var eventArg = new ItemTappedEventArgs(this, BindingContext, -1);

            // The command runs before the event handlers, and both receive the same event args
            // object.
            TappedCommand?.Execute(eventArg);
            Tapped?.Invoke(this, eventArg);
        }

        private void SetTapGesture()
        {
            // Any recognizer already on the layout, including one from XAML, stops a new one being
            // added. This keeps repeated command changes from causing several Tapped calls per
            // tap.
            if (AttachmentTitlePanelLayout.GestureRecognizers.Count > 0)
                return;

            var tappedGesture = new TapGestureRecognizer();
            tappedGesture.Tapped += TapGestureRecognizer_OnTapped;

            AttachmentTitlePanelLayout.GestureRecognizers.Add(tappedGesture);
        }

        /// <summary>
        /// Hides the panel itself from the accessibility tree and exposes only the inner layout,
        /// with a name made from the title and text. The argument must be an AttachmentTitlePanel
        /// or the cast throws, and the callers here pass the panel itself.
        /// </summary>
        protected override void SetAccessibilityText(BasePanel panel)
        {
            var panelCurrent = (AttachmentTitlePanel)panel;

            AutomationProperties.SetIsInAccessibleTree(panelCurrent, false);
            AutomationProperties.SetIsInAccessibleTree(AttachmentTitlePanelLayout, true);
            // Both parts are lowercased and joined by a space. For example, Title "Invoice" and
            // Text "PDF" give "invoice pdf", and a null Text gives "invoice " with a trailing
            // space.
            AutomationProperties.SetName(AttachmentTitlePanelLayout, $"{panelCurrent.Title?.ToLower()} {panelCurrent.Text?.ToLower()}");
        }
    }
}
