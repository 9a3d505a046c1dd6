/*
 * Code-behind for a header control that forwards six bindable properties to child views declared
 * in XAML: TitleView, OptionalView and RequiredView. Each BindableProperty registers a
 * propertyChanged callback that casts the bindable back to SubHeaderView and pushes the new value
 * onto the matching child. The public properties only wrap SetValue and GetValue, so values from
 * bindings, styles or code all reach the children through those callbacks. SubTitle and IsOptional
 * both drive OptionalView, so their order decides its visibility.
 */
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Views
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SubHeaderView
    {
        /// <summary>
        /// Xamarin.Forms raises propertyChanged only when the value actually changes, so the empty
        /// default never reaches TitleView; it keeps its XAML text until Title is set to something
        /// else.
        /// </summary>
        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create("Title", typeof(string), typeof(SubHeaderView), string.Empty, propertyChanged: (bindable, oldValue, newValue) => ((SubHeaderView)bindable).TitlePropertyChanged(bindable, (string)oldValue, (string) newValue));

        public static readonly BindableProperty SubTitleProperty =
            BindableProperty.Create("SubTitle", typeof(string), typeof(SubHeaderView), string.Empty, propertyChanged: (bindable, oldValue, newValue) => ((SubHeaderView)bindable).SubTitlePropertyChanged(bindable, (string)oldValue, (string) newValue));

        public static readonly BindableProperty TitleStyleProperty =
            BindableProperty.Create("TitleStyle", typeof(Style), typeof(SubHeaderView), null , propertyChanged: (bindable, oldValue, newValue) => ((SubHeaderView)bindable).TitleStylePropertyChanged(bindable, (Style) oldValue, (Style) newValue));

        /// <summary>
        /// The 18.0 default is likewise never pushed to TitleView; setting FontSize to 18 leaves
        /// TitleView at whatever size its XAML gives it.
        /// </summary>
        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create("FontSize", typeof(double), typeof(SubHeaderView), 18.0, propertyChanged: (bindable, oldValue, newValue) => ((SubHeaderView)bindable).FontSizePropertyChanged(bindable, (double) oldValue, (double) newValue));

        public static readonly BindableProperty IsRequiredProperty =
            BindableProperty.Create("IsRequired", typeof(bool), typeof(SubHeaderView), false, propertyChanged: (bindable, oldValue, newValue) => ((SubHeaderView)bindable).IsRequiredPropertyChanged(bindable, (bool) oldValue, (bool) newValue));

        public static readonly BindableProperty IsOptionalProperty =
            BindableProperty.Create("IsOptional", typeof(bool), typeof(SubHeaderView), false, propertyChanged: (bindable, oldValue, newValue) => ((SubHeaderView)bindable).IsOptionalPropertyChanged(bindable, (bool) oldValue, (bool) newValue));

        public SubHeaderView()
        {
            // Must run before any callback can fire, since the callbacks use the named children it
            // creates.
            InitializeComponent();
        }

        private void TitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            // The lambda already cast bindable to SubHeaderView, so this test always passes and
            // subHeaderView is the same instance as this.
            if (!(bindable is SubHeaderView subHeaderView)) return;
            subHeaderView.TitleView.Text = newValue;
            // Also sets the accessibility name of the whole control, so assistive tools read the
            // title text.
            AutomationProperties.SetName(subHeaderView, newValue);
        }

        /// <summary>
        /// Set title text
        /// </summary>
        public string Title
        {
            set => SetValue(TitleProperty, value);
            get => (string)GetValue(TitleProperty);
        }

        private void SubTitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is SubHeaderView subHeaderView)) return;
            // A non-empty subtitle shows OptionalView, but null or empty does not hide it. For
            // example, SubTitle "a" then "" clears the text and leaves the view visible.
            if (!string.IsNullOrEmpty(newValue))
            {
                subHeaderView.OptionalView.IsVisible = true;
            }
            subHeaderView.OptionalView.Text = newValue;
        }

        /// <summary>
        /// Set subtitle text shown next to the title
        /// </summary>
        public string SubTitle
        {
            set => SetValue(SubTitleProperty, value);
            get => (string)GetValue(SubTitleProperty);
        }

        private void TitleStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is SubHeaderView subHeaderView)) return;
            // A null style clears TitleView's explicit style.
            subHeaderView.TitleView.Style = newValue;
        }

        /// <summary>
        /// Change style in codes
        /// </summary>
        public Style TitleStyle
        {
            set => SetValue(TitleStyleProperty, value);
            get => (Style) GetValue(TitleStyleProperty);
        }

        private void FontSizePropertyChanged(BindableObject bindable, double oldValue, double newValue)
        {
            if (!(bindable is SubHeaderView subHeaderView)) return;
            subHeaderView.TitleView.FontSize = newValue;
        }

        /// <summary>
        /// Change font size
        /// </summary>
        public double FontSize
        {
            set => SetValue(FontSizeProperty, value);
            get => (double) GetValue(FontSizeProperty);
        }

        private void IsRequiredPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is SubHeaderView subHeaderView)) return;
            // RequiredView visibility simply mirrors the flag; the default false raises no
            // callback, so the XAML decides its initial state.
            subHeaderView.RequiredView.IsVisible = newValue;
        }

        /// <summary>
        /// Required property if true show RequiredView
        /// </summary>
        public bool IsRequired
        {
            set => SetValue(IsRequiredProperty, value);
            get => (bool)GetValue(IsRequiredProperty);
        }

        private void IsOptionalPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is SubHeaderView subHeaderView)) return;
            // This overrides any earlier subtitle. Setting SubTitle "a" and then IsOptional false
            // hides it. Setting IsOptional false first raises no callback, because it equals the
            // default, and the later subtitle then shows the view.
            subHeaderView.OptionalView.IsVisible = newValue;
        }

        /// <summary>
        /// Optional property if true show OptionalView
        /// </summary>
        public bool IsOptional
        {
            set => SetValue(IsOptionalProperty, value);
            get => (bool)GetValue(IsOptionalProperty);
        }
    }
}
