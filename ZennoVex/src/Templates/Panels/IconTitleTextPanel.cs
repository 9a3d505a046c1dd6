/*
 * A Xamarin.Forms panel that shows an optional icon, a title with a required marker, a body text,
 * a trailing detail arrow or loading spinner, and a separator line. Each bindable property has a
 * change handler that copies the new value onto a named child view built by InitializeComponent.
 * Some visibility rules combine two properties: the title row depends on both Title and
 * IsRequired, and the arrow depends on both IsLoading and WithArrow. Setting TappedCommand
 * attaches a tap recognizer that runs the command and raises Tapped. Changes to Title or Text
 * rebuild the spoken accessibility name for the layout.
 */
using System;
using System.Windows.Input;
using ZennoVex.Resources;
using ZennoVex.Styles.StyleControls;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Templates.Panels
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class IconTitleTextPanel : BasePanel
    {
        /// <summary>
        /// InitializeComponent creates the named child views (IconView, TitleView, TextView,
        /// SeparatorView, IconDetail, DetailLoader and so on) that every change handler below
        /// writes to.
        /// </summary>
        public IconTitleTextPanel()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Exposes the inner label views so callers can adjust them directly; changes made that way
        /// bypass the bindable properties, and those properties do not read the views back.
        /// </summary>
        public View TitleLabel { get { return TitleView; } }
        public View TextLabel { get { return TextView; } }

        #region Dependency Properties

        #region Icon

        /// <summary>
        /// Every property here follows the same pattern: Create registers the default, and the
        /// propertyChanged lambda forwards to an instance handler. Bindable change callbacks fire
        /// only when the stored value actually changes, so a default is never pushed to the view;
        /// the view keeps its XAML state until the property is first set to something different.
        /// </summary>
        public static readonly BindableProperty IconSourceProperty =
            BindableProperty.Create(nameof(IconSource), typeof(string), typeof(IconTitleTextPanel), string.Empty,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).IconSourcePropertyChanged(bindable, (string)oldValue, (string)newValue));

        private void IconSourcePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            control.IconView.Source = newValue;
            // Only null or empty hides the icon; a whitespace-only source still leaves the icon
            // view visible.
            control.IconView.IsVisible = !string.IsNullOrEmpty(newValue);
        }

        public string IconSource
        {
            get => (string)GetValue(IconSourceProperty);
            set => SetValue(IconSourceProperty, value);
        }

        #endregion

        #region Title

        public static readonly BindableProperty TitleProperty =
            BindableProperty.Create(nameof(Title), typeof(string), typeof(IconTitleTextPanel), string.Empty,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).TitlePropertyChanged(bindable, (string)oldValue, (string)newValue));

        private void TitlePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            control.TitleView.Text = newValue;
            // The title row stays visible while IsRequired is true so the required marker can show
            // without a title; for example, Title "" with IsRequired true gives a visible row, and
            // Title "  " with IsRequired false hides it.
            control.TitleViewLayout.IsVisible = !string.IsNullOrWhiteSpace(newValue) || IsRequired;

            // The accessible name is built from both Title and Text, so it is recomputed here as
            // well as in the Text handler.
            SetAccessibilityText(control);
        }

        public string Title
        {
            get => (string)GetValue(TitleProperty);
            set => SetValue(TitleProperty, value);
        }

        #endregion

        #region TitleStyle

        /// <summary>
        /// This default is looked up in Application.Current.Resources once, when the static field
        /// is initialized, so the application and its style dictionary must exist before this type
        /// is first used.
        /// </summary>
        public static readonly BindableProperty TitleStyleProperty =
            BindableProperty.Create(nameof(TitleStyle), typeof(Style), typeof(IconTitleTextPanel), Application.Current.Resources[LabelStyle.GreySmallStyle],
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).TitleStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue));

        private void TitleStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            control.TitleView.Style = newValue;
        }

        public Style TitleStyle
        {
            get => (Style)GetValue(TitleStyleProperty);
            set => SetValue(TitleStyleProperty, value);
        }

        #endregion

        #region Text

        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(IconTitleTextPanel), string.Empty,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).TextPropertyChanged(bindable, (string)oldValue, (string)newValue));

        private void TextPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            control.TextView.Text = newValue;
            // Whitespace-only text hides the text view, while the Text property still holds the
            // string.
            control.TextView.IsVisible = !string.IsNullOrWhiteSpace(newValue);

            // Recomputes the accessible name so it includes the new text.
            SetAccessibilityText(control);
        }

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        #endregion

        #region TextStyle

        public static readonly BindableProperty TextStyleProperty =
            BindableProperty.Create(nameof(TextStyle), typeof(Style), typeof(IconTitleTextPanel), Application.Current.Resources[LabelStyle.DarkNormalStyle],
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).TextStylePropertyChanged(bindable, (Style)oldValue, (Style)newValue));

        private void TextStylePropertyChanged(BindableObject bindable, Style oldValue, Style newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            control.TextView.Style = newValue;
        }

        public Style TextStyle
        {
            get => (Style)GetValue(TextStyleProperty);
            set => SetValue(TextStyleProperty, value);
        }

        #endregion

        #region IsRequired

        public static readonly BindableProperty IsRequiredProperty =
            BindableProperty.Create(nameof(IsRequired), typeof(bool), typeof(IconTitleTextPanel), false,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).IsRequiredPropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        private void IsRequiredPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            control.RequiredView.IsVisible = newValue;
            // Mirrors the title handler's rule from the other side, using the current Title; both
            // operands of the non-short-circuit | are evaluated, which gives the same result as ||
            // for bools.
            control.TitleViewLayout.IsVisible = !string.IsNullOrWhiteSpace(Title) | newValue;
        }

        public bool IsRequired
        {
            get => (bool)GetValue(IsRequiredProperty);
            set => SetValue(IsRequiredProperty, value);
        }

        #endregion

        #region IsStrikethrough

        public static readonly BindableProperty IsTextStrikethroughProperty =
            BindableProperty.Create(nameof(IsTextStrikethrough), typeof(bool), typeof(IconTitleTextPanel), false,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).IsTextStrikethroughPropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        private void IsTextStrikethroughPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            control.TitleView.IsStrikeThrough = newValue;
        }

        public bool IsTextStrikethrough
        {
            get => (bool)GetValue(IsTextStrikethroughProperty);
            set => SetValue(IsTextStrikethroughProperty, value);
        }

        #endregion

        #region InnerOffset

        public static readonly BindableProperty InnerOffsetProperty =
            BindableProperty.Create(nameof(InnerOffset), typeof(Thickness), typeof(IconTitleTextPanel), default(Thickness),
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).InnerOffsetPropertyChanged(bindable, (Thickness)oldValue, (Thickness)newValue));

        private void InnerOffsetPropertyChanged(BindableObject bindable, Thickness oldValue, Thickness newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            // Padding moves the content inward; the separator then gets equal negative horizontal
            // margins so it still spans the full width of the panel.
            control.IconTitleTextPanelLayout.Padding = newValue;
            // For example, InnerOffset (16, 8, 16, 8) gives the layout padding 16,8,16,8 and the
            // separator margin -16,0,-16,0; the vertical offsets are not cancelled.
            control.SeparatorView.Margin = new Thickness(-newValue.Left, 0, -newValue.Right, 0);
        }

        public Thickness InnerOffset
        {
            get => (Thickness)GetValue(InnerOffsetProperty);
            set => SetValue(InnerOffsetProperty, value);
        }

        #endregion

        #region WithSeparator

        public static readonly BindableProperty WithSeparatorProperty =
            BindableProperty.Create(nameof(WithSeparator), typeof(bool), typeof(IconTitleTextPanel), true,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).WithSeparatorPropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        private void WithSeparatorPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            // The registered default is true, so the handler runs only when WithSeparator is set
            // to false or set back to true after that.
            control.SeparatorView.IsVisible = newValue;
        }

        public bool WithSeparator
        {
            get => (bool)GetValue(WithSeparatorProperty);
            set => SetValue(WithSeparatorProperty, value);
        }

        #endregion

        #region IconDetailSource

        public static readonly BindableProperty IconDetailSourceProperty =
            BindableProperty.Create(nameof(IconDetailSource), typeof(string), typeof(IconTitleTextPanel), "arrow_circle_gray_right.png",
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).IconDetailSourcePropertyChanged(bindable, (string)oldValue, (string)newValue));

        private void IconDetailSourcePropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            control.IconDetail.Source = newValue;
        }

        public string IconDetailSource
        {
            get => (string)GetValue(IconDetailSourceProperty);
            set => SetValue(IconDetailSourceProperty, value);
        }

        #endregion

        #region IsIconDetailRotated
        public static readonly BindableProperty IsIconDetailRotatedProperty =
            BindableProperty.Create(nameof(IsIconDetailRotated), typeof(bool), typeof(IconTitleTextPanel), false,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).IsIconDetailRotatedPropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        private void IsIconDetailRotatedPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            // Animates the detail icon to 90 or 0 degrees over 250 ms. The returned task is not
            // awaited, so the handler returns at once; IsOpenedState drives the same rotation, and
            // whichever property changes last sets the final angle.
            control.IconDetail.RotateTo(newValue ? 90 : 0, 250u);
        }

        public bool IsIconDetailRotated
        {
            get => (bool)GetValue(IsIconDetailRotatedProperty);
            set => SetValue(IsIconDetailRotatedProperty, value);
        }

        #endregion

        #region WithArrow

        public static readonly BindableProperty WithArrowProperty =
            BindableProperty.Create(nameof(WithArrow), typeof(bool), typeof(IconTitleTextPanel), true,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).WithArrowPropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        private void WithArrowPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            control.IconDetail.IsVisible = newValue;
        }

        public bool WithArrow
        {
            get { return (bool)GetValue(WithArrowProperty); }
            set { SetValue(WithArrowProperty, value); }
        }

        #endregion

        #region IsLoading

        public static readonly BindableProperty IsLoadingProperty =
            BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(IconTitleTextPanel), false,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).IsLoadingPropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        private void IsLoadingPropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            // While loading, the arrow is hidden and the spinner runs in its place; when loading
            // ends the arrow reappears only if WithArrow is true, so a panel without an arrow
            // stays without one.
            control.IconDetail.IsVisible = !newValue && WithArrow;
            control.DetailLoader.IsRunning = newValue;
            control.DetailLoader.IsVisible = newValue;
        }

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        #endregion

        #region IsOpenedState

        public static readonly BindableProperty IsOpenedStateProperty =
            BindableProperty.Create(nameof(IsOpenedState), typeof(bool), typeof(IconTitleTextPanel), false,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).IsOpenedStatePropertyChanged(bindable, (bool)oldValue, (bool)newValue));

        private void IsOpenedStatePropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
        {
            if (!(bindable is IconTitleTextPanel control))
                return;

            // Uses the same IconDetail rotation as IsIconDetailRotated.
            control.IconDetail.RotateTo(newValue ? 90 : 0, 250);
        }

        public bool IsOpenedState
        {
            get { return (bool)GetValue(IsOpenedStateProperty); }
            set { SetValue(IsOpenedStateProperty, value); }
        }

        #endregion

        #region TappedCommand

        public static readonly BindableProperty TappedCommandProperty =
            BindableProperty.Create(nameof(TappedCommand), typeof(ICommand), typeof(IconTitleTextPanel), null,
                BindingMode.OneWay,
                propertyChanged: (bindable, oldValue, newValue) => ((IconTitleTextPanel)bindable).SetTapGesture());

        public ICommand TappedCommand
        {
            get { return (ICommand)GetValue(TappedCommandProperty); }
            set { SetValue(TappedCommandProperty, value); }
        }

        #endregion

        #endregion

        #region Events

        /// <summary>
        /// Raised on every tap after TappedCommand has run, with the same argument object.
        /// </summary>
        public event EventHandler<PanelTappedEventArgs> Tapped;

        #endregion

        #region Methods
        
        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e)
        {
            // A single args object carries the panel, the CommandParameter inherited from
            // BasePanel, and the current BindingContext. The command receives these args, not
            // CommandParameter alone.
            var args = new PanelTappedEventArgs(this, CommandParameter, BindingContext);

            TappedCommand?.Execute(args);
            Tapped?.Invoke(this, args);
        }

        private void SetTapGesture()
        {
            // Any recognizer already on the layout stops a second one from being added, so
            // repeated TappedCommand changes never produce double taps. Setting the command back
            // to null leaves the recognizer in place, and taps then only raise Tapped.
            if (IconTitleTextPanelLayout.GestureRecognizers.Count > 0)
                return;

            var tap = new TapGestureRecognizer();
            tap.Tapped += TapGestureRecognizer_OnTapped;
            IconTitleTextPanelLayout.GestureRecognizers.Add(tap);
        }

        protected override void SetAccessibilityText(BasePanel panel)
        {
            var builder = (IconTitleTextPanel)panel;

            // Removes the panel from the accessibility tree and exposes only its layout, so a
            // screen reader announces the whole panel as one element with the name built below.
            AutomationProperties.SetIsInAccessibleTree(builder, false);
            AutomationProperties.SetIsInAccessibleTree(IconTitleTextPanelLayout, true);

            // Lower-cased title and text are joined with a space and end in ". ". For example,
            // Title "Balance" and Text "42 USD" give "balance 42 usd. ". A null Title or Text
            // becomes empty in the concatenation, leaving the separating space in place.
            var label = builder.Title?.ToLower() + " " + builder.Text?.ToLower() + ". ";
            if (WithArrow)
                label += AppStrings.TapToSeeMore;
            AutomationProperties.SetName(IconTitleTextPanelLayout, label);
        }
        #endregion
    }
}
