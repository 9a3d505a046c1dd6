/*
 * A WebView that exposes bindable state and events for an authentication page. AuthUrl is the only
 * property with a change handler. On iOS a non-empty new value becomes the Source, so setting it
 * starts navigation there. IsLoading and IsCookieHandled are two-way flags for bindings.
 * Completed, Failed and Loaded fire only through the public On* methods, so whichever code calls
 * those decides when each event is raised.
 */
using System;
using Xamarin.Forms;

namespace ZennoVex.Controls.WebViewAuth
{
    public class WebViewAuthView : WebView
    {
        #region Constans
        /// <summary>
        /// Public constants, so other code can refer to these exact key strings instead of
        /// repeating them.
        /// </summary>
        public const string API_TOKEN = "api_token";
        public const string API_REFRESH_TOKEN = "api_refresh_token";

        #endregion

        public WebViewAuthView() { }

        public static readonly BindableProperty AuthUrlProperty = BindableProperty.Create(nameof(AuthUrl), typeof(string), typeof(WebViewAuthView), null, BindingMode.TwoWay, propertyChanged: (bindable, oldValue, newValue) =>
                                                                                           {
                                                                                               (bindable as WebViewAuthView)?.AuthUrlPropertyChanged(bindable, (string)oldValue, (string)newValue);
                                                                                           });
        public string AuthUrl
        {
            get => (string)GetValue(AuthUrlProperty);
            set => SetValue(AuthUrlProperty, value);
        }
        /// <summary>
        /// A null or empty URL is ignored and the current Source stays in place. On any platform
        /// other than iOS this handler does nothing.
        /// </summary>
        private void AuthUrlPropertyChanged(BindableObject bindable, string oldValue, string newValue)
        {
            if (Device.RuntimePlatform == Device.iOS)
            {
                if (string.IsNullOrEmpty(newValue)) return;
                var url = newValue;
                Source = url;
            }
        }


        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(WebViewAuthView), default(bool), BindingMode.TwoWay);
        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        /// <summary>
        /// Defaults to true, unlike IsLoading. It is two-way, so a value changed on the view side
        /// flows back to the bound source.
        /// </summary>
        public static readonly BindableProperty IsCookieHandledProperty = BindableProperty.Create(nameof(IsCookieHandled), typeof(bool), typeof(WebViewAuthView), true, BindingMode.TwoWay);
        public bool IsCookieHandled
        {
            get => (bool)GetValue(IsCookieHandledProperty);
            set => SetValue(IsCookieHandledProperty, value);
        }

        public event EventHandler<CompleteEventArgs> Completed;
        public void OnCompleted(CompleteEventArgs e)
        {
            Completed?.Invoke(this, e);
        }

        public event EventHandler<EventArgs> Failed;
        public void OnFailed(EventArgs e)
        {
            Failed?.Invoke(this, e);
        }

        public event EventHandler<LoadEventArgs> Loaded;
        public void OnLoaded(LoadEventArgs e)
        {
            Loaded?.Invoke(this, e);
        }
    }
}
