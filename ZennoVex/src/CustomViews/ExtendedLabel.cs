/*
 * Bindable settings for a label's font name, decorations, shadow and placeholder; the class holds
 * values only, with no logic of its own, and every property binds one-way by default since no mode
 * is given.
 */
using Xamarin.Forms;

namespace ZennoVex.CustomViews
{
    /// <summary>
    /// A Label with a named font, underline, strike-through, drop shadow and placeholder text,
    /// which the platform renderer applies.
    /// </summary>
    public class ExtendedLabel : Label
    {
        /// <summary>
        /// Font names start as empty text rather than null, though a binding can still set null.
        /// </summary>
        public static readonly BindableProperty FontNameProperty =
            BindableProperty.Create(nameof(FontName), typeof(string), typeof(ExtendedLabel), string.Empty);

        public static readonly BindableProperty FontNameAndroidProperty =
            BindableProperty.Create(nameof(FontNameAndroid), typeof(string), typeof(ExtendedLabel), string.Empty);

        /// <summary>
        /// Underline, strike-through and drop shadow start off and are independent flags; nothing
        /// here stops two being on together.
        /// </summary>
        public static readonly BindableProperty IsUnderlineProperty =
            BindableProperty.Create(nameof(IsUnderline), typeof(bool), typeof(ExtendedLabel), false);

        public static readonly BindableProperty IsStrikeThroughProperty =
            BindableProperty.Create(nameof(IsStrikeThrough), typeof(bool), typeof(ExtendedLabel), false);

        public static readonly BindableProperty IsDropShadowProperty =
            BindableProperty.Create(nameof(IsDropShadow), typeof(bool), typeof(ExtendedLabel), false);

        /// <summary>
        /// Placeholder starts empty and FormattedPlaceholder null; nothing in this class picks
        /// between them or ties them to Text.
        /// </summary>
        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(ExtendedLabel), string.Empty);

        public static readonly BindableProperty FormattedPlaceholderProperty =
            BindableProperty.Create(nameof(FormattedPlaceholder), typeof(FormattedString), typeof(ExtendedLabel), null);

        /// <summary>
        /// The CLR wrappers only forward to GetValue and SetValue; XAML and bindings set the
        /// BindableProperty directly, so logic added in a setter would not run for them.
        /// </summary>
        public string FontName
        {
            get => (string)GetValue(FontNameProperty);
            set => SetValue(FontNameProperty, value);
        }

        public string FontNameAndroid
        {
            get => (string)GetValue(FontNameAndroidProperty);
            set => SetValue(FontNameAndroidProperty, value);
        }

        public bool IsUnderline
        {
            get => (bool)GetValue(IsUnderlineProperty);
            set => SetValue(IsUnderlineProperty, value);
        }

        public bool IsStrikeThrough
        {
            get => (bool)GetValue(IsStrikeThroughProperty);
            set => SetValue(IsStrikeThroughProperty, value);
        }

        public bool IsDropShadow
        {
            get => (bool)GetValue(IsDropShadowProperty);
            set => SetValue(IsDropShadowProperty, value);
        }

        public string Placeholder
        {
            get => (string)GetValue(PlaceholderProperty);
            set => SetValue(PlaceholderProperty, value);
        }

        /// <summary>
        /// Null by default, unlike the string properties.
        /// </summary>
        public FormattedString FormattedPlaceholder
        {
            get => (FormattedString)GetValue(FormattedPlaceholderProperty);
            set => SetValue(FormattedPlaceholderProperty, value);
        }
    }
}
