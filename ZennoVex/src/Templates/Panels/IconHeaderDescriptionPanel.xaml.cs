/*
 * Builds a tappable panel row with an icon, a title, a description, a required marker, a
 * separator, and either an arrow or a cross, all driven by bindable properties. Each property's
 * change callback casts the bindable object back to the panel and writes the new value into one
 * child view, so the views follow the properties only when a value actually changes. Title and
 * description changes also rebuild the accessibility names through SetAccessibilityText.
 * TappedCommand is attached to the main view as a tap recognizer, and a tap on the cross runs that
 * same command and raises CrossTapped.
 */
using System;
using System.Windows.Input;
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Panels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconHeaderDescriptionPanel : BasePanel
    {
        /// <summary>
        /// Change callbacks run only when the stored value changes. With the empty default, the
        /// icon view keeps whatever visibility it had until IconSource is first assigned.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(
                "IconSource",
                typeof(string),
                typeof(IconHeaderDescriptionPanel),
                string.Empty,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconHeaderDescriptionPanel) bindable).IconSourcePropertyChanged(bindable, (string)oldValue, (string)newValue));

        private void IconSourcePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconHeaderDescriptionPanel panel))
            {
                return;
            }

            // The string becomes the image source through ImageSource's implicit conversion from
            // string.
            panel.IconView.Source = newValue;
            // Visibility is set to true for every new value, including an empty string.
            panel.IconView.IsVisible = true;
        }

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        /// <summary>
        /// Changing the title also refreshes the accessibility name, because that name combines the
        /// title and the description.
        /// </summary>
        public static readonly BindableProperty TitleTextProperty =
            BindableProperty.Create(
                "TitleText",
                typeof(string),
                typeof(IconHeaderDescriptionPanel),
                string.Empty,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconHeaderDescriptionPanel) bindable).TitleTextPropertyChanged(bindable, (string)oldValue, (string)newValue));

        private void TitleTextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconHeaderDescriptionPanel panel))
            {
                return;
            }

            panel.TitleView.Text = newValue;
            SetAccessibilityText(panel);
        }

        public string TitleText
        {
            get => (string)GetValue(TitleTextProperty);
            set => SetValue(TitleTextProperty, value);
        }

        public static readonly BindableProperty DescriptionTextProperty =
            BindableProperty.Create(
                "DescriptionText",
                typeof(string),
                typeof(IconHeaderDescriptionPanel),
                string.Empty,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconHeaderDescriptionPanel) bindable).DescriptionTextPropertyChanged(bindable, (string)oldValue, (string)newValue));

        private void DescriptionTextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconHeaderDescriptionPanel panel))
            {
                return;
            }

            panel.DescriptionView.Text = newValue;
            SetAccessibilityText(panel);
        }

        public string DescriptionText
        {
            get => (string) GetValue(DescriptionTextProperty);
            set => SetValue(DescriptionTextProperty, value);
        }

        /// <summary>
        /// The default is read from the application resources once, when this type is first
        /// initialised. Application.Current must therefore exist and hold the "DarkNormalStyle" key
        /// at that point, or the static initialisation throws.
        /// </summary>
        public static readonly BindableProperty TitleStyleProperty =
            BindableProperty.Create(
                "TitleStyle",
                typeof(Style),
                typeof(IconHeaderDescriptionPanel),
                Application.Current.Resources["DarkNormalStyle"],
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconHeaderDescriptionPanel)bindable).TitleStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue));

        private void TitleStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is IconHeaderDescriptionPanel panel))
            {
                return;
            }

            panel.TitleView.Style = newValue;
        }

        public Style TitleStyle
        {
            get => (Style)GetValue(TitleStyleProperty);
            set => SetValue(TitleStyleProperty, value);
        }

        /// <summary>
        /// A true value shows the required marker and a false value hides it. The initial false
        /// default never passes through the callback.
        /// </summary>
        public static readonly BindableProperty IsRequiredProperty =
            BindableProperty.Create(
                "IsRequired", 
                typeof(bool), 
                typeof(IconHeaderDescriptionPanel), 
                defaultValue: false,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconHeaderDescriptionPanel)bindable).IsRequiredPropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        private void IsRequiredPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconHeaderDescriptionPanel panel))
            {
                return;
            }

            panel.RequiredView.IsVisible = newValue;
        }

        public bool IsRequired
        {
            get => (bool)GetValue(IsRequiredProperty);
            set => SetValue(IsRequiredProperty, value);
        }

        public static readonly BindableProperty InnerOffsetProperty =
            BindableProperty.Create(
                "InnerOffset",
                typeof(Thickness),
                typeof(IconHeaderDescriptionPanel),
                default(Thickness),
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconHeaderDescriptionPanel) bindable).InnerOffsetPropertyChanged(bindable, (Thickness)oldValue, (Thickness)newValue));

        /// <summary>
        /// The offset is added to the current margins rather than replacing them, and only Left
        /// (icon) and Right (arrow) are used; Top and Bottom are ignored. For example, an icon left
        /// margin of 8 becomes 12 after changing to (4,0,6,0), and becomes 17 after a later change
        /// to (5,0,6,0).
        /// </summary>
        private void InnerOffsetPropertyChanged(BindableObject bindable, Thickness oldValue, Thickness newValue)
        {
            if (!(bindable is IconHeaderDescriptionPanel panel))
            {
                return;
            }

            Thickness iconM = IconView.Margin;
            iconM.Left += newValue.Left;
            IconView.Margin = iconM;

            Thickness arrowM = ArrowView.Margin;
            arrowM.Right += newValue.Right;
            ArrowView.Margin = arrowM;
        }

        public Thickness InnerOffset
        {
            get => (Thickness)GetValue(InnerOffsetProperty);
            set => SetValue(InnerOffsetProperty, value);
        }

        /// <summary>
        /// The default is true, but the callback is not invoked for a default, so the separator
        /// starts with the visibility the view already has.
        /// </summary>
        public static readonly BindableProperty WithSeparatorProperty =
            BindableProperty.Create(
                "WithSeparator",
                typeof(bool),
                typeof(IconHeaderDescriptionPanel),
                true,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconHeaderDescriptionPanel)bindable).WithSeparatorPropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        private void WithSeparatorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconHeaderDescriptionPanel panel))
            {
                return;
            }

            panel.SeparatorView.IsVisible = newValue;
        }

        public bool WithSeparator
        {
            get => (bool)GetValue(WithSeparatorProperty);
            set => SetValue(WithSeparatorProperty, value);
        }

        public static readonly BindableProperty WithCrossProperty =
            BindableProperty.Create(
                "WithCross",
                typeof(bool),
                typeof(IconHeaderDescriptionPanel),
                false,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconHeaderDescriptionPanel)bindable).WithCrossPropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        /// <summary>
        /// The cross and the arrow are never both shown by this callback, because the arrow stays
        /// visible only when WithArrow is true and the cross is off. The WithArrow getter already
        /// sees the current stored value here.
        /// </summary>
        private void WithCrossPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconHeaderDescriptionPanel panel))
            {
                return;
            }

            panel.ArrowView.IsVisible = WithArrow && !newValue;
            panel.CrossView.IsVisible = newValue;
        }

        public bool WithCross
        {
            get => (bool)GetValue(WithCrossProperty);
            set => SetValue(WithCrossProperty, value);
        }

        /// <summary>
        /// Every change clears all gesture recognizers on the main view, not only the one added
        /// here, and then adds a single tap recognizer, even when the new command is null. The
        /// command parameter is the BindingContext captured at this moment, so it is not updated if
        /// the BindingContext later changes.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create("TappedCommand",
                typeof(ICommand),
                typeof(IconHeaderDescriptionPanel),
                null,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) =>
                {
                    ((IconHeaderDescriptionPanel)bindable).MainView.GestureRecognizers.Clear();
                    ((IconHeaderDescriptionPanel)bindable).MainView.GestureRecognizers.Add(new TapGestureRecognizer()
                    {
                        Command = (ICommand)newValue,
                        CommandParameter = bindable.BindingContext,
                    });
                });

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }

        /// <summary>
        /// Raised after TappedCommand runs, whenever the cross view is tapped.
        /// </summary>
        public event EventHandler<PanelTappedEventArgs> CrossTapped;

        private void OnCrossTapped()
        {
            // The event arguments carry the panel, its CommandParameter and its BindingContext.
            // They are passed both as the command parameter and as the event payload.
            PanelTappedEventArgs eventArgs = new PanelTappedEventArgs(this, CommandParameter, BindingContext);

            // Execute is called directly, without a CanExecute check. A cross tap therefore
            // reaches the same command as a tap on the main view, but with the event arguments as
            // its parameter.
            TappedCommand?.Execute(eventArgs);
            CrossTapped?.Invoke(this, eventArgs);
        }

        public static readonly BindableProperty WithArrowProperty =
            BindableProperty.Create(
                "WithArrow",
                typeof(bool),
                typeof(IconHeaderDescriptionPanel),
                true,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconHeaderDescriptionPanel)bindable).WithArrowPropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        /// <summary>
        /// Whichever of WithArrow and WithCross changes last decides what is shown. For example,
        /// with WithCross true, setting WithArrow to true shows the arrow and hides the cross,
        /// while setting it to false hides the arrow and shows the cross.
        /// </summary>
        private void WithArrowPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconHeaderDescriptionPanel panel))
            {
                return;
            }

            panel.ArrowView.IsVisible = newValue;
            panel.CrossView.IsVisible = WithCross && !newValue;
        }

        public bool WithArrow
        {
            get => (bool)GetValue(WithArrowProperty);
            set => SetValue(WithArrowProperty, value);
        }

        public static readonly BindableProperty IsOpenedStateProperty =
            BindableProperty.Create(
                "IsOpenedState",
                typeof(bool),
                typeof(IconHeaderDescriptionPanel),
                false,
                defaultBindingMode: BindingMode.TwoWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconHeaderDescriptionPanel)bindable).IsOpenedStatePropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        /// <summary>
        /// Drives the arrow's open/closed look, 90 degrees when opened and 0 when closed.
        /// </summary>
        private void IsOpenedStatePropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconHeaderDescriptionPanel panel))
            {
                return;
            }

            // RotateTo animates the rotation. Its task is not awaited, so the callback returns
            // before the animation finishes.
            panel.ArrowView.RotateTo(newValue ? 90 : 0);
        }

        public bool IsOpenedState
        {
            get => (bool)GetValue(IsOpenedStateProperty);
            set => SetValue(IsOpenedStateProperty, value);
        }

        public IconHeaderDescriptionPanel()
        {
            // Creates the child views that every property callback writes to. Property values set
            // from markup arrive after this call.
            InitializeComponent();
        }

        /// <summary>
        /// Handles taps on the cross view.
        /// </summary>
        private void CrossView_OnTapped(object sender, EventArgs e)
        {
            OnCrossTapped();
        }

        /// <summary>
        /// The panel itself is removed from the accessible tree so that the main view is read as
        /// one element. That element is named with the lowercased title and description, for
        /// example "Card" and "Visa 1234" give "card visa 1234". A null title or description adds
        /// nothing, leaving only the separating space.
        /// </summary>
        protected override void SetAccessibilityText(BasePanel panel)
        {
            // The cast throws if a different BasePanel subtype is passed in.
            var subpanel = (IconHeaderDescriptionPanel) panel;

            AutomationProperties.SetIsInAccessibleTree(subpanel, false);

            AutomationProperties.SetIsInAccessibleTree(MainView, true);
            AutomationProperties.SetName(MainView, subpanel.TitleText?.ToLower() + " " + subpanel.DescriptionText?.ToLower());

            // The cross is announced as the delete text followed by the description, not
            // lowercased. This line reads the description from this instance, which is the same
            // panel when called from the callbacks above.
            AutomationProperties.SetName(subpanel.CrossView, AppStrings.Delete + " " + DescriptionText);
        }
    }
}
