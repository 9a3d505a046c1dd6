/*
 * Hosts a selector popup whose list cells default to a template selector and, on Android, keeps
 * its main layout clear of the on-screen keyboard. Initialize subscribes to the keyboard
 * provider's show and hide events and starts listening, while Dispose stops listening and
 * unsubscribes, so the two calls belong together. The keyboard's height becomes bottom padding,
 * which is removed shortly after the keyboard hides.
 */
using System.ComponentModel;
using System.Threading.Tasks;
using ZennoVex.Providers.Keyboard;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.Views.BaseViews;
using Splat;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Views.Popups.Selectors.ListItemTemplate;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Popups.Selectors
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CommonItemSelectorPage : BasePage
	{
		/// <summary>
		/// Looked up through the Splat locator on each access rather than stored, so Initialize and
		/// Dispose each resolve it separately.
		/// </summary>
		private IKeyboardProvider _keyboardProvider => Locator.Current.GetService<IKeyboardProvider>();
		
		/// <summary>
		/// The default selector object is created once and shared by every page that sets no
		/// template of its own.
		/// </summary>
		public static readonly BindableProperty ItemTemplateProperty =
			BindableProperty.Create("ItemTemplate", typeof(DataTemplate), typeof(CommonItemSelectorPage), new PopupCellTemplateSelector(), BindingMode.OneWay);

		public CommonItemSelectorViewModel ViewModel => BindingContext as CommonItemSelectorViewModel;

		public DataTemplate ItemTemplate
		{
			get => (DataTemplate) GetValue(ItemTemplateProperty);
			set => SetValue(ItemTemplateProperty, value);
		}
		
		public CommonItemSelectorPage ()
		{
			InitializeComponent ();
		}
		
		private void BindableObject_OnPropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// A change of IsVisible to either true or false makes the sender the header view.
			if (e.PropertyName == "IsVisible")
			{
				this.HeaderView = (View) sender;
			}
		}
		
		public override void Initialize()
		{
			base.Initialize();
			
			if (Device.RuntimePlatform == "Android")
			{
				_keyboardProvider.KeyboardShowing += KeyboardProviderOnKeyboardShowing;
				_keyboardProvider.KeyboardHiding += KeyboardProviderOnKeyboardHiding;
				_keyboardProvider.StartListening();
			}
		}

		public override void Dispose()
		{
			if (Device.RuntimePlatform == "Android")
			{
				_keyboardProvider.StopListening();
				_keyboardProvider.KeyboardShowing -= KeyboardProviderOnKeyboardShowing;
				_keyboardProvider.KeyboardHiding -= KeyboardProviderOnKeyboardHiding;
			}
			base.Dispose();
		}

		private void KeyboardProviderOnKeyboardShowing(object sender, KeyboardHeightEventArgs e)
		{
			SelectorMainLayout.Padding = new Thickness(0,0,0,e.Height);
		}

		private async void KeyboardProviderOnKeyboardHiding(object sender, System.EventArgs e)
		{
			// The padding is cleared only after a 300 ms pause, not at the moment the hide event
			// arrives.
			await Task.Delay(300);
			
			SelectorMainLayout.Padding = new Thickness(0,0,0,0);
		}
	}
}
