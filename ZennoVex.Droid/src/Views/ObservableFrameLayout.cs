/*
 * A FrameLayout that reports two kinds of change to outside code. Size changes go to any number of
 * registered IOnSizeChangedListener instances. Adding or removing a direct child goes to the
 * single OnChildrenChangedListener. Both run after the base FrameLayout handling, so listeners see
 * the updated size and child list.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Views;
using Android.Util;
using Android.Widget;
using Android.Runtime;

namespace ZennoVex.Droid.Views
{
    /// <summary>
    /// Register fixes the Java class name, so layout XML can refer to this view as
    /// zennovex.droid.views.ObservableFrameLayout.
    /// </summary>
    [Register("zennovex.droid.views.ObservableFrameLayout")]
    public class ObservableFrameLayout : FrameLayout
    {
        public IOnChildrenChangedListener OnChildrenChangedListener { get; set; }
        /// <summary>
        /// A plain list, so adding a listener twice makes it fire twice, and each Remove drops only
        /// one occurrence.
        /// </summary>
        private readonly IList<IOnSizeChangedListener> _onSizeChangedListener = new List<IOnSizeChangedListener>();

        protected ObservableFrameLayout(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer)
        {
        }

        public ObservableFrameLayout(Context context)
            : base(context)
        {
        }

        public ObservableFrameLayout(Context context, IAttributeSet attrs)
            : base(context, attrs)
        {
        }

        public ObservableFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr)
        {
        }

        public ObservableFrameLayout(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes)
        {
        }

        protected override void OnSizeChanged(int w, int h, int oldw, int oldh)
        {
            base.OnSizeChanged(w, h, oldw, oldh);

            // Listeners are called in the order they were registered. A listener that adds or
            // removes listeners during this loop makes the List enumerator throw.
            foreach (var listener in _onSizeChangedListener)
            {
                listener.OnSizeChanged(w, h, oldw, oldh);
            }
        }

        public void AddOnSizeChangedListener(IOnSizeChangedListener onSizeChangedListener)
        {
            _onSizeChangedListener.Add(onSizeChangedListener);
        }

        public void RemoveOnSizeChangedListener(IOnSizeChangedListener onSizeChangedListener)
        {
            _onSizeChangedListener.Remove(onSizeChangedListener);
        }

        public override void OnViewAdded(View child)
        {
            base.OnViewAdded(child);

            // The layout passes itself rather than the child, so the listener has to inspect the
            // current children.
            OnChildrenChangedListener?.OnChildrenChanged(this);
        }

        public override void OnViewRemoved(View child)
        {
            base.OnViewRemoved(child);

            OnChildrenChangedListener?.OnChildrenChanged(this);
        }
    }
}
