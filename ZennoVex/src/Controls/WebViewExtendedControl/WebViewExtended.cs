/*
 * A WebView with extra bindable state: ScrollEnabled, a two-way IsLoading flag, and CustomStyle.
 * CustomStyle holds a Style, the same type WebViewExtendedUtil.AddStyle reads font size and color
 * from. Loaded fires only when a caller invokes the public OnLoaded. Nothing in this class reads
 * these properties itself.
 */
using System;
using ZennoVex.Controls.WebViewAuth;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers.File;
using Xamarin.Forms;

namespace ZennoVex.Controls.WebViewExtendedControl
{
    public class WebViewExtended : WebView, IHaveStyle
    {
        /// <summary>
        /// Defaults to true, so scrolling stays on unless a binding or setter turns it off.
        /// </summary>
        public static readonly BindableProperty ScrollEnabledProperty = BindableProperty.Create(nameof(ScrollEnabled), typeof(bool), typeof(WebViewExtended), true, BindingMode.TwoWay);

        public bool ScrollEnabled
        {
            get => (bool)GetValue(ScrollEnabledProperty);
            set => SetValue(ScrollEnabledProperty, value);
        }

        public static readonly BindableProperty IsLoadingProperty = BindableProperty.Create(nameof(IsLoading), typeof(bool), typeof(WebViewExtended), default(bool), BindingMode.TwoWay);

        public bool IsLoading
        {
            get => (bool)GetValue(IsLoadingProperty);
            set => SetValue(IsLoadingProperty, value);
        }

        public event EventHandler<LoadEventArgs> Loaded;
        public void OnLoaded(LoadEventArgs e)
        {
            Loaded?.Invoke(this, e);
        }

        public static readonly BindableProperty CustomStyleProperty = BindableProperty.Create(nameof(CustomStyle), typeof(Style), typeof(WebViewExtended), null, BindingMode.OneWay, propertyChanged: (bindable, oldValue, newValue) =>
        {

        });
        public Style CustomStyle
        {
            get => (Style)GetValue(CustomStyleProperty);
            set => SetValue(CustomStyleProperty, value);
        }
    }
}
