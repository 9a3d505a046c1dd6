/*
 * Turns Android gesture callbacks into optional delegate calls that an owning renderer assigns:
 * touch start, taps, long presses and four-way swipes. A renderer feeds touch events to a
 * GestureDetector built on this listener, and the detector calls the overrides here. Each override
 * forwards to whichever delegate is set and skips it when it is null. Swipe direction is decided
 * in OnFling from the start and end points of the gesture.
 */
#nullable enable

using System;

using Android.Views;
using Xamarin.Forms;

namespace ZennoVex.Droid.CustomRenderers.Gestures
{
    public class GestureListener : GestureDetector.SimpleOnGestureListener
    {
        public Action<double, double>? OnTouchBegan;
        public Action? OnTouchEnded;

        public Action<double, double>? OnTap;
        public Action? OnLongTap;

        public Action? OnSwipeLeft;
        public Action? OnSwipeRight;
        public Action? OnSwipeUp;
        public Action? OnSwipeDown;
        public Action<double, double>? OnDrag;
        /// <summary>
        /// Reset to false at the start of each touch through TouchBegan.
        /// </summary>
        public bool IsSwallowDrag { get; set; }
        public bool IsSwallow { get; set; }
        public float Density { get; set; } = 1;
        /// <summary>
        /// Thresholds use the same units as MotionEvent coordinates and fling velocity. A fling
        /// counts as a swipe only if it travels more than 100 along its main axis at a speed above
        /// 100.
        /// </summary>
        static int SWIPE_THRESHOLD = 100;
        static int SWIPE_VELOCITY_THRESHOLD = 100;
        /// <summary>
        /// A fling that moves less than 30 on both axes is reported as a tap, not a swipe.
        /// </summary>
        static int TAP_THRESHOLD = 30;

        public void TouchBegan(double x, double y)
        {
            IsSwallowDrag = false;
            OnTouchBegan?.Invoke(x,y);
        }
        public void TouchEnded()
        {
            OnTouchEnded?.Invoke();
        }
        public override void OnShowPress(MotionEvent? e)
        {
            TouchBegan(e.GetX(), e.GetY());
        }

        public override void OnLongPress(MotionEvent? e)
        {
            OnLongTap?.Invoke();
        }

        /// <summary>
        /// Double taps are consumed without calling any delegate.
        /// </summary>
        public override bool OnDoubleTap(MotionEvent? e)
        {
            return true;
        }

        public override bool OnDoubleTapEvent(MotionEvent? e)
        {
            return true;
        }

        /// <summary>
        /// A single tap first reports a touch start and then a tap at the same point; returning
        /// true marks the event as consumed.
        /// </summary>
        public override bool OnSingleTapUp(MotionEvent? e)
        {
            TouchBegan(e.GetX(), e.GetY());
            OnTap?.Invoke(e.GetX(), e.GetY());
            return true;
        }

        public override bool OnSingleTapConfirmed(MotionEvent? e)
        {
            return true;
        }

        /// <summary>
        /// Example: a fling from (200,500) to (50,520) gives dx = -150 and dy = 20, so the
        /// horizontal branch runs. Since |dx| is 150 &gt; 100, OnSwipeLeft fires when |velocityX|
        /// is above 100. Returning false leaves the fling unconsumed by this listener.
        /// </summary>
        public override bool OnFling(MotionEvent? e1, MotionEvent? e2, float velocityX, float velocityY)
        {
            float distanceY = e2.GetY() - e1.GetY();
            float distanceX = e2.GetX() - e1.GetX();

            if (Math.Abs(distanceX) < TAP_THRESHOLD && Math.Abs(distanceY) < TAP_THRESHOLD)
            {
                TouchBegan(e2.GetX(), e2.GetY());
                OnTap?.Invoke(e2.GetX(), e2.GetY());
            }
            else if (Math.Abs(distanceX) > Math.Abs(distanceY))
            {
                if (Math.Abs(distanceX) > SWIPE_THRESHOLD && Math.Abs(velocityX) > SWIPE_VELOCITY_THRESHOLD)
                {
                    if (distanceX > 0)
                    {
                        OnSwipeRight?.Invoke();
                    }
                    else
                    {
                        OnSwipeLeft?.Invoke();
                    }
                }
            }
            else if (Math.Abs(distanceY) > SWIPE_THRESHOLD && Math.Abs(velocityY) > SWIPE_VELOCITY_THRESHOLD)
            {
                if (distanceY > 0)
                {
                    OnSwipeDown?.Invoke();
                }
                else
                {
                    OnSwipeUp?.Invoke();
                }
            }
            return false;
        }

        public override bool OnScroll(MotionEvent? e1, MotionEvent? e2, float distanceX, float distanceY)
        {
            return true;
        }
    }
}
