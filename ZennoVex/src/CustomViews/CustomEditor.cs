/*
 * An Editor that can grow with its text: when IsAutoResize is on, every text change invalidates
 * the measure, and OnMeasure then keeps the measured height at least MinimumHeightRequest.
 * Focusing the editor rewrites its text to the same value, which fires TextChanged twice and so
 * also triggers a remeasure.
 */
using System;

using Xamarin.Forms;

namespace ZennoVex.CustomViews
{
    public class CustomEditor : Editor
    {
        public static readonly BindableProperty IsAutoResizeProperty =
            BindableProperty.Create(nameof(IsAutoResize), typeof(bool), typeof(CustomEditor), false);

        public static readonly BindableProperty IsScrollEnabledProperty =
            BindableProperty.Create(nameof(IsScrollEnabled), typeof(bool), typeof(CustomEditor), true);

        public static readonly BindableProperty NoInnerPaddingProperty =
            BindableProperty.Create(nameof(NoInnerPadding), typeof(bool), typeof(CustomEditor), false);

        public bool NoInnerPadding
        {
            get => (bool) GetValue(NoInnerPaddingProperty);
            set => SetValue(NoInnerPaddingProperty, value);
        }

        public string EditorColor { get; set; }

        public CustomEditor()
        {
            Keyboard = Keyboard.Default;

            TextChanged += OnTextChanged;
            Focused += OnFocused;
        }

        private void OnFocused(object sender, FocusEventArgs e)
        {
            // Appending and then removing one character leaves the text as it was ("abc" becomes
            // "abc " then "abc") but raises TextChanged twice; a null Text comes out as an empty
            // string.
            Text += " ";
            Text = Text.Remove(Text.Length - 1, 1);
        }

        private void OnTextChanged(object sender, TextChangedEventArgs textChangedEventArgs)
        {
            if (IsAutoResize)
            {
                InvalidateMeasure();
            }
        }

        ~CustomEditor()
        {
            TextChanged -= OnTextChanged;
            Focused -= OnFocused;
        }

        public void Invalidate()
        {
            InvalidateMeasure();
        }

        public string EditorText
        {
            get => Text;
        }

        public bool IsAutoResize
        {
            get => (bool) GetValue(IsAutoResizeProperty);
            set => SetValue(IsAutoResizeProperty, value);
        }

        public bool IsScrollEnabled
        {
            get => (bool) GetValue(IsScrollEnabledProperty);
            set => SetValue(IsScrollEnabledProperty, value);
        }

        protected override SizeRequest OnMeasure(double widthConstraint, double heightConstraint)
        {
            if (!IsAutoResize)
            {
                return base.OnMeasure(widthConstraint, heightConstraint);
            }

            var sizeRequest = base.OnMeasure(widthConstraint, heightConstraint);
            // Only the height is floored, and the width stays as the base measured it.
            // MinimumHeightRequest defaults to -1, so without it the base height stands; with a
            // base height of 30 and a MinimumHeightRequest of 44, both sizes become 44.
            sizeRequest.Minimum = new Size(sizeRequest.Minimum.Width, Math.Max(sizeRequest.Minimum.Height, MinimumHeightRequest));
            sizeRequest.Request = new Size(sizeRequest.Request.Width, Math.Max(sizeRequest.Request.Height, MinimumHeightRequest));
                
            return sizeRequest;
        }
    }

}
