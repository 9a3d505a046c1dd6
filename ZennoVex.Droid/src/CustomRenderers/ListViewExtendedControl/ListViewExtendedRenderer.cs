/*
 * Adds left and right swipe detection to a ListViewExtended. Each renderer owns a GestureListener
 * and a GestureDetector. OnInterceptTouchEvent passes every touch event to the detector before the
 * list handles it, and the listener's swipe delegates raise the element's OnLeftSwipe or
 * OnRightSwipe.
 */
#nullable enable

using System;
using Android.Content;
using Android.Views;
using ZennoVex.Controls.ListViewExtendedControl;
using ZennoVex.Droid.CustomRenderers.Gestures;
using Xamarin.Forms.Platform.Android;
using AView = Android.Views.View;

[assembly: Xamarin.Forms.ExportRenderer(typeof(ZennoVex.Controls.ListViewExtendedControl.ListViewExtended), typeof(ZennoVex.Droid.CustomRenderers.ListViewExtendedControl.ListViewExtendedRenderer))]
namespace ZennoVex.Droid.CustomRenderers.ListViewExtendedControl
{
    public class ListViewExtendedRenderer : ListViewRenderer
    {
        readonly GestureListener _listener;
        readonly GestureDetector _detector;

        public ListViewExtendedRenderer(Context context) : base(context)
        {
            _listener = new GestureListener();
            _detector = new GestureDetector(context, _listener);
        }

        protected override void OnElementChanged(ElementChangedEventArgs<Xamarin.Forms.ListView> e)
        {
            base.OnElementChanged(e);

            var element = Element;

            if (element is not ListViewExtended listViewExtended)
            {
                return;
            }

            if (e.NewElement == null)
            {
                _listener.OnSwipeLeft = null;
                _listener.OnSwipeRight = null;
            }

            // Swipe delegates are wired only when there was no previous element, and they capture
            // the element attached at that point.
            if (e.OldElement == null)
            {
                _listener.OnSwipeLeft = () =>
                {
                    listViewExtended.OnLeftSwipe(listViewExtended, EventArgs.Empty);
                };

                _listener.OnSwipeRight = () =>
                {
                    listViewExtended.OnRightSwipe(listViewExtended, EventArgs.Empty);
                };
            }

            // IsNested is applied on every element change for which the native control exists.
            if (Control != null)
            {
                Control.NestedScrollingEnabled = listViewExtended.IsNested;
            }
        }

        public override bool OnInterceptTouchEvent(MotionEvent? ev)
        {
            // The detector only observes the event. The return value comes from the base, so
            // scrolling and item touches keep working while swipes are detected.
            _detector.OnTouchEvent(ev);
            return base.OnInterceptTouchEvent(ev);
        }
    }
}
