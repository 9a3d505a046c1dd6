/*
 * Code-behind for the description-editing page, which exposes its binding context as a typed view
 * model.
 */
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using ZennoVex.Views.BaseViews;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.CreateEdit
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class EditDescriptionPage : BasePage
	{
		/// <summary>
		/// Yields null when BindingContext is unset or is another type.
		/// </summary>
		public EditDescriptionViewModel ViewModel => BindingContext as EditDescriptionViewModel;

		public EditDescriptionPage()
		{
			InitializeComponent();
		}
	}
}
