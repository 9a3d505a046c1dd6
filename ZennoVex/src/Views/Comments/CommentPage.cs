/*
 * A comment page opens a popover listing a comment's actions when its action view is clicked, and
 * passes the tapped action to the view model with that comment. The click handler stores the
 * comment in a field that the tap handler later reads.
 */
using System;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Utilities.Error;
using ZennoVex.ViewModels.Comments;
using Splat;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Comments
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class CommentPage : BaseViews.BasePage
	{
		private CommentVm _comment;

		public CommentViewModel ViewModel => BindingContext as CommentViewModel;

		public CommentPage()
		{
			InitializeComponent();
		}

		#region -- Private helpers --
		private void Action_OnClicked(object sender, EventArgs e)
		{
			// Without internet the click shows a connection alert and stops, unless the comment
			// type is store visit.
			if (Connectivity.NetworkAccess != NetworkAccess.Internet && (ViewModel.CommentType != CommentType.StoreVisit))
			{
				var errorService = Locator.Current.GetService<IErrorService>();
				errorService.BadConnectionErrorAlert();
				return;
			}

			var comment = ((View)sender).BindingContext as CommentVm;
			ViewModel.IsPopoverVisible = false;
			_comment = comment;
			// _comment is already replaced here, even when there are no actions and the popover
			// stays hidden.
			if (comment.Actions == null || comment.Actions.Count == 0)
			{
				return;
			}

			ActionPopover.AnchorView = (View)sender;
			ActionPopoverStack.BindingContext = comment;
			// Each action gets 40 units plus vertical padding, so three actions with padding 8 top
			// and bottom give 136.
			ActionPopoverStack.HeightRequest =
				comment.Actions.Count * 40 +
				ActionPopoverStack.Padding.Top +
				ActionPopoverStack.Padding.Bottom;
			ActionPopover.PointerPosition = Controls.DrawingControls.BubblePointerPosition.TopRight;
			ViewModel.IsPopoverVisible = true;
		}

		private async void ActionPopoverList_OnItemTapped(object sender, ItemTappedEventArgs e)
		{
			if (e.Item is CommentActionVm action)
				await ViewModel.CommentActionInvoke(_comment, action);
		}

		public override void Dispose()
		{
			base.Dispose();
			// Clears the popover's binding so it stops referencing the last shown comment.
			ActionPopoverStack.BindingContext = null;
		}
		#endregion
	}
}
