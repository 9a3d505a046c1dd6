/*
 * Extends Button with bindable settings that this class only stores and never reads itself: corner
 * rounding for each side, a width cap, a string tag, an untyped source object, a long-press
 * command and an image-padding switch. Each one is a BindableProperty with a CLR wrapper, so it
 * can be set from XAML or bound to a view model, and the platform renderer is what turns the
 * values into drawing and touch behaviour.
 */
using System;
using System.Windows.Input;
using Xamarin.Forms;

namespace ZennoVex.Controls.ButtonRoundControl
{
    /// <summary>
    /// A Button that the platform renderer draws with rounded left and/or right corners, a one-line
    /// label capped at MaxWidth, and a long-press command.
    /// </summary>
    public class ButtonRound : Button
    {
        /// <summary>
        /// Both corner flags default to true, so a button with neither set is rounded on both
        /// sides.
        /// </summary>
        public static readonly BindableProperty IsRoundedLeftCornersProperty =
            BindableProperty.Create(nameof(IsRoundedLeftCorners), typeof(bool), typeof(ButtonRound), true);

        public static readonly BindableProperty IsRoundedRightCornersProperty =
            BindableProperty.Create(nameof(IsRoundedRightCorners), typeof(bool), typeof(ButtonRound), true);

        /// <summary>
        /// Defaults to 0; only stored here for the renderer.
        /// </summary>
        public static readonly BindableProperty MaxWidthProperty =
            BindableProperty.Create(nameof(MaxWidth), typeof(double), typeof(ButtonRound), 0d);

        public static readonly BindableProperty TagProperty =
            BindableProperty.Create(nameof(Tag), typeof(string), typeof(ButtonRound), null);

        /// <summary>
        /// Typed object, so any value can be bound without conversion; this class does nothing with
        /// it.
        /// </summary>
        public static readonly BindableProperty SourceProperty =
            BindableProperty.Create(nameof(Source), typeof(object), typeof(ButtonRound), null);

        /// <summary>
        /// Stored only; nothing in this class runs the command, and its parameter is left to
        /// whatever invokes it.
        /// </summary>
        public static readonly BindableProperty LongpressCommandProperty =
            BindableProperty.Create(nameof(LongpressCommand), typeof(ICommand), typeof(ButtonRound), null);

        /// <summary>
        /// Defaults to false; like the other settings it is only carried to the renderer.
        /// </summary>
        public static readonly BindableProperty NoImagePaddingProperty =
            BindableProperty.Create(nameof(NoImagePadding), typeof(bool), typeof(ButtonRound), false);

        /// <summary>
        /// Raised by the platform when the button is hit.
        /// </summary>
        public event EventHandler HitEvent;

        public bool IsRoundedLeftCorners
        {
            get => (bool)GetValue(IsRoundedLeftCornersProperty);
            set => SetValue(IsRoundedLeftCornersProperty, value);
        }

        public bool IsRoundedRightCorners
        {
            get => (bool)GetValue(IsRoundedRightCornersProperty);
            set => SetValue(IsRoundedRightCornersProperty, value);
        }

        public double MaxWidth
        {
            get => (double)GetValue(MaxWidthProperty);
            set => SetValue(MaxWidthProperty, value);
        }

        public string Tag
        {
            get => (string)GetValue(TagProperty);
            set => SetValue(TagProperty, value);
        }

        public object Source
        {
            get => GetValue(SourceProperty);
            set => SetValue(SourceProperty, value);
        }

        public ICommand LongpressCommand
        {
            get => (ICommand)GetValue(LongpressCommandProperty);
            set => SetValue(LongpressCommandProperty, value);
        }

        public bool NoImagePadding
        {
            get => (bool)GetValue(NoImagePaddingProperty);
            set => SetValue(NoImagePaddingProperty, value);
        }
    }
}
