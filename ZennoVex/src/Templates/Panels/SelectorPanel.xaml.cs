/*
 * Shows a selectable row with a title, optional detail text and a selection marker that is either
 * a checked/unchecked image or a switch, as chosen by IsSwitchAsSelector. Each bindable property
 * callback pushes the new value into the named child views and, for title, detail and selection,
 * rebuilds the accessible name. A tap only flips the switch; the switch's toggle handler then
 * calls ExecutorForTapping, which updates IsSelected unless IsUnselectable is set, runs
 * TappedCommand and raises Tapped. IsSelected's callback sets the switch back to the new value, so
 * the toggle handler finds no difference on that second pass and does not loop.
 */
using System;
using System.Windows.Input;
using FFImageLoading.Forms;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.Resources;

namespace ZennoVex.Templates.Panels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class SelectorPanel : BasePanel
    {
        /// <summary>
        /// Every text or selection callback rebuilds the spoken label, so the label follows each
        /// property change. The title binds one way, as the panel never writes it (a notification
        /// row's title comes through a converter without ConvertBack).
        /// </summary>
        public static readonly BindableProperty TitleProperty = BindableProperty.Create("Title", typeof(string),
                                                                                        typeof(SelectorPanel), string.Empty,
                                                                                        BindingMode.OneWay,
                                                                                        propertyChanged:
                                                                                        (bindable, oldValue, newValue) =>
                                                                                            ((SelectorPanel)bindable).TitlePropertyChanged(bindable, (string)oldValue,
                                                                                                                                           (string)newValue));

        /// <summary>
        /// Defaults to an empty string; TwoWay lets a value set on the control flow back to the
        /// source. Its callback also shows DetailView for non-blank text.
        /// </summary>
        public static readonly BindableProperty DetailTextProperty = BindableProperty.Create("DetailText", typeof(string),
                                                                                             typeof(SelectorPanel), string.Empty,
                                                                                             BindingMode.TwoWay,
                                                                                             propertyChanged:
                                                                                             (bindable, oldValue, newValue) =>
                                                                                                 ((SelectorPanel)bindable).DetailTextPropertyChanged(bindable, (string)oldValue,
                                                                                                                                                     (string)
                                                                                                                                                     newValue));

        /// <summary>
        /// The binding mode is TwoWay: the control pushes its selection out to the view
        /// model, and a source value is read back through the binding.
        /// </summary>
        public static readonly BindableProperty IsSelectedProperty = BindableProperty.Create("IsSelected", typeof(bool),
                                                                                             typeof(SelectorPanel), false,
                                                                                             BindingMode.TwoWay,
                                                                                             propertyChanged:
                                                                                             (bindable, oldValue, newValue) =>
                                                                                                 ((SelectorPanel)bindable).IsSelectedPropertyChanged(bindable, (bool)oldValue,
                                                                                                                                                     (bool)newValue));

        /// <summary>
        /// Has no change callback: the value is only read when a tap is handled, where true keeps
        /// IsSelected unchanged but still runs the command and raises the event.
        /// </summary>
        public static readonly BindableProperty IsUnselectableProperty = BindableProperty.Create("IsUnselectable", typeof(bool),
                                                                                                 typeof(SelectorPanel), false,
                                                                                                 BindingMode.TwoWay);

        /// <summary>
        /// Defaults to true. The callback runs only on a change, so while the value stays at its
        /// default the separator keeps the visibility it got from InitializeComponent.
        /// </summary>
        public static readonly BindableProperty WithSeparatorProperty = BindableProperty.Create("WithSeparator",
                                                                                                typeof(bool), typeof(SelectorPanel),
                                                                                                true, BindingMode.TwoWay,
                                                                                                propertyChanged:
                                                                                                (bindable, oldValue, newValue) =>
                                                                                                    ((SelectorPanel)bindable).
                                                                                                    WithSeparatorPropertyChanged(
                                                                                                                                 bindable,
                                                                                                                                 (bool)oldValue,
                                                                                                                                 (bool
                                                                                                                                  )
                                                                                                                                 newValue));

        /// <summary>
        /// True shows the switch as the marker, false the circle image; once the callback has run
        /// the two are in opposite states. At the default false the callback never runs, so the
        /// initial visibility comes from InitializeComponent.
        /// </summary>
        public static readonly BindableProperty IsSwitchAsSelectorProperty = BindableProperty.Create("IsSwitchAsSelector",
                                                                                                     typeof(bool), typeof(SelectorPanel),
                                                                                                     false, BindingMode.TwoWay,
                                                                                                     propertyChanged:
                                                                                                     (bindable, oldValue, newValue) =>
                                                                                                         ((SelectorPanel)bindable).
                                                                                                         IsSwitchAsSelectorPropertyChanged(
                                                                                                                                           bindable,
                                                                                                                                           (bool)
                                                                                                                                           oldValue,
                                                                                                                                           (bool
                                                                                                                                            )
                                                                                                                                           newValue));

        /// <summary>
        /// The binding mode is OneWay. A command bound in the usual source-to-target way is
        /// picked up by the control.
        /// </summary>
        public static readonly BindableProperty TappedCommandProperty = BindableProperty.Create("TappedCommand", typeof(ICommand),
                                                                                                typeof(SelectorPanel), null, BindingMode.OneWay);

        public SelectorPanel()
        {
            // Loads the compiled XAML, which creates the named child views that every property
            // callback writes to.
            InitializeComponent();
        }

        private void TitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is SelectorPanel control))
                return;

            // Text goes straight to TitleView, and the accessible name is rebuilt afterwards so it
            // reads the new Title.
            control.TitleView.Text = newValue;
            SetAccessibilityText(control);
        }

        /// <summary>
        /// Setting this goes through SetValue, so TitlePropertyChanged runs on each change.
        /// </summary>
        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        private void DetailTextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is SelectorPanel control))
                return;

            control.DetailView.Text = newValue;
            // This method only makes DetailView visible: null, empty or whitespace text leaves the
            // visibility as it was, so clearing the text of a shown row keeps the row visible with
            // empty text.
            if (!String.IsNullOrWhiteSpace(newValue))
                control.DetailView.IsVisible = true;

            SetAccessibilityText(control);
        }

        public string DetailText
        {
            get => (string)GetValue(DetailTextProperty);
            set => SetValue(DetailTextProperty, value);
        }

        private void IsSelectedPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is SelectorPanel control))
                return;

            // newValue picks the checked or the unchecked image for the circle marker.
            control.CircleView.Source = newValue ? "select_multiple_checked.png" : "select_multiple_unchecked.png";
            // Keeps the switch in step with IsSelected. When the change came from the switch,
            // IsToggled already equals newValue and no further Toggled event follows; when a
            // binding sets IsSelected, the switch flips and its handler finds e.Value equal to
            // IsSelected and does nothing.
            SelectorSwitch.IsToggled = newValue;

            SetAccessibilityText(control);
        }

        /// <summary>
        /// Setting IsSelected from code, as ExecutorForTapping does, runs IsSelectedPropertyChanged
        /// before the setter returns.
        /// </summary>
        public bool IsSelected
        {
            get => (bool)GetValue(IsSelectedProperty);
            set => SetValue(IsSelectedProperty, value);
        }

        public bool IsUnselectable
        {
            get => (bool)GetValue(IsUnselectableProperty);
            set => SetValue(IsUnselectableProperty, value);
        }

        private void WithSeparatorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is SelectorPanel control))
                return;

            control.SeparatorView.IsVisible = newValue;
        }

        public bool WithSeparator
        {
            get => (bool)GetValue(WithSeparatorProperty);
            set => SetValue(WithSeparatorProperty, value);
        }

        private void IsSwitchAsSelectorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is SelectorPanel control))
                return;

            control.SelectorSwitch.IsVisible = newValue;

            control.CircleView.IsVisible = !newValue;
        }

        public bool IsSwitchAsSelector
        {
            get => (bool)GetValue(IsSwitchAsSelectorProperty);
            set => SetValue(IsSwitchAsSelectorProperty, value);
        }

        public ICommand TappedCommand
        {
            get => (ICommand)GetValue(TappedCommandProperty);
            set => SetValue(TappedCommandProperty, value);
        }

        /// <summary>
        /// Declared with new; ExecutorForTapping raises this event, not any Tapped member reached
        /// through a base-type reference.
        /// </summary>
        public new event EventHandler<ItemTappedEventArgs> Tapped;

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // The tap only flips the switch, even while the switch is hidden; Switch raises
            // Toggled on every IsToggled change, so a tap and a direct switch toggle both take the
            // same path through SelectorSwitch_OnToggled.
            SelectorSwitch.IsToggled = !SelectorSwitch.IsToggled;
        }

        private void SelectorSwitch_OnToggled(object sender, ToggledEventArgs e)
        {
            // Acts only when the switch disagrees with IsSelected. This guard ends the feedback
            // loop: after IsSelected changes, its callback sets the switch to the same value, and
            // any event that follows is ignored here.
            if (e.Value != IsSelected)
                ExecutorForTapping(sender, e);
        }

        private void ExecutorForTapping(object sender, EventArgs e)
        {
            // Flips IsSelected unless the row is unselectable, in which case the value is kept.
            // Example: IsSelected false, a tap turns the switch on, IsSelected becomes true and
            // its callback swaps the image to checked.
            IsSelected = IsUnselectable ? IsSelected : !IsSelected;
            // With IsUnselectable the tap has already flipped the switch, so it is reset to the
            // kept value; this raises Toggled again, but e.Value then equals IsSelected and the
            // handler stops.
            if (IsUnselectable)
                SelectorSwitch.IsToggled = IsSelected;

            // The command receives the resulting IsSelected as its parameter and runs even when
            // IsUnselectable left the value unchanged.
            TappedCommand?.Execute(IsSelected);

            // Raised after the command, with this panel as the group, the BindingContext as the
            // item and a fixed item index of -1.
            Tapped?.Invoke(this, new ItemTappedEventArgs(this, BindingContext, -1));
        }

        protected override void SetAccessibilityText(BasePanel panel)
        {
            // The cast throws InvalidCastException for any other BasePanel type; the callbacks in
            // this class always pass a SelectorPanel.
            var panelView = (SelectorPanel)panel;

            // Removes the panel itself from the accessibility tree and exposes MainView as the
            // element that carries the spoken name.
            AutomationProperties.SetIsInAccessibleTree(panelView, false);
            AutomationProperties.SetIsInAccessibleTree(MainView, true);
            // Title and detail are lowercased with the current culture, and a null value becomes
            // empty text. Example: Title "Wi-Fi", DetailText "" and IsSelected true give "wi-fi",
            // two spaces, then AppStrings.Selected.
            AutomationProperties.SetName(MainView,
                                         $"{panelView.Title?.ToLower()} {panelView.DetailText?.ToLower()} {(panelView.IsSelected ? AppStrings.Selected : AppStrings.NotSelected)}");
        }
    }
}
