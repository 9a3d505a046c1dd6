/*
 * Implements a Xamarin.Forms panel with an icon, a title, a body text and a switch, built on
 * BasePanel. Each bindable property's change callback pushes the new value into a named child view
 * from the XAML, and the title, text and toggle callbacks also rebuild the accessibility name. The
 * switch and IsToggled are kept in step both ways: user toggling sets IsToggled, whose callback
 * writes back to the switch. Whether the title row shows depends on both Title and IsRequired, so
 * either callback recomputes it.
 */
using ZennoVex.Controls.SwitchExtended;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Panels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconTitleTextTogglePanel : BasePanel
    {
        #region Properties

        /// <summary>
        /// Change callbacks run only when a value actually changes, so a default such as
        /// string.Empty here never reaches the child views; they keep their XAML state until the
        /// property is set.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty = BindableProperty.Create(nameof(IconSource),
            typeof(string), typeof(IconTitleTextTogglePanel), string.Empty, BindingMode.OneWay, null,
            (bindable, oldValue, newValue) => ((IconTitleTextTogglePanel)bindable).IconSourcePropertyChanged(bindable, (string)oldValue, (string)newValue));

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        public static readonly BindableProperty TitleProperty = BindableProperty.Create(nameof(Title),
            typeof(string), typeof(IconTitleTextTogglePanel), string.Empty, BindingMode.OneWay, null, (bindable, oldValue, newValue) =>
                ((IconTitleTextTogglePanel) bindable).TitlePropertyChanged(bindable, (string) oldValue, (string) newValue));

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        public static readonly BindableProperty TextProperty = BindableProperty.Create(nameof(Text),
            typeof(string), typeof(IconTitleTextTogglePanel), string.Empty, BindingMode.OneWay, null, (bindable, oldValue, newValue) => ((IconTitleTextTogglePanel)bindable).TextPropertyChanged(bindable, (string)oldValue, (string)newValue));

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        public static readonly BindableProperty IsRequiredProperty = BindableProperty.Create(nameof(IsRequired),
            typeof(bool), typeof(IconTitleTextTogglePanel), false, BindingMode.OneWay, null,
            (bindable, oldValue, newValue) => ((IconTitleTextTogglePanel) bindable).IsRequiredPropertyChanged(
                bindable,
                (bool) oldValue,
                (bool) newValue));

        public bool IsRequired
        {
            get => (bool)GetValue(IsRequiredProperty);
            set => SetValue(IsRequiredProperty, value);
        }

        /// <summary>
        /// Defaults to true, but the separator's visibility is only written once WithSeparator
        /// changes, so only setting it to false has an immediate effect.
        /// </summary>
        public static readonly BindableProperty WithSeparatorProperty = BindableProperty.Create(
            nameof(WithSeparator),
            typeof(bool),
            typeof(IconTitleTextTogglePanel),
            true,
            BindingMode.OneWay,
            null,
            (bindable, oldValue, newValue) => ((IconTitleTextTogglePanel) bindable).WithSeparatorPropertyChanged(
                bindable,
                (bool) oldValue,
                (bool) newValue));

        public bool WithSeparator
        {
            get => (bool)GetValue(WithSeparatorProperty);
            set => SetValue(WithSeparatorProperty, value);
        }

        /// <summary>
        /// TwoWay so that a user flipping the switch flows back through IsToggled to the bound
        /// source.
        /// </summary>
        public static readonly BindableProperty IsToggledProperty = BindableProperty.Create(
            nameof(IsToggled),
            typeof(bool),
            typeof(IconTitleTextTogglePanel),
            false,
            BindingMode.TwoWay,
            null,
            (bindable, oldValue, newValue) => ((IconTitleTextTogglePanel) bindable).IsToggledPropertyChanged(
                bindable,
                (bool) oldValue,
                (bool) newValue));

        public bool IsToggled
        {
            get => (bool)GetValue(IsToggledProperty);
            set => SetValue(IsToggledProperty, value);
        }

        /// <summary>
        /// Exposes the XAML title view so callers can style it without reaching into the template.
        /// </summary>
        public View TitleLabel => TitleView;

        public View TextLabel => TextView;

        #endregion

        #region Methods

        public IconTitleTextTogglePanel()
        {
            // Builds the named child views that every change callback and SetAccessibilityText
            // write to.
            InitializeComponent();
        }

        #region Property Changed

        private void IconSourcePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            // The callback acts on the bindable it receives; the type check returns early for any
            // other object.
            if (!(bindable is IconTitleTextTogglePanel iconTitleTextPanel))
            {
                return;
            }

            iconTitleTextPanel.IconView.Source = newValue;
            // The icon is made visible on every change, including a change to an empty or null
            // source; nothing in this class hides it again.
            iconTitleTextPanel.IconView.IsVisible = true;
        }

        private void TitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconTitleTextTogglePanel iconTitleTextPanel))
            {
                return;
            }

            iconTitleTextPanel.TitleView.Text = newValue;
            // The row stays visible when the field is required even with no title, so the required
            // marker still shows; e.g. Title "  " with IsRequired false hides it.
            iconTitleTextPanel.TitleViewLayout.IsVisible = !string.IsNullOrWhiteSpace(newValue) || IsRequired;
            SetAccessibilityText(iconTitleTextPanel);
        }

        private void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconTitleTextTogglePanel iconTitleTextPanel))
            {
                return;
            }

            iconTitleTextPanel.TextView.Text = newValue;
            SetAccessibilityText(iconTitleTextPanel);
        }

        private void IsRequiredPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleTextTogglePanel iconTitleTextPanel))
            {
                return;
            }

            iconTitleTextPanel.RequiredView.IsVisible = newValue;
            // Same visibility rule as the title callback, recomputed here because IsRequired takes
            // part in it; Title is read from the current value.
            iconTitleTextPanel.TitleViewLayout.IsVisible = !string.IsNullOrWhiteSpace(Title) | newValue;
        }

        private void WithSeparatorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleTextTogglePanel iconTitleTextPanel))
            {
                return;
            }

            iconTitleTextPanel.SeparatorView.IsVisible = newValue;
        }

        private void IsToggledPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleTextTogglePanel iconTitleTextPanel))
            {
                return;
            }

            // The loop with ToggleView_OnToggled ends because setting a bindable property to the
            // value it already holds raises no further change.
            iconTitleTextPanel.ToggleView.IsToggled = newValue;
            SetAccessibilityText(iconTitleTextPanel);
        }

        #endregion

        #region Events

        private void ToggleView_OnToggled(object sender, ToggledEventArgs e)
        {
            // Copies the switch state into the bindable property, which fires
            // IsToggledPropertyChanged and updates any TwoWay binding.
            IsToggled = e.Value;
        }

        #endregion

        protected override void SetAccessibilityText(BasePanel panel)
        {
            var iconTitleTextPanel = (IconTitleTextTogglePanel)panel;

            // The panel itself is removed from the accessibility tree and MainView is exposed
            // instead, so a screen reader announces one combined label.
            AutomationProperties.SetIsInAccessibleTree(iconTitleTextPanel, false);
            AutomationProperties.SetIsInAccessibleTree(MainView, true);
            // Builds "title text state" in lower case; e.g. Title "Alerts", Text "Daily", toggled
            // gives "alerts daily " followed by the Selected string. A null Title or Text yields
            // an empty segment through the null-conditional.
            AutomationProperties.SetName(MainView,
                $"{iconTitleTextPanel.Title?.ToLower()} {iconTitleTextPanel.Text?.ToLower()} {(iconTitleTextPanel.IsToggled ? ZennoVex.Resources.AppStrings.Selected : ZennoVex.Resources.AppStrings.NotSelected)}");
        }

        #endregion
    }
}
