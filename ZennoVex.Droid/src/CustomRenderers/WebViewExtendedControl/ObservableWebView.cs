/*
 * Native WebView that reports changes in its content height through the OnHeightChanged callback.
 * Each Invalidate compares ContentHeight with the last seen value and, on a change, restarts a 200
 * ms timer. Only a timer that runs to completion posts the callback to the main thread. A burst of
 * height changes therefore produces one callback, carrying the height at the moment it fires.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Android.Content;
using Android.Runtime;
using Android.Util;
using Android.Webkit;
using Xamarin.Forms;

namespace ZennoVex.Droid.CustomRenderers.WebViewExtendedControl
{
    public class ObservableWebView : global::Android.Webkit.WebView
    {
        /// <summary>
        /// Last non-zero content height seen; compared on each Invalidate to detect a change.
        /// </summary>
        private int _previousHeight;
        public Action<int> OnHeightChanged { get; set; }

        /// <summary>
        /// Replaced on every height change; cancelling the old source stops the timer that was
        /// started with its token.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        protected ObservableWebView(IntPtr javaReference, JniHandleOwnership transfer)
            : base(javaReference, transfer) { }

        public ObservableWebView(Context context)
            : base(context) { }

        public ObservableWebView(Context context, IAttributeSet attrs)
            : base(context, attrs) { }

        public ObservableWebView(Context context, IAttributeSet attrs, int defStyleAttr)
            : base(context, attrs, defStyleAttr) { }

        public ObservableWebView(Context context, IAttributeSet attrs, int defStyleAttr, int defStyleRes)
            : base(context, attrs, defStyleAttr, defStyleRes) { }

        public override void Invalidate()
        {
            base.Invalidate();
            try
            {
                // A zero height never triggers a callback. Example: heights 300 at 0 ms and 480 at
                // 50 ms cancel the first timer and fire once, at about 250 ms, with 480.
                if (ContentHeight > 0 && ContentHeight != _previousHeight)
                {
                    _previousHeight = ContentHeight;

                    // Cancel previous scheduled size update
                    // And provide a new CancellationTokenSource
                    Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource()).Cancel();

                    // Delay the size update
                    Task.Delay(TimeSpan.FromMilliseconds(200), _throttleCts.Token).ContinueWith(
                        x => Device.BeginInvokeOnMainThread(() =>
                        {
                            // Exceptions from the callback are swallowed so they do not escape the
                            // posted action.
                            try
                            {
                                // ContentHeight is read again when the callback runs, not captured
                                // when the timer started.
                                OnHeightChanged?.Invoke(ContentHeight);
                            }
                            catch (Exception) { }
                        }),
                        CancellationToken.None,
                        TaskContinuationOptions.OnlyOnRanToCompletion,
                        TaskScheduler.FromCurrentSynchronizationContext());
                }
            }
            catch (Exception) { }
        }
    }
}
