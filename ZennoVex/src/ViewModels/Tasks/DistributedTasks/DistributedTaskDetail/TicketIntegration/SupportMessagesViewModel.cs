/*
 * Shows one support ticket and its comments, newest first, for a ticket id that Initialize
 * receives as a boxed long and keeps as a string. Initialize subscribes to updates for that ticket
 * and for comments owned by it, then starts a ticket sync. The subscription callbacks replace
 * Ticket and Comments, and the constructor ties IsCreateNewAvailible and IsCommentsVisible to
 * those two properties. CreateNew opens a modal comment editor for the ticket. After a comment is
 * created there, all ticket comments are synchronized again.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.ViewModels.BaseViewModels;
using System.Linq;
using ZennoVex.Models.Tickets;

using Xamarin.Forms;
using System.Windows.Input;

using Splat;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Services.App.Services;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Comments.NewComment;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Models.Common;

namespace ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail.TicketIntegration
{
	public class SupportMessagesViewModel : CachingBaseViewModel
	{
		private string ticketId;

		#region Services
		private ITicketService TicketsService => Locator.Current.GetService<ITicketService>();
		private ICommentService CommentService => Locator.Current.GetService<ICommentService>();
		#endregion

		public override bool IsDataAvailable => true;

		private IList<CommentVm> _comments;
		public IList<CommentVm> Comments
		{
			get => _comments;
			set
			{
				_comments = value;
				OnPropertyChanged();
			}
		}

		private TicketVm _ticket;
		public TicketVm Ticket
		{
			get => _ticket;
			set
			{
				_ticket = value;
				OnPropertyChanged();
			}
		}
		/// <summary>
		/// This is false both while Ticket is still null and when the ticket is closed, so only a
		/// loaded open ticket allows new messages.
		/// </summary>
		public bool IsCreateNewAvailible => Ticket?.IsClosed == false;
		public bool IsCommentsVisible => Comments != null && Comments.Count > 0;

		/// <summary>
		/// Each read of this property builds a new LockedCommand.
		/// </summary>
		public ICommand CreateNewCommand => new LockedCommand(CreateNew);

		public SupportMessagesViewModel()
		{
			this.RedeliverPropertyChanges(nameof(this.IsCreateNewAvailible), nameof(Ticket));
			this.RedeliverPropertyChanges(nameof(this.IsCommentsVisible), nameof(Comments));
		}

		public override void Initialize(object navigationData = null)
		{
			base.Initialize(navigationData);

			// Unboxing needs a boxed long: an int or a string throws InvalidCastException, and
			// null throws NullReferenceException.
			ticketId = ((long)navigationData).ToString();
			SubscribeOnTicketUpdates();
		}

		protected void SubscribeOnTicketUpdates()
		{
			Subscribe<Ticket, TicketVm>(TicketsService, OnTicketChanged, ticketId);
			// Comments are matched by ticketId plus the ordinal of CommentType.Ticket, passed as a
			// string.
			SubscribeOnList<Comment, CommentVm>(CommentService, OnCommentsChanged, CommentService.CommentsByOwningEntityIdAndType, false, ticketId, CommentType.Ticket.Ordinal().ToString());

			// The sync is not awaited, so Initialize returns while it runs and its failures are
			// not observed here.
			TicketsService.SynchronizeAsync(ticketId);
		}

		private void OnCommentsChanged(IList<CommentVm> comments)
		{
			// A null list makes OrderByDescending throw. The sorted list is stored first, and the
			// main-thread block below reads Comments when it runs, which may already be a later
			// list.
			Comments = comments.OrderByDescending(x => x.CreatedAt).ToList();
			Device.BeginInvokeOnMainThread(() =>
			{
				if (Comments?.Count == 0)
				{
					return;
				}
				foreach (var comment in Comments)
				{
					comment.AttachmentTapped = CarouselImageOnTapped;
					foreach (var file in comment.Attachments)
					{
						if (!file.IsImage)
						{
							// Non-image attachments get a gray icon chosen by file extension,
							// while images keep their own Source.
							file.Source = AttachmentHelper.GetIconGrayForExt(file.FileExtension);
						}
					}
				}
			});
		}

		private async void CarouselImageOnTapped(Controls.PhotoCarouselView.CarouselImageData carouselImageData)
		{
			// Taps on an image that is still loading are ignored.
			if (carouselImageData.IsLoading)
				return;

			await AttachmentHelper.OpenPreview(carouselImageData.Attachment);
		}

		private void OnTicketChanged(TicketVm newdata)
			=> Ticket = newdata;

		private async Task CreateNew()
		{
			var result = await NavigationService.OpenModalAsync<NewCommentViewModel>(null, initVm =>
			{
				initVm.CommentType = CommentType.Ticket;
				// Ticket is dereferenced here, so this needs the ticket to be loaded before the
				// command runs.
				initVm.Id = Ticket.Id;
			});

			if (result != null)
			{
				// The editor returned by the modal is wired to report new comments back here, with
				// private posting and email turned off.
				result.OnCommentCreated = CommentCreated;
				result.IsPostPrivateAvailible = false;
				result.IsEmailAvailable = false;
			}
		}

		private void CommentCreated(Comment arg1, bool arg2)
		{
			// Both arguments are ignored; every comment of this ticket is resynchronized, and the
			// comment subscription delivers the refreshed list.
			CommentService.SynchronizeAll(ticketId, CommentType.Ticket, string.Empty);
		}
	}
}
