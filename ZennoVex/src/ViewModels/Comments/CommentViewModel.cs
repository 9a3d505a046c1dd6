/*
 * Shows the comments attached to one owning entity, identified by Id, CommentType and optionally
 * GroupId, and lets the user add, edit or delete them. Initialize subscribes OnCommentsChanged to
 * the comment service cache, so each update it delivers rebuilds Comments sorted newest first.
 * LoadData then asks the service that matches CommentType to synchronize and decides whether new
 * comments may be created. New and edited comments open a modal NewCommentViewModel whose
 * OnCommentCreated callback leads back to CommentCreated. Whoever set OnCommentUpdated is told the
 * new count whenever the list size changes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Splat;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Comments.NewComment;
using ZennoVex.ViewModels.Preview.ImagePreview;
using Xamarin.Essentials;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Comments
{
    public class CommentViewModel : CachingBaseViewModel, IChainablePage<NewCommentViewModel>
    {
        /// <summary>
        /// These services are resolved from the Splat locator when the view model is constructed,
        /// so they must be registered before then.
        /// </summary>
        private readonly ITicketService _ticketService = Locator.Current.GetService<ITicketService>();
        private readonly ICommentService _commentService = Locator.Current.GetService<ICommentService>();
        private readonly IStoreVisitService _storeVisitService = Locator.Current.GetService<IStoreVisitService>();
        private readonly ICustomFormService _customFormsService = Locator.Current.GetService<ICustomFormService>();

        private bool _isCreateNewAvailable;
        /// <summary>
        /// Starts as an empty collection rather than null because the Comments setter reads its
        /// Count when the first list arrives.
        /// </summary>
        private ObservableCollection<CommentVm> _comments = new ObservableCollection<CommentVm>();

        /// <summary>
        /// These fields are read by Initialize, LoadData and the modal openers, so they need to be
        /// set before those run.
        /// </summary>
        public bool IsGalleryAvailable = true;
        public CommentType CommentType;
        public string GroupId;

        /// <summary>
        /// Reports syncing while LoadData holds IsLoading true, as well as whenever the base class
        /// reports it.
        /// </summary>
        public override bool IsSynchronizing => IsLoading || base.IsSynchronizing;

        public ObservableCollection<CommentVm> Comments
        {
            get => _comments;
            set
            {
                // The notification runs before the backing field is replaced so that it compares
                // the incoming count with the previous list. For example, going from 3 to 4
                // comments fires OnCommentUpdated(4), while replacing 3 comments with another 3
                // fires nothing.
                NotifyCommentsChanged(value);
                _comments = value;
                OnPropertyChanged(nameof(Comments));
            }
        }

        public bool IsCreateNewAvailable
        {
            // Read-only mode wins over the stored value, so creating stays hidden whatever the
            // permission checks set.
            get => _isCreateNewAvailable && !IsReadOnly;
            set
            {
                _isCreateNewAvailable = value;
                OnPropertyChanged(nameof(IsCreateNewAvailable));
            }
        }
        public bool IsReadOnly { get; set; }

        /// <summary>
        /// A new template and a new command instance are built on each read of these properties.
        /// </summary>
        public DataTemplate CarouselTemplate => new DataTemplate(() => new CarouselImageView());
        public Action<int> OnCommentUpdated { get; set; }

        public ICommand CreateNewCommand => new LockedCommand(CreateChainedVm);
        public ICommand AttachmentOpenCommand => new LockedCommand(AttachmentOpen);

        public string OwningEntityGuid { get; set; }


        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // Comments passed as navigation data are shown at once, before any cache subscription
            // delivers data.
            if (navigationData is List<CommentVm> navigationComments)
            {
                OnCommentsChanged(navigationComments);
            }

            AddApiStateListenerToService(_commentService);

            // With no type there is no cache subscription, so only comments passed in at
            // navigation are shown.
            if (CommentType == CommentType.None)
                return;

            var commentType = CommentType;

            // Quick tasks query the cache under the distributed task type, so both read the same
            // comments. The type's ordinal, as a string, forms part of the query.
            if (commentType == CommentType.QuickTask)
                commentType = CommentType.DistributedTask;

            // Without a group the subscription filters by owning id and type only. With a group,
            // GroupId is an extra filter.
            if (string.IsNullOrEmpty(GroupId))
            {
                SubscribeOnList<Comment, CommentVm>(_commentService,
                    OnCommentsChanged,
                    _commentService.CommentsByOwningEntityIdAndType,
                    false,
                    Id,
                    commentType.Ordinal().ToString());
            }
            else
            {
                SubscribeOnList<Comment, CommentVm>(_commentService,
                   OnCommentsChanged,
                   _commentService.CommentsByOwningEntityIdGroupIdAndType,
                   false,
                   Id,
                   GroupId,
                   commentType.Ordinal().ToString());
            }
        }

        public override void Dispose()
        {
            // Clearing the callback drops the reference to the parent's handler, so a disposed
            // page reports no more counts.
            OnCommentUpdated = null;
            base.Dispose();
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            try
            {
                IsLoading = true;

                // Skip retrieving Store Visit Comments
                // All Comments are retrieved from the SignInVisit response
                // To save on time during the SignInVisit. 
                if (CommentType != CommentType.StoreVisit)
                {
                    // Store visit comments never go through UpdateComments from here. Creating is
                    // simply enabled for them.
                    await UpdateComments();
                }
                else
                {
                    IsCreateNewAvailable = true;
                }


            }
            catch (Exception ex)
            {
                // Failures are written to the console and swallowed, so the page keeps whatever
                // the cache last delivered.
                Console.Write(ex.Message);
                Console.Write(ex.StackTrace);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task UpdateComments()
        {
            // Chooses the loader for the comment source. None and any unlisted type do nothing.
            switch (CommentType)
            {
                case CommentType.StoreVisit:
                    // Not awaited, so the switch returns before the store visit sync finishes.
                    LoadStoreVisitComments();
                    break;
                case CommentType.KnowledgeBase:
                    await LoadKnowledgeBaseComments();
                    break;
                case CommentType.DistributedTask:
                case CommentType.QuickTask:
                    await LoadDistributedTaskComments();
                    break;
                case CommentType.Ticket:
                    await LoadTicketComment();
                    break;
                case CommentType.News:
                    await LoadNewsComments();
                    break;
                default:
                    break;
            }
        }

        private async Task LoadKnowledgeBaseComments()
        {
            // An empty string takes the place where task comments pass OwningEntityGuid.
            await _commentService.SynchronizeAll(Id, CommentType.KnowledgeBase, string.Empty);
            // Creating needs the knowledge base comment permission, which CreateChainedVm checks
            // again before opening the modal.
            IsCreateNewAvailable = PermissionService.HasKBArticleComment();
        }

        private async Task LoadNewsComments()
        {
            await _commentService.SynchronizeAll(Id, CommentType.News, string.Empty);
            IsCreateNewAvailable = PermissionService.HasNewsCommentingPermission();
        }

        private async Task LoadDistributedTaskComments()
        {
            await _commentService.SynchronizeAll(Id, CommentType.DistributedTask, OwningEntityGuid);
            IsCreateNewAvailable = true;
        }

        private async Task LoadTicketComment()
        {
            // Ticket comments are synchronized through the ticket service instead of the comment
            // service.
            await _ticketService.SynchronizeComments(Id);
            IsCreateNewAvailable = true;
        }

        /// <summary>
        /// Declared async void, so callers cannot await it or observe its exceptions.
        /// </summary>
        private async void LoadStoreVisitComments()
        {
            StoreVisit storeVisit = await _storeVisitService.SynchronizeAsync(Id);
            IsCreateNewAvailable = true;
            // Go back to master if the Store visit is not in the cache and 
            // the attempted fetch returned a server error.
            if (storeVisit == null)
            {
                Console.WriteLine("=====We got store visit null in comment view.======== ---- Go to root master ----");
                // The navigation back to the root of the master stack is posted to the main
                // thread, because this code runs after an await.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.GoToRoot(NavigationStack.Master);
                });
            }
        }

        /// <summary>
        /// This method handles the presentation of the comments in the UI
        /// It is called everytime the Service Cache is updated
        /// </summary>
        /// <param name="newData">New data from the Service Cache</param>
        private void OnCommentsChanged(IList<CommentVm> newData)
        {
            // A null input leaves the current list unchanged.
            if (newData == null)
                return;

            //null check, Set the access permisions for already existing comments
            if (newData.Count > 0)
            {
                // Each item takes the page's type. It is marked read-only if creating is
                // unavailable at the moment the data arrives, and a later change to
                // IsCreateNewAvailable does not update items already shown.
                foreach (var nd in newData)
                {
                    nd.Type = CommentType;
                    nd.IsReadOnly = !IsCreateNewAvailable;
                }
            }

            // If there are no comments, we set the `IsDataAvailable=false`
            // to show an empty state.
            if (newData.Count == 0)
            {
                // An empty list is applied at once on the calling thread, unlike the non-empty
                // path, and IsDataAvailable false shows the empty state.
                Comments = new ObservableCollection<CommentVm>();
                IsDataAvailable = false;
                return;
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Non-empty lists are applied on the main thread. For example, items with
                // CreatedAt 1, 3 and 2 appear in the order 3, 2, 1.
                Comments
                        = new ObservableCollection<CommentVm>(
                            newData.OrderByDescending(x => x.CreatedAt));

                foreach (var comment in Comments)
                {
                    // The tap handler is wired onto the items of the new sorted collection. Each
                    // non-image attachment gets a gray icon chosen by its file extension.
                    comment.AttachmentTapped = CarouselImageOnTapped;
                    foreach (var attachment in comment.Attachments)
                    {
                        if (!attachment.IsImage)
                        {
                            attachment.Source = AttachmentHelper.GetIconGrayForExt(attachment.FileExtension);
                        }
                    }
                }

                IsDataAvailable = true;
            });
        }

        private void NotifyCommentsChanged(IList<CommentVm> newData)
        {
            // Equals compares the two counts by value, so the callback fires only when the size
            // actually changes.
            if (!Equals(newData.Count, Comments.Count))
            {
                OnCommentUpdated?.Invoke(newData.Count);
            }
        }

        public async Task<NewCommentViewModel> CreateChainedVm()
        {
            // Without the knowledge base permission an error toast is shown, null is returned and
            // no modal opens.
            if (CommentType == CommentType.KnowledgeBase && !PermissionService.HasKBArticleComment())
            {
                AppStrings.YouDoNotHavePermissionsToViewThis.ToToast(ToastNotifier.ToastType.Error);
                return null;
            }

            // The init callback copies the page's owning context into the new view model.
            // Navigation data is null here, whereas the edit path passes true.
            var newVm = await NavigationService.OpenModalAsync<NewCommentViewModel>(null,
                initVm =>
                {
                    initVm.CommentType = CommentType;
                    initVm.Id = Id;
                    initVm.OwningEntityGuid = OwningEntityGuid;
                    initVm.GroupId = GroupId;
                    initVm.IsGalleryAvailible = IsGalleryAvailable;
                });

            if (newVm != null)
            {
                // Hooking the callback lets the modal report back after a save, so task comment
                // lists resynchronize.
                newVm.OnCommentCreated = CommentCreated;
            }

            return newVm;
        }

        private async Task AttachmentOpen(object param)
        {
            // Only AttachmentVm parameters with a URL open a preview. Anything else is ignored.
            if (param is AttachmentVm attachment && attachment.Url != null)
            {
                await NavigationService.OpenAsync<ImagePreviewViewModel>(attachment.Url);
            }
        }

        private async void CarouselImageOnTapped(CarouselImageData carouselImageData)
        {
            // Taps on images that are still loading are ignored.
            if (carouselImageData.IsLoading)
                return;

            await AttachmentHelper.OpenPreview(carouselImageData.Attachment);
        }

        private void CommentCreated(object param, bool notify)
        {
            // Only task comment types resynchronize after a create or edit. UpdateComments is
            // started on the thread pool and not awaited.
            if (CommentType == CommentType.QuickTask || CommentType == CommentType.DistributedTask)
            {
                Task.Run(UpdateComments);
            }
        }

        public async Task CommentActionInvoke(CommentVm comment, CommentActionVm commentAction)
        {
            // The popover is closed before any check, so it closes even when the action is
            // refused.
            IsPopoverVisible = false;
            // Without internet access, edit and delete are refused for every type except store
            // visits, which go ahead offline.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && CommentType != CommentType.StoreVisit)
            {
                ErrorService.BadConnectionErrorAlert();
                return;
            }
            switch (commentAction)
            {
                case CommentActionVm.Edit:
                    {
                        // Edit opens the same modal with navigation data true, prefilled with the
                        // comment's text, id, unique guid, images and attachments. The owning guid
                        // comes from the comment rather than the page, and the gallery is turned
                        // off.
                        var newVm = await NavigationService.OpenModalAsync<NewCommentViewModel>(true,
                            initVm =>
                            {
                                initVm.CommentType = CommentType;
                                initVm.Id = Id;
                                initVm.OwningEntityGuid = comment.OwningEntityId;
                                initVm.GroupId = GroupId;
                                initVm.IsGalleryAvailible = false;
                                initVm.CommentText = comment.Text;
                                initVm.CommentId = comment.Id;
                                initVm.Images.AddNewRange(comment.CarouselAttachments);
                                initVm.Attachments.AddNewRange(comment.Attachments);
                                initVm.UniqueGuid = comment.UniqueGuid;
                                initVm.IsPhotoPanelVisible = initVm.Images.Count >= 0;
                            });

                        if (newVm != null)
                        {
                            newVm.OnCommentCreated = CommentCreated;
                        }
                    }
                    break;
                case CommentActionVm.Delete:
                    {
                        // Deleting needs the user's confirmation. The comment is mapped back to
                        // the service model, and a false result is shown as a connection error.
                        if (await UserDialogs.Instance.ConfirmAsync(AppStrings.DeleteCommentConfirm,
                            AppStrings.DeleteCommentTitle))
                        {
                            if (await _commentService.DeleteComment(Mapper.Map<CommentVm, Comment>(comment)))
                            {
                                UserDialogs.Instance.Toast(AppStrings.Successful);
                            }
                            else
                            {
                                ErrorService.BadConnectionErrorAlert();
                            }
                        }
                    }
                    break;
                default:
                    break;
            }
        }

    }
}
