/*
 * Preview page that sets a new PreviewViewModel as its binding context only when none is bound,
 * then runs the base initialization.
 */
using ZennoVex.ViewModels.Preview;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Preview
{
	using ViewModels.Preview;

	public partial class PreviewPage
	{
		public PreviewViewModel ViewModel => BindingContext as PreviewViewModel;

		public PreviewPage() => InitializeComponent();

		public override void Initialize()
		{
			if (this.ViewModel == null)
			{
				this.BindingContext = new PreviewViewModel();
			}							

			base.Initialize();
		}
	}
}
