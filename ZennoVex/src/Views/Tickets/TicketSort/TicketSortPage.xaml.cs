using ZennoVex.ViewModels.Tickets.TicketSort;

using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tickets.TicketSort
{
	/// <inheritdoc />
	/// <summary>
	/// Page for sorting tickets
	/// </summary>
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class TicketSortPage : Views.BaseViews.BasePage
	{
		/// <summary>
		///     Gets view model this page
		/// </summary>
		public TicketSortViewModel ViewModel => BindingContext as TicketSortViewModel;

		/// <inheritdoc />
		public TicketSortPage()
		{
			InitializeComponent();
		}

		/// <summary>
		///     Selects ascending sort type
		/// </summary>
		private void TapGestureRecognizer_OnAscending(object sender, System.EventArgs e)
		{
			// The XAML gives each arrow a TapGestureRecognizer whose CommandParameter is the row's
			// item, so the tapped row reaches the view model through TappedEventArgs.Parameter.
			var args = e as TappedEventArgs;

			if (args != null)
			{
				// Once a row is ascending its ascending arrow is hidden, so it can't be tapped
				// again until the choice changes.
				ViewModel?.AscendingCommand.Execute(args.Parameter);
			}
		}

		/// <summary>
		///     Selects descending sort type
		/// </summary>
		private void TapGestureRecognizer_OnDescending(object sender, System.EventArgs e)
		{
			var args = e as TappedEventArgs;

			if (args != null)
			{
				ViewModel?.DescendingCommand.Execute(args.Parameter);
			}
		}
	}
}
