/*
 * Shows HTML text in a web view inside DescriptionLayout, which can collapse to a fixed minimum
 * height with a gradient over the cut-off part, or expand to the web view's full height. Changes
 * to the content and to the web view's height both go through UpdateDescription, which picks the
 * collapsed or full layout from the content height, the device idiom and IsAlwaysExpanded. Tapping
 * the more button flips IsMoreDescriptionExpanded and animates the layout height and the gradient
 * opacity. Links loaded in the web view are passed to UrlHelper.OpenUrl.
 */
using System;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.Utilities.Device;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Controls.ExpandableWebView
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class ExpandableWebView : ContentView, IHaveStyle
	{
		#region define property

		/// <summary>
		/// The changed callback writes the line-break-converted text back into this property, so it
		/// runs again whenever the converted text differs from the text it received.
		/// </summary>
		public static readonly BindableProperty WebViewContentProperty = BindableProperty.Create($"{nameof(WebViewContent)}", typeof(string), typeof(ExpandableWebView), string.Empty, propertyChanged: (bindable, oldValue, newValue) => { ((ExpandableWebView)bindable).WebViewContentPropertyChanged(bindable, (string)oldValue, (string)newValue); });
		/// <summary>
		/// Changing CustomStyle does no work in this class.
		/// </summary>
		public static readonly BindableProperty CustomStyleProperty = BindableProperty.Create($"{nameof(CustomStyle)}", typeof(Style), typeof(ExpandableWebView), propertyChanged: (bindable, oldValue, newValue) => { });
		public static readonly BindableProperty IsBorderVisibleProperty = BindableProperty.Create($"{nameof(IsBorderVisible)}", typeof(bool), typeof(ExpandableWebView), true, propertyChanged: (bindable, oldValue, newValue) => { ((ExpandableWebView)bindable).IsBorderVisiblePropertyChanged(bindable, (bool)oldValue, (bool)newValue); });
		/// <summary>
		/// There is no change callback, so a new value only takes effect on the next
		/// UpdateDescription call.
		/// </summary>
		public static readonly BindableProperty IsAlwaysExpandedProperty = BindableProperty.Create($"{nameof(IsAlwaysExpanded)}", typeof(bool), typeof(ExpandableWebView), false);
		public static readonly BindableProperty BackButtonTitleProperty = BindableProperty.Create($"{nameof(BackButtonTitle)}", typeof(string), typeof(ExpandableWebView), string.Empty);

		#endregion

		#region field

		private bool _isMoreDescriptionExpanded;
		private bool _isMoreDescriptionEnabled;
		/// <summary>
		/// Collapsed height, and also the fallback height when the full height is unknown (0).
		/// </summary>
		private double _descriptionMinHeight = 70d;

		#endregion

		#region constructor

		public ExpandableWebView()
		{
			this.InitializeComponent();
			// The control starts collapsed. WebView.HeightRequest still has the Forms default of
			// -1, so the full height is 0 and the first animation runs from 0 to 70.
			IsMoreDescriptionExpanded = false;
			this.InvalidateMoreBtnState();
			// Calls UpdateDescription again whenever the web view's HeightRequest or its
			// WebViewContent-named property changes.
			this.WebView.PropertyChanged += WebView_OnPropertyChanged;
		}

		#endregion

		#region properties

		public bool IsMoreDescriptionExpanded
		{
			get { return _isMoreDescriptionExpanded; }
			set
			{
				_isMoreDescriptionExpanded = value;
				OnPropertyChanged($"{nameof(IsMoreDescriptionExpanded)}");
			}
		}

		public bool IsMoreDescriptionEnabled
		{
			get { return _isMoreDescriptionEnabled; }
			set
			{
				_isMoreDescriptionEnabled = value;
				OnPropertyChanged($"{nameof(IsMoreDescriptionEnabled)}");
			}
		}

		private void WebViewContentPropertyChanged(BindableObject bindable, string oldValue, string newValue)
		{
			var expandableWebView = bindable as ExpandableWebView;
			if (expandableWebView == null)
			{
				return;
			}

			if (!string.IsNullOrWhiteSpace(newValue))
				expandableWebView.WebViewContent = StringHelper.ConvertLineBreakToHtml(newValue);

			// Blank content resets the web view height to -1. The full height then reads as 0, and
			// UpdateDescription falls back to the minimum height.
			if (string.IsNullOrWhiteSpace(newValue))
				WebView.HeightRequest = -1;

			UpdateDescription();
		}

		public string WebViewContent
		{
			get { return (string)GetValue(WebViewContentProperty); }
			set
			{
				SetValue(WebViewContentProperty, value);
				OnPropertyChanged($"{nameof(WebViewContent)}");
			}
		}

		private void IsBorderVisiblePropertyChanged(BindableObject bindable, bool oldValue, bool newValue)
		{
			var expandableWebView = bindable as ExpandableWebView;
			if (expandableWebView == null)
			{
				return;
			}
			expandableWebView.TopBorderLine.IsVisible = newValue;
			expandableWebView.DescriptionGradient.IsVisible = newValue;
		}

		public bool IsBorderVisible
		{
			get { return (bool)GetValue(IsBorderVisibleProperty); }
			set { SetValue(IsBorderVisibleProperty, value); }
		}

		public bool IsAlwaysExpanded
		{
			get { return (bool)GetValue(IsAlwaysExpandedProperty); }
			set { SetValue(IsAlwaysExpandedProperty, value); }
		}

		public Style CustomStyle
		{
			get { return (Style)GetValue(CustomStyleProperty); }
			set { SetValue(CustomStyleProperty, value); }
		}

		public string BackButtonTitle
		{
			get { return (string)GetValue(BackButtonTitleProperty); }
			set { SetValue(BackButtonTitleProperty, value); }
		}

		private async void WebView_OnLoaded(object sender, Controls.WebViewAuth.LoadEventArgs e)
		{
			await UrlHelper.OpenUrl(e.UrlRequest, false, BackButtonTitle);
		}

		private void WebView_OnPropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
		{
			// HeightRequestProperty is the inherited VisualElement property, so this matches the
			// web view's "HeightRequest" name.
			if (e.PropertyName == HeightRequestProperty.PropertyName
			|| e.PropertyName == WebViewContentProperty.PropertyName)
			{
				UpdateDescription();
			}
		}

		private void InvalidateMoreBtnState()
		{
			Animation animation = new Animation();

			// Collapsing: the height shrinks from full to minimum while the gradient fades in.
			if (!IsMoreDescriptionExpanded)
			{
				var roundedAnimation = new Animation(x => DescriptionLayout.HeightRequest = x, this.GetDescriptionFullHeight(), this._descriptionMinHeight, Easing.CubicOut);
				animation.Add(0, 1, roundedAnimation);

				DescriptionGradient.IsVisible = true;

				var gradientOpacityAnimation = new Animation(x => DescriptionGradient.Opacity = x, 0, 1, Easing.Linear);
				animation.Add(0, 1, gradientOpacityAnimation);
			}
			else
			{
				// Expanding: the height grows from minimum to full, and the gradient fades out and
				// is hidden when its animation finishes.
				var roundedAnimation = new Animation(x => DescriptionLayout.HeightRequest = x, this._descriptionMinHeight, this.GetDescriptionFullHeight(), Easing.CubicIn);
				animation.Add(0, 1, roundedAnimation);

				var gradientOpacityAnimation = new Animation(x => DescriptionGradient.Opacity = x, 1, 0, Easing.Linear, () => DescriptionGradient.IsVisible = false);
				animation.Add(0, 1, gradientOpacityAnimation);
			}

			// Frames run every 16 ms over 250 ms in total.
			animation.Commit(this, "ExpandingDescriptionAnimation", rate: 16, length: 250, easing: null, finished: (d, b) =>
			{
			}, repeat: null);
		}

		/// <summary>
		/// The height is the web view height plus the vertical padding, for example 200 + 10 + 10 =
		/// 220. An unset (negative) height gives 0.
		/// </summary>
		private double GetDescriptionFullHeight()
		{
			if (WebView.HeightRequest < 0)
				return 0;

			return WebView.HeightRequest + DescriptionLayout.Padding.Top + DescriptionLayout.Padding.Bottom;
		}

		private void UpdateDescription()
		{
			var fullContentHeight = GetDescriptionFullHeight();

			if (fullContentHeight == 0)
				fullContentHeight = _descriptionMinHeight;

			WebView.ScrollEnabled = false;

			// The layout collapses only when the content is taller than the minimum, the device is
			// a phone or small tablet, and IsAlwaysExpanded is false. For example, 220 on a phone
			// gives height 70, a visible gradient and an enabled more button.
			if (fullContentHeight > _descriptionMinHeight)
			{
				if (Device.Idiom != TargetIdiom.Tablet || DeviceService.IsSmallTablet)
				{
					if (!IsAlwaysExpanded)
					{
						IsMoreDescriptionEnabled = true;
						DescriptionLayout.HeightRequest = _descriptionMinHeight;
						DescriptionGradient.IsVisible = fullContentHeight > _descriptionMinHeight;
						return;
					}
				}
			}

			// All other cases, such as a large tablet or content of 70 or less, show the full
			// height with no gradient.
			IsMoreDescriptionEnabled = false;
			DescriptionLayout.HeightRequest = fullContentHeight;
			DescriptionGradient.IsVisible = false;
		}

		private void MoreDescription_OnClicked(object sender, EventArgs e)
		{
			// After the first tap, height or content changes no longer call UpdateDescription, so
			// the animated height stays. Removing the handler again on later taps does nothing.
			WebView.PropertyChanged -= WebView_OnPropertyChanged;
			this.IsMoreDescriptionExpanded = !IsMoreDescriptionExpanded;
			this.InvalidateMoreBtnState();
		}
		#endregion
	}
}
