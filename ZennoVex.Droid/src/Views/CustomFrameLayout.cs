/*
 * A FrameLayout that turns the bottom system window inset into bottom padding, so its content
 * stays above whatever covers the bottom edge. For example, an inset of 120 px gives 120 px of
 * padding.
 */
using System;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Widget;
using Android.Runtime;

namespace ZennoVex.Droid.Views
{
    public class CustomFrameLayout : FrameLayout
    {
        protected CustomFrameLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public CustomFrameLayout(Context context)
            : base(context)
        {
        }

        public CustomFrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public CustomFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public CustomFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        public override WindowInsets OnApplyWindowInsets(WindowInsets insets)
        {
            // Left, top and right padding are reset to 0 here. Consuming the insets keeps them
            // from also being applied to child views.
            this.SetPadding(0, 0, 0, insets.SystemWindowInsetBottom);

            return insets.ConsumeSystemWindowInsets();
        }
    }
}
