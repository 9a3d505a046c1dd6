/*
 * A composite row panel that shows a title, a text line, a circular percentage graph, a detail
 * icon or loading spinner and a separator, all driven by bindable properties. Each property's
 * changed callback pushes the new value into a named child view from the XAML, and changes to
 * Title, Text and Percent also rebuild the accessible name on the layout. Xamarin only runs these
 * callbacks when a value actually changes, so until a property is set, its child view keeps
 * whatever state the XAML gives it. A tap gesture is attached only after TappedCommand is
 * assigned. After that, each tap builds one argument object and passes it to both the command and
 * the Tapped event.
 */
using System;
using System.Windows.Input;
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Panels
{
    [XamlCompilation(XamlCompilationOptions.Compile)] 
    public partial class GraphTitleTextPanel : BasePanel
    {
        /// <summary>
        /// Bound percentage for the circular graph, defaulting to 0. Each change is copied into
        /// CircleGraph.Percentage and also changes the accessible name.
        /// </summary>
        public static readonly BindableProperty PercentProperty = BindableProperty.Create(
            nameof(Percent),
            typeof(double),
            typeof(GraphTitleTextPanel),
            default(double),
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.PercentPropertyChanged(bindable, (double)oldValue, (double)newValue);
            });

        public double Percent
        {
            get => (double)GetValue(PercentProperty);
            set => SetValue(PercentProperty, value);
        }

        /// <summary>
        /// Exposes the inner title view so outside code can reach it directly, bypassing the Title
        /// and TitleStyle properties.
        /// </summary>
        public View TitleLabel => TitleView;

        public View TextLabel => TextView;

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(
            nameof(Title),
            typeof(string),
            typeof(GraphTitleTextPanel),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.TitlePropertyChanged(bindable, (string)oldValue, (string)newValue);
            });

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        /// <summary>
        /// The default style is read from Application.Current.Resources when the type is first
        /// initialised. Application.Current and its resources therefore have to exist before this
        /// class is first used, otherwise the type initialiser fails.
        /// </summary>
        public static readonly BindableProperty TitleStyleProperty = BindableProperty.Create(
            nameof(TitleStyle),
            typeof(Style),
            typeof(GraphTitleTextPanel),
            Application.Current.Resources[Styles.StyleControls.LabelStyle.GreySmallStyle],
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.TitleStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue);
            });

        public Style TitleStyle
        {
            get => (Style)GetValue(TitleStyleProperty);
            set => SetValue(TitleStyleProperty, value);
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(
            nameof(Text),
            typeof(string),
            typeof(GraphTitleTextPanel),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.TextPropertyChanged(bindable, (string)oldValue, (string)newValue);
            });

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        /// <summary>
        /// Same pattern as TitleStyle, but for the text view, with its default looked up from the
        /// application resources at type initialisation.
        /// </summary>
        public static readonly BindableProperty TextStyleProperty = BindableProperty.Create(
            nameof(TextStyle),
            typeof(Style),
            typeof(GraphTitleTextPanel),
            Application.Current.Resources[Styles.StyleControls.LabelStyle.DarkNormalStyle],
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.TextStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue);
            });

        public Style TextStyle
        {
            get => (Style)GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        /// <summary>
        /// Shows the required marker. It also keeps the title row visible even when Title is blank,
        /// so this handler and the Title handler both compute the same visibility rule.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(
            nameof(IsRequired),
            typeof(bool),
            typeof(GraphTitleTextPanel),
            false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.IsRequiredPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        public bool IsRequired
        {
            get => (bool)GetValue(IsRequiredProperty);
            set => SetValue(IsRequiredProperty, value);
        }

        public static readonly BindableProperty IsTextStrikethroughProperty = BindableProperty.Create(
            nameof(IsTextStrikethrough),
            typeof(bool),
            typeof(GraphTitleTextPanel),
            false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.IsTextStrikethroughPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        public bool IsTextStrikethrough
        {
            get => (bool)GetValue(IsTextStrikethroughProperty);
            set => SetValue(IsTextStrikethroughProperty, value);
        }

        /// <summary>
        /// Inner padding of the layout. The separator gets a matching negative horizontal margin so
        /// it is not indented along with the content.
        /// </summary>
        public static readonly BindableProperty InnerOffsetProperty = BindableProperty.Create(
            nameof(InnerOffset),
            typeof(Thickness),
            typeof(GraphTitleTextPanel),
            new Thickness(),
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.InnerOffsetPropertyChanged(bindable, (Thickness)oldValue, (Thickness)newValue);
            });

        public Thickness InnerOffset
        {
            get => (Thickness)GetValue(InnerOffsetProperty);
            set => SetValue(InnerOffsetProperty, value);
        }

        /// <summary>
        /// Defaults to true. Because callbacks only fire on change, the separator's initial
        /// visibility comes from the XAML until this is set to false.
        /// </summary>
        public static readonly BindableProperty WithSeparatorProperty = BindableProperty.Create(
            nameof(WithSeparator),
            typeof(bool),
            typeof(GraphTitleTextPanel),
            true,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.WithSeparatorPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        public bool WithSeparator
        {
            get => (bool)GetValue(WithSeparatorProperty);
            set => SetValue(WithSeparatorProperty, value);
        }

        /// <summary>
        /// Default icon file name used for the detail icon. Any new value is assigned to
        /// IconDetail.Source as a string.
        /// </summary>
        public static readonly BindableProperty IconDetailSourceProperty = BindableProperty.Create(
            nameof(IconDetailSource),
            typeof(string),
            typeof(GraphTitleTextPanel),
            "arrow_circle_gray_right.png",
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.IconDetailSourcePropertyChanged(bindable, (string)oldValue, (string)newValue);
            });

        public string IconDetailSource
        {
            get => (string)GetValue(IconDetailSourceProperty);
            set => SetValue(IconDetailSourceProperty, value);
        }

        public static readonly BindableProperty IsIconDetailRotatedProperty = BindableProperty.Create(
            nameof(IsIconDetailRotated),
            typeof(bool),
            typeof(GraphTitleTextPanel),
            false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.IsIconDetailRotatedPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        public bool IsIconDetailRotated
        {
            get => (bool)GetValue(IsIconDetailRotatedProperty);
            set => SetValue(IsIconDetailRotatedProperty, value);
        }

        /// <summary>
        /// Controls the detail icon's visibility. IsLoading also reads this value, so that the icon
        /// reappears only if arrows are enabled once loading ends.
        /// </summary>
        public static readonly BindableProperty WithArrowProperty = BindableProperty.Create(
            nameof(WithArrow),
            typeof(bool),
            typeof(GraphTitleTextPanel),
            true,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.WithArrowPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        public bool WithArrow
        {
            get => (bool)GetValue(WithArrowProperty);
            set => SetValue(WithArrowProperty, value);
        }

        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(
            nameof(IsLoading),
            typeof(bool),
            typeof(GraphTitleTextPanel),
            false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.IsLoadingPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public static readonly BindableProperty IsOpenedStateProperty = BindableProperty.Create(
            nameof(IsOpenedState),
            typeof(bool),
            typeof(GraphTitleTextPanel),
            false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.IsOpenedStatePropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        public bool IsOpenedState
        {
            get => (bool)GetValue(IsOpenedStateProperty);
            set => SetValue(IsOpenedStateProperty, value);
        }

        /// <summary>
        /// The callback ignores the old and new command values and only makes sure a tap recognizer
        /// exists. Clearing the command later leaves the recognizer in place, and a tap then only
        /// raises the event.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(
            nameof(TappedCommand),
            typeof(ICommand),
            typeof(GraphTitleTextPanel),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                (bindable as GraphTitleTextPanel)?.SetTapGesture();
            });

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }

        /// <summary>
        /// Custom accessors forward subscriptions to the private _tapped event. The tap handler
        /// raises that private event directly.
        /// </summary>
        public event EventHandler<PanelTappedEventArgs> Tapped
        {
            add => _tapped += value;
            remove => _tapped -= value;
        }

        private event EventHandler<PanelTappedEventArgs> _tapped;

        public GraphTitleTextPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Builds a single argument object from this panel, the inherited CommandParameter and the
        /// current BindingContext. The command's Execute is called directly, without a CanExecute
        /// check, and then the same object is passed to Tapped subscribers.
        /// </summary>
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            var args = new PanelTappedEventArgs(this, CommandParameter, BindingContext);

            TappedCommand?.Execute(args);
            _tapped?.Invoke(this, args);
        }

        /// <summary>
        /// Adds the tap recognizer at most once, so reassigning TappedCommand never stacks handlers
        /// and makes one tap run twice. Any recognizer already on the layout, including one
        /// declared elsewhere, also stops this one from being added.
        /// </summary>
        private void SetTapGesture()
        {
            if (GraphTitleTextPanelLayout.GestureRecognizers.Count > 0)
            {
                return;
            }

            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_OnTapped;
            GraphTitleTextPanelLayout.GestureRecognizers.Add(tap);
        }

        /// <summary>
        /// Each property callback is invoked on the instance that owns the property, so the pattern
        /// check only confirms the type. The views that are updated belong to this instance.
        /// </summary>
        private void PercentPropertyChanged(BindableObject bindable, double oldValue, double newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            CircleGraph.Percentage = newValue;
            SetAccessibilityText(panel);
        }

        private void TitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            TitleView.Text = newValue;
            // The title row stays visible when either a non-blank title is set or the field is
            // required. For example, Title "" with IsRequired true keeps the row visible, showing
            // only the marker.
            TitleViewLayout.IsVisible = !string.IsNullOrWhiteSpace(newValue) || IsRequired;
            SetAccessibilityText(panel);
        }

        private void TitleStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            TitleView.Style = newValue;
        }

        private void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            TextView.Text = newValue;
            // Blank or whitespace-only text hides the text view entirely, so it takes no space in
            // the layout.
            TextView.IsVisible = !string.IsNullOrWhiteSpace(newValue);
            SetAccessibilityText(panel);
        }

        private void TextStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            TextView.Style = newValue;
        }

        private void IsRequiredPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            RequiredView.IsVisible = newValue;
            // Recomputes the same rule as the Title handler, using the current Title. The
            // non-short-circuit | on two bools gives the same result as ||.
            TitleViewLayout.IsVisible = !string.IsNullOrWhiteSpace(Title) | newValue;
        }

        private void IsTextStrikethroughPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            // The strike-through is applied to TitleView, not TextView.
            TitleView.IsStrikeThrough = newValue;
        }

        private void InnerOffsetPropertyChanged(BindableObject bindable, Thickness oldValue, Thickness newValue)
        {
            if (bindable is not GraphTitleTextPanel)
            {
                return;
            }

            GraphTitleTextPanelLayout.Padding = newValue;
            // The negative horizontal margin cancels the layout padding, so the separator spans
            // the full width. For example, an offset with Left 16 and Right 8 gives the separator
            // a margin of (-16, 0, -8, 0). Top and bottom padding are not compensated.
            SeparatorView.Margin = new Thickness(-newValue.Left, 0, -newValue.Right, 0);
        }

        private void WithSeparatorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            SeparatorView.IsVisible = newValue;
        }

        private void IconDetailSourcePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            IconDetail.Source = newValue;
        }

        private void IsIconDetailRotatedPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            // Rotates the icon to 90 degrees, or back to 0, over 250 ms. The animation is not
            // awaited, and IsOpenedState drives the same rotation, so whichever property changes
            // last sets the final angle.
            IconDetail.RotateTo(newValue ? 90 : 0, 250);
        }

        private void WithArrowPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            // Sets the icon's visibility directly, without consulting IsLoading.
            IconDetail.IsVisible = newValue;
        }

        private void IsLoadingPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            // While loading, the spinner replaces the icon. When loading ends, the icon returns
            // only if WithArrow is true. For example, IsLoading false with WithArrow false leaves
            // the icon hidden.
            IconDetail.IsVisible = !newValue && WithArrow ;
            DetailLoader.IsRunning = newValue;
            DetailLoader.IsVisible = newValue;
        }

        private void IsOpenedStatePropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (bindable is not GraphTitleTextPanel panel)
            {
                return;
            }

            // Uses the same 90-or-0-degree, 250 ms rotation as IsIconDetailRotated, acting on the
            // same icon.
            IconDetail.RotateTo(newValue ? 90 : 0, 250);
        }

        /// <summary>
        /// Removes the panel itself from the accessibility tree and exposes the inner layout as one
        /// element. Its name combines the lowercased title, the lowercased text and the percentage.
        /// For example, Title "Budget", Text "On Track" and Percent 0.5 give "budget on track 0.5".
        /// A null title or text becomes an empty part, leaving extra spaces, and the percent is
        /// formatted using the current culture.
        /// </summary>
        protected override void SetAccessibilityText(BasePanel panel)
        {
            // The cast throws if a different BasePanel type is passed. The callers in this class
            // pass only this panel.
            GraphTitleTextPanel p = (GraphTitleTextPanel)panel;

            AutomationProperties.SetIsInAccessibleTree(this, false);
            AutomationProperties.SetIsInAccessibleTree(GraphTitleTextPanelLayout, true);
            AutomationProperties.SetName(GraphTitleTextPanelLayout, $"{p.Title?.ToLower()} {p.Text?.ToLower()} {p.Percent}");
        }
    }
}
