/*
 * A Xamarin.Forms panel that shows an icon, a title, a counter, a separator and a rotating detail
 * arrow, all configured through bindable properties. Each property's change callback pushes the
 * new value onto a child view named in the XAML. Title and Count changes also rebuild the
 * accessibility name, which reads Title, Count, WithCounter and WithArrow as they stand at that
 * moment. Assigning TappedCommand attaches a tap recognizer to the root layout. A tap builds one
 * PanelTappedEventArgs and hands it to the command first and then to the Tapped event. Change
 * callbacks run only when a value actually changes, so default values never reach the child views
 * through these callbacks.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Controls.CircleCountView;

namespace ZennoVex.Templates.Panels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconTitleCounterPanel : BasePanel
    {
        public IconTitleCounterPanel()
        {
            // Must run before any callback below, because it creates the named child views
            // (IconView, TitleView, CounterView, SeparatorView, IconDetail and the layouts) that
            // every callback writes to.
            InitializeComponent();
        }

        #region Properties

        /// <summary>
        /// The callback forwards the path to IconView and makes the icon visible on any change,
        /// including a change back to an empty string.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource),
            typeof(string),
            typeof(IconTitleCounterPanel),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).IconSourcePropertyChanged(bindable, (string)oldValue, (string)newValue);
            });

        private void IconSourcePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            // The lambda has already cast bindable to this type, so view is the same instance as
            // this. Later callbacks use view-qualified and unqualified members interchangeably for
            // that reason.
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            view.IconView.Source = newValue;
            view.IconView.IsVisible = true;
        }

        /// <summary>
        /// Set/Get Icons Source
        /// </summary>
        public string IconSource
        {
            get { return (string)GetValue(IconSourceProperty); }
            set { SetValue(IconSourceProperty, value); }
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title),
            typeof(string),
            typeof(IconTitleCounterPanel),
            string.Empty,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).TitlePropertyChanged(bindable, (string)oldValue, (string)newValue);
            });

        private void TitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            view.TitleView.Text = newValue;
            // A new title changes the spoken name, so the accessibility text is rebuilt right
            // after the label text is set.
            SetAccessibilityText(view);
        }

        /// <summary>
        /// Set/Get Title
        /// </summary>
        public string Title
        {
            get { return (string)GetValue(TitleProperty); }
            set { SetValue(TitleProperty, value); }
        }

        /// <summary>
        /// The default style is looked up in the application resources when the type's static
        /// fields initialize. Application.Current must exist and contain this key at that moment,
        /// or type initialization fails.
        /// </summary>
        public static readonly BindableProperty TitleStyleProperty = BindableProperty.Create(nameof(TitleStyle),
            typeof(Style),
            typeof(IconTitleCounterPanel),
            Application.Current.Resources["BlueBigSemiboldStyle"],
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).TitleStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue);
            });

        private void TitleStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            view.TitleView.Style = newValue;
        }

        public Style TitleStyle
        {
            get { return (Style)GetValue(TitleStyleProperty); }
            set { SetValue(TitleStyleProperty, value); }
        }

        public static readonly BindableProperty CountProperty = BindableProperty.Create(nameof(Count),
            typeof(int),
            typeof(IconTitleCounterPanel),
            0,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).CountPropertyChanged(bindable, (int)oldValue, (int)newValue);
            });

        private void CountPropertyChanged(BindableObject bindable, int oldValue, int newValue)
        {
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            // CounterView receives the raw number. The accessibility text picks it up only while
            // WithCounter is true.
            view.CounterView.Count = newValue;
            SetAccessibilityText(view);
        }

        /// <summary>
        /// Set/Get Count
        /// </summary>
        public int Count
        {
            get { return (int)GetValue(CountProperty); }
            set { SetValue(CountProperty, value); }
        }

        /// <summary>
        /// The Spacing value is applied to the stack holding the title and counter. The default of
        /// 2 takes effect only if the layout already uses it, since no callback runs for defaults.
        /// </summary>
        public static readonly BindableProperty SpacingProperty = BindableProperty.Create("Spacing",
            typeof(int),
            typeof(IconTitleCounterPanel),
            2,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).SpacingPropertyChanged(bindable, (int)oldValue, (int)newValue);
            });

        private void SpacingPropertyChanged(BindableObject bindable, int oldValue, int newValue)
        {
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            view.TitleCounterLayout.Spacing = newValue;
        }

        /// <summary>
        /// Set/Get Spacing between Title and Counter
        /// </summary>
        public int Spacing
        {
            get { return (int)GetValue(SpacingProperty); }
            set { SetValue(SpacingProperty, value); }
        }

        public static readonly BindableProperty InnerOffsetProperty = BindableProperty.Create("InnerOffset",
            typeof(Thickness),
            typeof(IconTitleCounterPanel),
            new Thickness(),
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).InnerOffsetPropertyChanged(bindable, (Thickness)oldValue, (Thickness)newValue);
            });

        private void InnerOffsetPropertyChanged(BindableObject bindable, Thickness oldValue, Thickness newValue)
        {
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            // The padding insets the icon, title and counter from the panel edges.
            IconTitleCounterPanelLayout.Padding = newValue;

            // set margins, that equal to padding. Use "-" for negative withLine values
            SeparatorView.Margin = new Thickness(-newValue.Left, 0, -newValue.Right, 0);
        }

        /// <summary>
        /// Set/Get Offset between content borders and Icon, Title, Counter
        /// </summary>
        public Thickness InnerOffset
        {
            get { return (Thickness)GetValue(InnerOffsetProperty); }
            set { SetValue(InnerOffsetProperty, value); }
        }

        public static readonly BindableProperty WithCounterProperty = BindableProperty.Create("WithCounter",
            typeof(bool),
            typeof(IconTitleCounterPanel),
            true,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).WithCounterPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        private void WithCounterPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            // Hiding the counter keeps the Count value, so showing it again displays the last
            // number.
            view.CounterView.IsVisible = newValue;
        }

        /// <summary>
        /// Show Counter or Hide
        /// </summary>
        public bool WithCounter
        {
            get { return (bool)GetValue(WithCounterProperty); }
            set { SetValue(WithCounterProperty, value); }
        }

        public static readonly BindableProperty WithSeparatorProperty = BindableProperty.Create("WithSeparator",
            typeof(bool),
            typeof(IconTitleCounterPanel),
            true,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).WithSeparatorPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        private void WithSeparatorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            view.SeparatorView.IsVisible = newValue;
        }

        /// <summary>
        /// Show  Separator or Hide
        /// </summary>
        public bool WithSeparator
        {
            get { return (bool)GetValue(WithSeparatorProperty); }
            set { SetValue(WithSeparatorProperty, value); }
        }

        public static readonly BindableProperty IsOpenedStateProperty = BindableProperty.Create(nameof(IsOpenedState),
            typeof(bool),
            typeof(IconTitleCounterPanel),
            false,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).IsOpenedStatePropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        private void IsOpenedStatePropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            // The arrow animates to 90 degrees when opened and back to 0 when closed. The returned
            // animation task is not awaited, so the callback returns immediately and a quick
            // toggle can start a new rotation while one is running.
            view.IconDetail.RotateTo(newValue ? 90 : 0);
        }

        public bool IsOpenedState
        {
            get { return (bool)GetValue(IsOpenedStateProperty); }
            set { SetValue(IsOpenedStateProperty, value); }
        }

        public static readonly BindableProperty IconDetailSourceProperty = BindableProperty.Create(nameof(IconDetailSource),
            typeof(string),
            typeof(IconTitleCounterPanel),
            "arrow_circle_gray_right.png",
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).IconDetailSourcePropertyChanged(bindable, (string)oldValue, (string)newValue);
            });

        private void IconDetailSourcePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            // Replaces the arrow image without resetting its current rotation.
            view.IconDetail.Source = newValue;
        }

        /// <summary>
        /// Set/Get Icons Source
        /// </summary>
        public string IconDetailSource
        {
            get { return (string)GetValue(IconDetailSourceProperty); }
            set { SetValue(IconDetailSourceProperty, value); }
        }

        public static readonly BindableProperty WithArrowProperty = BindableProperty.Create("WithArrow",
            typeof(bool),
            typeof(IconTitleCounterPanel),
            true,
            BindingMode.OneWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).WithArrowPropertyChanged(bindable, (bool)oldValue, (bool)newValue);
            });

        private void WithArrowPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleCounterPanel view))
            {
                return;
            }

            // Hiding the arrow does not update the accessibility text. The tap hint stays as it
            // was until Title or Count changes next.
            view.IconDetail.IsVisible = newValue;
        }

        /// <summary>
        /// Show Arrow or Not
        /// </summary>
        public bool WithArrow
        {
            get { return (bool)GetValue(WithArrowProperty); }
            set { SetValue(WithArrowProperty, value); }
        }

        /// <summary>
        /// Any change, including setting the command to null, calls SetTapGesture. That method adds
        /// a recognizer at most once.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create(nameof(TappedCommand),
            typeof(ICommand),
            typeof(IconTitleCounterPanel),
            null,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) =>
            {
                ((IconTitleCounterPanel)bindable).SetTapGesture();
            });

        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }

        #endregion Properties

        public event EventHandler<PanelTappedEventArgs> Tapped;
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // One argument object carries this panel, the inherited CommandParameter and the
            // current BindingContext. The command and every Tapped subscriber receive the same
            // instance.
            var tappedEventArgs = new PanelTappedEventArgs(this, CommandParameter, BindingContext);
            // The command runs before the event handlers, so handlers observe any side effects of
            // the command.
            TappedCommand?.Execute(tappedEventArgs);
            Tapped?.Invoke(this, tappedEventArgs);
        }

        private void SetTapGesture()
        {
            // Any recognizer already on the layout, whether added here or elsewhere, stops another
            // from being added, which prevents duplicate taps. Clearing the command later leaves
            // the recognizer in place, so taps still raise Tapped.
            if (IconTitleCounterPanelLayout.GestureRecognizers.Count > 0)
            {
                return;
            }

            var gesturedRecognizer = new TapGestureRecognizer();
            gesturedRecognizer.Tapped += TapGestureRecognizer_OnTapped;
            IconTitleCounterPanelLayout.GestureRecognizers.Add(gesturedRecognizer);
        }

        protected override void SetAccessibilityText(BasePanel panel)
        {
            // The cast throws if a different BasePanel subtype is passed. The callbacks in this
            // class always pass an IconTitleCounterPanel.
            var view = (IconTitleCounterPanel)panel;

            // The panel itself is removed from the accessibility tree, and its root layout is
            // exposed instead. Screen readers then announce one combined element rather than the
            // separate icon, title and counter.
            AutomationProperties.SetIsInAccessibleTree(view, false);
            AutomationProperties.SetIsInAccessibleTree(IconTitleCounterPanelLayout, true);

            // The text combines the lowercased title, the count when shown, and a period. For
            // example, Title "Messages", Count 3 and WithCounter true give "messages 3. ". With
            // WithCounter false the result is "messages . ". A null title contributes nothing, so
            // the text starts with a space.
            var accessibilityText = view.Title?.ToLower() + " " + (WithCounter ? view.Count.ToString() : string.Empty) + ". ";
            if (WithArrow)
            {
                // The localized tap hint is appended only while the arrow is shown, which ties the
                // spoken hint to the visible affordance at rebuild time.
                accessibilityText += ZennoVex.Resources.AppStrings.TapToSeeMore;
            }

            AutomationProperties.SetName(IconTitleCounterPanelLayout, accessibilityText);
        }
    }
}
