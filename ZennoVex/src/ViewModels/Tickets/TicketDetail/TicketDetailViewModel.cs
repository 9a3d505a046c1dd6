/*
 * Drives a ticket detail screen: it takes a ticket id from navigation, subscribes to that ticket
 * and its comments, asks the ticket service to synchronize, and rebuilds the shown state each time
 * OnTicketChanged receives a ticket. OnTicketChanged stores the ticket in TicketDetail, then
 * derives attachments, time log, followers, group labels, the bottom action button and the toolbar
 * from it, so the view follows the latest ticket. Toolbar items, the action sheet, the bottom
 * button and the commands open selector or editor modals whose close callbacks call TicketService.
 * Most of these set _needToReloadData, which HandleClose passes back when the page closes.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Splat;
using Xamarin.Forms;
using ZennoVex.Helpers;
using ZennoVex.Models.Tickets;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;

using Device = Xamarin.Forms.Device;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.Tickets;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Models.Common;
using ZennoVex.Models.CustomForms;
using ZennoVex.Extensions;
using System.Diagnostics;
using ZennoVex.Services.Api.Models.UserProfiles;
using ZennoVex.Providers;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;


namespace ZennoVex.ViewModels.Tickets.TicketDetail
{
    /// <summary>
    /// View model for one ticket. State is filled in only after the subscription delivers a ticket,
    /// so most members must cope with TicketDetail being null until then.
    /// </summary>
    public class TicketDetailViewModel : CachingBaseViewModel
    {
        private string _screenTitle = string.Empty;
        private string _priorityLabel = string.Empty;
        private ObservableCollection<AttachmentVm> _attachmentList = new ObservableCollection<AttachmentVm>();
        private bool _isCommentPanelVisible = true;
        private ObservableCollection<TicketHistoryVm> _timeLogList = new ObservableCollection<TicketHistoryVm>();
        private string _totalTimeLogged = string.Empty;
        private ObservableCollection<FollowerVm> _followersList = new ObservableCollection<FollowerVm>();
        private Color _groupColor = Color.Gray;
        private string _groupShortName = string.Empty;
        private string _groupName = string.Empty;
        private string _assignedTo= string.Empty;
        /// <summary>
        /// Snapshot of the signed-in user's support groups, copied in the constructor and read by
        /// TicketHasSameSupportGroup when choosing the bottom button.
        /// </summary>
        private List<SupportGroup> _userSupportGroups = new List<SupportGroup>();
       
        /// <summary>
        /// Services are looked up from the Splat locator on every access rather than held in
        /// fields.
        /// </summary>
        protected ITicketService TicketService => Locator.Current.GetService<ITicketService>();
        protected ICommentService CommentService => Locator.Current.GetService<ICommentService>();
        protected ISupportGroupService SupportGroupService => Locator.Current.GetService<ISupportGroupService>();
        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();
        protected IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

        /// <summary>
        /// The three behaviors the bottom action button can take; PrepareBottomActionButton turns
        /// each into a label and a delegate.
        /// </summary>
        private enum BottomButtonActionType
        {
            Assign,
            Resolve,
            Reopen
        }

        /// <summary>
        /// Each getter builds a new LockedCommand on every read, wrapping the private handler below
        /// it.
        /// </summary>
        public ICommand OpenCustomFormCommand => new LockedCommand(OpenCustomForm);
        public ICommand AddCommentCommand => new LockedCommand(AddComments);
        public ICommand AddTimeLogCommand => new LockedCommand(AddTimeLog);
        public ICommand AddFollowerCommand => new LockedCommand(AddFollower);
        public ICommand DeleteFollowerCommand => new LockedCommand(DeleteFollower);
        public ICommand ShowFullTicketDetailsCommand => new LockedCommand(ShowFullTicketDetails);
        public ICommand OpenAttachmentCommand => new LockedCommand(OpenAttachment);
        public ICommand ActionButtonCommand => new LockedCommand(MakeTicketAction);
        public ICommand OnCommentClickCommand => new LockedCommand(ShowComments);
        public ICommand OpenTaskCommand => new LockedCommand(OpenTask);

        /// <summary>
        /// Set by actions that change the ticket (resolve, reopen, assign, requester, group,
        /// priority, waiting, resume, full-details close) and handed to the caller in HandleClose.
        /// </summary>
        private bool _needToReloadData;
        private TicketVm _ticketDetail;
        private string _currentTicketId;
        private string _actionButtonText;

        private bool _isExpandAttachmentPanel;
        private bool _isAttachmentPanelVisible;
        private int _commentsCount;
        private bool _showAddFirstCommentPanel;
        private bool _isExpandTimelogPanel;
        private int _timeLogCount;
        private bool _isExpandFollowersPanel;
        private int _followersCount;
        private bool _assignedToVisible;
        private bool _isActionPanelOnBottomVisible;
        private DistributedTaskVm _ticketTask;
        /// <summary>
        /// Delegate run by the bottom button; assigned by PrepareBottomActionButton and left null
        /// until a ticket state has chosen an action.
        /// </summary>
        private Func<Task> _statusButtonAction;

        /// <summary>
        /// The support group list is copied into a new List here, so later additions to the
        /// profile's list are not seen by this instance.
        /// </summary>
        public TicketDetailViewModel()
        {
            BackPageTitle = AppStrings.Tickets;
            UserSupportGroups =
                new List<SupportGroup>(UserProfileService.Profile.SupportGroups);

            // Pairs each computed property with TicketDetail. The getters of these properties read
            // TicketDetail (ActionButtonText aside, which also has its own setter), so their
            // change notices are tied to it.
            this.RedeliverPropertyChanges(nameof(TicketNumberHeader), nameof(TicketDetail));
            this.RedeliverPropertyChanges(nameof(DetailDescription), nameof(TicketDetail));
            this.RedeliverPropertyChanges(nameof(ResolutionIcon), nameof(TicketDetail));
            this.RedeliverPropertyChanges(nameof(ResolutionLabel), nameof(TicketDetail));
            this.RedeliverPropertyChanges(nameof(ResponseOrResolutionDate), nameof(TicketDetail));
            this.RedeliverPropertyChanges(nameof(ActionButtonText), nameof(TicketDetail));
            this.RedeliverPropertyChanges(nameof(CanSeeResolutionInPanel), nameof(TicketDetail));
            this.RedeliverPropertyChanges(nameof(ResolvedDate), nameof(TicketDetail));
        }

        /// <summary>
        /// Accepts either a numeric id (long) or a string id as navigation data; any other value
        /// leaves CurrentTicketId unset and no subscriptions are made. The API state listeners are
        /// attached before the id is read.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            AddApiStateListenerToService(TicketService);
            AddApiStateListenerToService(AttachmentService);

            switch (navigationData)
            {
                case long ticketId:
                    CurrentTicketId = ticketId.ToString();
                    break;
                case string id:
                    CurrentTicketId = id;
                    break;
                default:
                    break;
            }

            // Subscriptions need the id as their key, so they are made only when one was supplied.
            if (CurrentTicketId != null)
            {
                SubscribeOnTicketUpdates();
            }
        }

        /// <summary>
        /// Closes this page and passes _needToReloadData to the page that opened it, telling it
        /// whether something on the ticket was changed here.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            await NavigationService.CloseAsync(this, _needToReloadData);
            return true;
        }

        /// <summary>
        /// IsBusy is cleared only in the finally block of OnTicketChanged. If no non-null ticket
        /// ever arrives through the subscription, the busy state stays on.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();
            IsBusy = true;
            await SynchronizeTicket();
        }

        /// <summary>
        /// The ticket subscription calls OnTicketChanged for the ticket keyed by CurrentTicketId.
        /// The comment list subscription is keyed by the ticket id plus the ordinal of
        /// CommentType.Ticket as a string, so only ticket comments for this id reach
        /// OnCommentsChanged.
        /// </summary>
        private void SubscribeOnTicketUpdates()
        {
            Subscribe<Ticket, TicketVm>(TicketService, OnTicketChanged, CurrentTicketId);
            SubscribeOnList<Comment, CommentVm>(CommentService, OnCommentsChanged, CommentService.CommentsByOwningEntityIdAndType,
                false, CurrentTicketId, CommentType.Ticket.Ordinal().ToString());
        }

        /// <summary>
        /// Protected and virtual, so a derived view model can replace how the ticket is refreshed;
        /// the result reaches this class only through the OnTicketChanged subscription.
        /// </summary>
        protected virtual async Task SynchronizeTicket()
        {
            
            await TicketService.SynchronizeAsync(CurrentTicketId);
        }

        /// <summary>
        /// async void because it is a subscription callback. A null ticket returns before the try
        /// block, so IsBusy is left as it was in that case.
        /// </summary>
        private async void OnTicketChanged(TicketVm ticketItem)
        {
            if (ticketItem == null)
                return;

            try
            {
                // BeginInvokeOnMainThread only queues this block. The task sync below, and the
                // finally that clears IsBusy, can run before it finishes.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Takes the id from the delivered ticket, which may be the long-to-string form
                    // set in Initialize or the service's own id text.
                    CurrentTicketId = ticketItem.Id;
                    await InvalidateState(ticketItem);
                    IsDataAvailable = true;
                    IsExpandAttachmentPanel = false;

                    // The storage setting decides where attachments come from: with the old
                    // storage they are embedded in the ticket and handled at once; otherwise a
                    // separate attachment list subscription keyed by the ticket's UniqueGuid feeds
                    // OnAttachmentsChanged.
                    if (UserProfileService.Settings.UserSettings?.ApiUsage != null && UserProfileService.Settings.UserSettings.ApiUsage.SupportTicketAttachmentType == SupportTicketAttachmentType.ZennoVexOldStorage)
                    {
                        OnAttachmentsChanged(TicketDetail?.Attachments);
                    }
                    else
                    {
                        SubscribeOnList<Services.App.Models.Common.Attachment, AttachmentVm>(AttachmentService,
                            OnAttachmentsChanged,
                            _ticketDetail.UniqueGuid,
                            AttachmentService.AttachmentsByOwningEntityId);
                    }

                    // Needs _ticketDetail, which InvalidateState above has set.
                    await SynchronizeAttachments();

                    // Time log and followers are rebuilt from the ticket's History and Followers
                    // each time a ticket arrives.
                    SetupTicketDetailsProperties();
                    PriorityLabel = TicketDetail.PriorityStr;
                    ScreenTitle = TicketDetail.Name;
                    // A support group without a color, or a ticket without a group, falls back to
                    // the light gray hex value.
                    GroupColor = Color.FromHex(TicketDetail.SupportGroup?.Color ?? "#E9E9E9");
                    GroupShortName = TicketDetail.SupportGroup?.ShortName;
                    GroupName = TicketDetail.SupportGroup?.Name;
                    AssignedTo = TicketDetail.Agent?.Name;
                    // The assignee row shows only when the agent has a non-empty name; AssignedTo
                    // itself always returns the localized prefix.
                    AssignedToVisible = !String.IsNullOrEmpty(TicketDetail.Agent?.Name);
                    // Bottom button state is chosen before the toolbar is rebuilt; both read the
                    // freshly copied TicketDetail.
                    SetupTicketState();
                    await SetupToolBar();
                });
                // IsTaskTicket is a nullable bool, so both a null and a false value skip the task
                // lookup; a task ticket without a TaskId is skipped too.
                if (ticketItem.IsTaskTicket != null && (bool)ticketItem.IsTaskTicket)
                {
                    if (ticketItem.TaskId != null)
                    {
                        // The linked distributed task is subscribed by its id and then
                        // synchronized, and its updates land in TicketTask through
                        // OnDistributedTaskChanged.
                        Subscribe<DistributedTask, DistributedTaskVm>(DistributedTaskService,
                            OnDistributedTaskChanged,
                            ticketItem.TaskId.Value.ToString());
                        await DistributedTaskService.SynchronizeAsync(ticketItem.TaskId.Value.ToString());
                    }
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e.Message);
                Console.WriteLine(e.StackTrace);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Asks the attachment service to refresh ticket attachments for the ticket's UniqueGuid;
        /// results reach the screen through the attachment subscription, not through a return
        /// value. Does nothing before a ticket is known.
        /// </summary>
        private async Task SynchronizeAttachments()
        {
            if (_ticketDetail == null)
            {
                return;
            }
           
            await AttachmentService.SynchronizeAllAsync(AttachmentType.Ticket, _ticketDetail.UniqueGuid, null, primaryLanguage: null);
        }

        private void OnDistributedTaskChanged(DistributedTaskVm task)
        {
            TicketTask = task;
        }

        /// <summary>
        /// The first ticket is stored as is. Later tickets are copied into the existing
        /// TicketDetail object, so bindings that hold that object keep it; since the setter is not
        /// called then, the change notice is raised by hand. Runs synchronously and returns a
        /// completed task.
        /// </summary>
        private Task InvalidateState(TicketVm newItem)
        {
            if (TicketDetail == null)
            {
                TicketDetail = newItem;
            }
            else
            {
                TicketDetail.CopyPropertiesFrom(newItem);
                OnPropertyChanged(nameof(TicketDetail));
            }

            return Task.CompletedTask;
        }

        /// <summary>
        /// Rebuilds the toolbar from scratch on each call. A missing or closed ticket leaves it
        /// empty; otherwise the assign and time log buttons depend on permissions and the menu
        /// button is always added.
        /// </summary>
        public override Task SetupToolBar()
        {
            ToolbarItems.Clear();

            if (TicketDetail == null || TicketDetail.IsClosed)
            {
                return Task.CompletedTask;
            }

            if (PermissionService.HasTicketChangeAssigneePermission())
            {
                ToolbarButtonItem changeAssignee = new ToolbarButtonItem
                {
                    Source = "bar_icon_user.png",
                    OnTap = async () =>
                    {
                        await AssignToAgent();
                    },
                    ItemAutomationId = "ToolbarButtonItemUser",
                    ItemAutomationName = AppStrings.Users
                };
                ToolbarItems.Add(changeAssignee);
            }

            if (IsTimeLogAvailable)
            {
                ToolbarButtonItem timelogButtonItem = new ToolbarButtonItem
                {
                    Source = "bar_icon_time.png",
                    OnTap = async () => { await AddTimeLog(); },
                    ItemAutomationId = "ToolbarButtonItemTime",
                    ItemAutomationName = AppStrings.TimeLog
                };
                ToolbarItems.Add(timelogButtonItem);
            }

            // The action sheet entries are chosen now, from the ticket as it is at this call; the
            // Follow/Unfollow and Waiting/Resume labels are refreshed because each new ticket
            // rebuilds the toolbar.
            List<string> actions = new List<string>();
            if (PermissionService.HasTicketChangeRequestorPermission()) actions.Add(AppStrings.ChangeRequestor);
            if (PermissionService.HasTicketChangeGroupPermission()) actions.Add(AppStrings.ChangeGroup);
            if (PermissionService.HasTicketChangePriorityPermission() && CanChangePriorityState())
                actions.Add(AppStrings.ChangePriority);
            if (PermissionService.HasTicketFollowingPermission())
                actions.Add(AlreadyFollowThisTicketBySelf() ? AppStrings.Unfollow : AppStrings.FollowTicket);
            if (PermissionService.HasTicketWaitingPermission())
                actions.Add(TicketDetail.IsWaiting ? AppStrings.Resume : AppStrings.Waiting);

            ToolbarButtonItem otherActionButtonItem = new ToolbarButtonItem
            {
                Source = "bar_icon_menu.png",
                OnTap = async () =>
                {
                    // The chosen entry comes back as its localized text, so it is matched against
                    // the same AppStrings values used to build the list; Cancel or an unknown text
                    // matches nothing and does nothing.
                    string action = await UserDialogs.Instance.ActionSheetAsync(AppStrings.TicketActions, AppStrings.Cancel, null, null, actions.ToArray());

                    if (action == AppStrings.ChangeRequestor) await ChangeRequester();
                    else if (action == AppStrings.ChangeGroup) await ChangeGroup();
                    else if (action == AppStrings.ChangePriority) await ChangePriority();
                    else if (action == AppStrings.Waiting) await Waiting();
                    else if (action == AppStrings.Resume) await Resume();
                    else if (action == AppStrings.FollowTicket) await FollowTicketBySelf();
                    else if (action == AppStrings.Unfollow) await UnfollowTicketBySelf();
                },
                ItemAutomationId = "ToolbarButtonItemMore",
                ItemAutomationName = AppStrings.More
            };
            ToolbarItems.Add(otherActionButtonItem);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Any close of the full details modal marks the ticket for reload, whether or not
        /// something was edited there.
        /// </summary>
        private async Task ShowFullTicketDetails()
        {
            var model = await NavigationService.OpenModalAsync<TicketFullDetail.TicketFullDetailViewModel>(TicketDetail);
            model.OnCloseCallback = (o) => { _needToReloadData = true; };
        }

        /// <summary>
        /// Opens the ticket history custom form for this ticket id in read-only mode, with a header
        /// set up in the init callback.
        /// </summary>
        private async Task OpenCustomForm()
        {
            await NavigationService.OpenModalAsync<ViewModels.CustomForms.Viewer.CustomFormsViewModel>(
                new Modules.CustomFormsModule.Models.CustomFormInitModel
                {
                    Type = CustomFormType.TicketHistory,
                    OwnerId = TicketDetail.Id,
                    IsReadOnly = true
                },
                (initVm) =>
                {
                    initVm.IsHeaderVisible = true;
                    initVm.HeaderTitle = AppStrings.MoreInformation;
                    initVm.HeaderIcon = "title_requirements.png";
                });
        }

        /// <summary>
        /// The command parameter is the list's ItemTappedEventArgs; only a tapped AttachmentVm
        /// opens a preview.
        /// </summary>
        private async Task OpenAttachment(object param)
        {
            if (((ItemTappedEventArgs)param)?.Item is AttachmentVm attachmentVm)
            {
                await AttachmentHelper.OpenPreview(attachmentVm);
            }
        }

        private void SetupTicketDetailsProperties()
        {
            SetupTimeLog();
            SetupFollowers();
        }

        /// <summary>
        /// Keeps only history entries with time logged above zero. Example: entries logging 30, 0
        /// and 45 give TimeLogCount 2 and a total of 75, which ToTicketTimeLogged formats. The
        /// count and total are set at once, while the list itself is replaced on the main thread.
        /// </summary>
        private void SetupTimeLog()
        {
            var timeLogList = TicketDetail?.History?.Where(x => (x.TimeLogged > 0)).ToList();
            TimeLogCount = timeLogList?.Count ?? 0;
            var total = 0;
            if (timeLogList != null)
            {
                foreach (var item in timeLogList)
                {
                    total += item.TimeLogged;
                }
            }

            TotalTimeLogged = total.ToTicketTimeLogged();
            Device.BeginInvokeOnMainThread(() =>
            {
                TimeLogList = new ObservableCollection<TicketHistoryVm>(timeLogList ?? new List<TicketHistoryVm>());
            });
        }

        /// <summary>
        /// Only the count is kept from the comment list; a null list counts as zero.
        /// </summary>
        private void OnCommentsChanged(IList<CommentVm> comments)
        {
            CommentsCount = comments?.Count ?? 0;
            if (CommentsCount <= 0 && _showAddFirstCommentPanel)
            {
                _showAddFirstCommentPanel = false;
            }
        }

        /// <summary>
        /// Count is set at once; the bound list is replaced on the main thread with a fresh
        /// collection, an empty one when the ticket has no followers.
        /// </summary>
        private void SetupFollowers()
        {
            FollowersCount = TicketDetail?.Followers?.Count ?? 0;
            Device.BeginInvokeOnMainThread(() =>
            {
                FollowersList =
                    new ObservableCollection<FollowerVm>(TicketDetail?.Followers ?? new List<FollowerVm>());

            });
        }

        /// <summary>
        /// The inline first-comment row shows only when there are no comments, it is currently
        /// hidden and the ticket is open; a missing ticket counts as closed. Calling it again while
        /// shown hides it, so it works as a toggle.
        /// </summary>
        private void ToggleFirstCommentRow()
        {
            ShowAddFirstCommentPanel = CommentsCount == 0 && !ShowAddFirstCommentPanel && !(TicketDetail?.IsClosed ?? true);
        }

        /// <summary>
        /// With no comments only the inline first-comment row is toggled; with comments the comment
        /// pages are opened.
        /// </summary>
        private async Task ShowComments()
        {
            ToggleFirstCommentRow();
            if (CommentsCount > 0)
            {
                await AddComments();
            }
        }

        /// <summary>
        /// The boolean passed to the chained page is true only when comments already exist. The
        /// comment page reports its new count back, which updates CommentsCount and re-evaluates
        /// the first-comment row.
        /// </summary>
        private async Task AddComments()
        {
            await NavigationService.OpenChainedPage<ViewModels.Comments.CommentViewModel, ViewModels.Comments.NewComment.NewCommentViewModel>(
                CommentsCount > 0,
                (initVm) =>
                {
                    initVm.CommentType = CommentType.Ticket;
                    initVm.Id = TicketDetail.Id;
                    initVm.IsReadOnly = TicketDetail.IsClosed;
                    initVm.OnCommentUpdated = (count) =>
                    {
                        CommentsCount = count;
                        ToggleFirstCommentRow();
                    };
                }, 
                true);
        }

        /// <summary>
        /// A null or empty list leaves AttachmentList as it was, and visibility is then taken from
        /// that existing list.
        /// </summary>
        private void OnAttachmentsChanged(IList<AttachmentVm> attachments)
        {
            if (attachments != null && attachments.Count > 0)
            {
                // Old storage attachments carry no preview source or link of their own here:
                // non-images get a white icon for their extension and every item gets a URL built
                // from the ticket id.
                if (UserProfileService.Settings.UserSettings?.ApiUsage?.SupportTicketAttachmentType == SupportTicketAttachmentType.ZennoVexOldStorage)
                {
                    foreach (AttachmentVm attach in attachments)
                    {
                        if (!attach.IsImage)
                        {
                            attach.Source = Helpers.AttachmentHelper.GetIconWhiteForExt(attach.FileExtension);
                        }

                        attach.Url =
                            Helpers.AttachmentHelper.GetCommonTicketAttachmentUrl(attach,
                                TicketDetail?.Id);
                    }
                }

                // Sorted by DisplayName before being wrapped in a new collection, so the panel
                // order does not follow the service's order.
                attachments = attachments.OrderBy(x => x.DisplayName).ToList();
                AttachmentList = new ObservableCollection<AttachmentVm>(attachments);
            }

            IsAttachmentPanelVisible = AttachmentList.Count > 0;
        }

        private bool AlreadyFollowThisTicketBySelf()
        {
            // Reads the ticket's own followers, since FollowersList is replaced only later on the
            // main thread. Profile ids are strings, so each follower id is converted before comparing.
            return (TicketDetail?.Followers ?? new List<FollowerVm>()).Any(follower => UserProfileService.Profile.Id.Equals(follower.Id.ToString()));
        }

        /// <summary>
        /// Example: a ticket id of 1234 gives AppStrings.Ticket followed by ": # 1234"; without an
        /// id only AppStrings.Ticket is shown.
        /// </summary>
        public string TicketNumberHeader =>
            string.IsNullOrEmpty(TicketDetail?.Id) ? AppStrings.Ticket : AppStrings.Ticket + ": # " + TicketDetail.Id;

        public string DetailDescription => TicketDetail?.Description ?? "";

        public TicketVm TicketDetail
        {
            get => _ticketDetail;
            set
            {
                _ticketDetail = value;
                OnPropertyChanged(nameof(TicketDetail));
            }
        }

        public string CurrentTicketId
        {
            get => _currentTicketId;
            set
            {
                _currentTicketId = value;
                OnPropertyChanged(nameof(CurrentTicketId));
            }
        }

        /// <summary>
        /// Always the localized Open text, whatever the ticket's actual status.
        /// </summary>
        public string StatusLabel => AppStrings.Open;

        public string ScreenTitle
        {
            get => _screenTitle;
            set
            {
                _screenTitle = value;
                OnPropertyChanged(nameof(ScreenTitle));
            }
        }

        public string PriorityLabel
        {
            get => _priorityLabel;
            set
            {
                _priorityLabel = value;
                OnPropertyChanged(nameof(PriorityLabel));
            }
        }

        public bool IsExpandAttachmentPanel
        {
            get => _isExpandAttachmentPanel;
            set
            {
                _isExpandAttachmentPanel = value;
                OnPropertyChanged(nameof(IsExpandAttachmentPanel));
            }
        }

        public bool IsAttachmentPanelVisible
        {
            get => _isAttachmentPanelVisible;
            set
            {
                _isAttachmentPanelVisible = value;
                OnPropertyChanged(nameof(IsAttachmentPanelVisible));
            }
        }

        public ObservableCollection<AttachmentVm> AttachmentList
        {
            get => _attachmentList;
            set
            {
                _attachmentList = value;
                OnPropertyChanged(nameof(AttachmentList));
            }
        }

        public bool IsCommentPanelVisible
        {
            get => _isCommentPanelVisible;
            set
            {
                _isCommentPanelVisible = value;
                OnPropertyChanged(nameof(IsCommentPanelVisible));
            }
        }

        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                _commentsCount = value;
                OnPropertyChanged(nameof(CommentsCount));
            }
        }

        public bool ShowAddFirstCommentPanel
        {
            get => _showAddFirstCommentPanel;
            set
            {
                _showAddFirstCommentPanel = value;
                OnPropertyChanged(nameof(ShowAddFirstCommentPanel));
            }
        }

        public ObservableCollection<TicketHistoryVm> TimeLogList
        {
            get => _timeLogList;
            set
            {
                _timeLogList = value;
                OnPropertyChanged(nameof(TimeLogList));
            }
        }

        public bool IsExpandTimelogPanel
        {
            get => _isExpandTimelogPanel;
            set
            {
                _isExpandTimelogPanel = value;
                OnPropertyChanged(nameof(IsExpandTimelogPanel));
            }
        }

        public int TimeLogCount
        {
            get => _timeLogCount;
            set
            {
                _timeLogCount = value;
                OnPropertyChanged(nameof(TimeLogCount));
            }
        }

        public string TotalTimeLogged
        {
            get => _totalTimeLogged;
            set
            {
                _totalTimeLogged = value;
                OnPropertyChanged(nameof(TotalTimeLogged));
            }
        }

        public ObservableCollection<FollowerVm> FollowersList
        {
            get => _followersList;
            set
            {
                _followersList = value;
                OnPropertyChanged(nameof(FollowersList));
            }
        }

        public bool IsFollowersPanelVisible => PermissionService.HasTicketAddFollowersPermission();

        public bool IsExpandFollowersPanel
        {
            get => _isExpandFollowersPanel;
            set
            {
                _isExpandFollowersPanel = value;
                OnPropertyChanged(nameof(IsExpandFollowersPanel));
            }
        }

        public int FollowersCount
        {
            get => _followersCount;
            set
            {
                _followersCount = value;
                OnPropertyChanged(nameof(FollowersCount));
            }
        }


        /// <summary>
        /// The ?? binds tighter than the conditional, so a missing ticket or a null IsResponsePhase
        /// is treated as the response phase, as in the next two properties.
        /// </summary>
        public string ResolutionIcon => TicketDetail?.IsResponsePhase ?? true ? "label_respond.png" : "gray_resolve.png";

        public string ResolutionLabel => TicketDetail?.IsResponsePhase ?? true ? AppStrings.RESPONSE_DUE_IN : AppStrings.RESOLUTION_DUE_IN;

        /// <summary>
        /// Shows the response due value during the response phase and the resolution due value
        /// otherwise; either is null when the ticket has no such value.
        /// </summary>
        public string ResponseOrResolutionDate => TicketDetail?.IsResponsePhase ?? true ? TicketDetail?.ResponseDueIn?.ToTicketTimeLogged() : TicketDetail?.ResolutionDueIn?.ToTicketTimeLogged();

        public bool CanSeeResolutionInPanel => PermissionService.HasTicketResolutionViewingDatePermission();

        public string ResolvedIcon => "gray_resolve.png";

        /// <summary>
        /// Null while the ticket has no ResolutionAt value.
        /// </summary>
        public string ResolvedDate => TicketDetail?.ResolutionAt?.ToDateTimeFormat();

        public Color GroupColor
        {
            get => _groupColor;
            set
            {
                _groupColor = value;
                OnPropertyChanged(nameof(GroupColor));
            }
        }

        public string GroupShortName
        {
            get => _groupShortName;
            set
            {
                _groupShortName = value;
                OnPropertyChanged(nameof(GroupShortName));
            }
        }

        public string GroupName
        {
            get => _groupName;
            set
            {
                _groupName = value;
                OnPropertyChanged(nameof(GroupName));
            }
        }

        /// <summary>
        /// The setter stores the raw agent name, but the getter returns it with the localized
        /// prefix; an empty name still yields the prefix and a trailing space.
        /// </summary>
        public string AssignedTo
        {
            get => AppStrings.AssignedTo + " " + _assignedTo;
            set
            {
                _assignedTo = value;
                OnPropertyChanged(nameof(AssignedTo));
            }
        }

        public bool AssignedToVisible
        {
            get => _assignedToVisible;
            set
            {
                _assignedToVisible = value;
                OnPropertyChanged(nameof(AssignedToVisible));
            }
        }

        public string ActionButtonText
        {
            get => _actionButtonText;
            set
            {
                _actionButtonText = value;
                OnPropertyChanged(nameof(ActionButtonText));
            }
        }

        public bool IsTimeLogAvailable => PermissionService.HasTicketTimeLogPermission();

        public bool IsActionPanelOnBottomVisible
        {
            get => _isActionPanelOnBottomVisible;
            set
            {
                _isActionPanelOnBottomVisible = value;
                OnPropertyChanged(nameof(IsActionPanelOnBottomVisible));
            }
        }

        /// <summary>
        /// Setter raises no change notice; the list is read only by TicketHasSameSupportGroup.
        /// </summary>
        public List<SupportGroup> UserSupportGroups
        {
            get => _userSupportGroups;
            set => _userSupportGroups = value;
        }

        public DistributedTaskVm TicketTask
        {
            get => _ticketTask;
            set
            {
                _ticketTask = value;
                OnPropertyChanged(nameof(TicketTask));
            }
        }

        /// <summary>
        /// Opens the linked task detail read-only, passing the ticket's TaskId as navigation data
        /// and the ticket label as the back title.
        /// </summary>
        private async Task OpenTask()
        {
            await NavigationService.OpenAsync<DistributedTaskDetailViewModel>(_ticketDetail.TaskId, (model) =>
            {
                model.BackPageTitle = AppStrings.Ticket;
                model.IsReadOnly = true;
            });
        }


        /// <summary>
        /// The reload flag is set before the service call, so the caller is told to reload even
        /// when resolving does not succeed.
        /// </summary>
        private async Task<bool> ResolveTicket()
        {
            _needToReloadData = true;
            return await TicketService.Resolve(TicketDetail?.Id);
        }

        /// <summary>
        /// The work effort modal is set up to return its value only, starting at and not allowing
        /// less than one minute; the entered value arrives later in OnTimeLogAdded through the
        /// close callback.
        /// </summary>
        private async Task AddTimeLog()
        {
            var model = await NavigationService.OpenModalAsync<ViewModels.Tasks.TaskDetails.WorkEffort.WorkEffortViewModel>(
                    null,
                    (initVm) =>
                    {
                        initVm.JustShouldReturnValue = true;
                        initVm.TimeValue = initVm.MinPossibleTimeValue = 1;
                        initVm.MinValueAlertError = AppStrings.YouMustEnterAtLeastMinute;
                    });

            if (model != null)
            {
                model.OnCloseCallback = OnTimeLogAdded;
                model.BarTitle = AppStrings.EstimatedWorkEffort.ToTitleCase();
            }
        }

        /// <summary>
        /// Only an int result is used; anything below 1 becomes 1 (0 gives 1, 90 stays 90). The
        /// service call is started on the thread pool and not awaited.
        /// </summary>
        private void OnTimeLogAdded(object param)
        {
            if (param is int time)
            {
                var count = Math.Max(time, 1);
                Task.Run(() =>
                {
                    TicketService.AddTimeLog(TicketDetail?.Id, count);
                });
            }
        }

        private async Task FollowTicketBySelf()
        {
            await AddFollowerById(UserProfileService.Profile.Id);
        }

        private async Task UnfollowTicketBySelf()
        {
            await RemoveFollowerById(UserProfileService.Profile.Id);
        }

        /// <summary>
        /// Asks the service for users who may follow this ticket and maps them to FollowerVm; a
        /// result with zero users becomes an empty list.
        /// </summary>
        private async Task<IList<FollowerVm>> LoadFollowers()
        {
            var users = await TicketService.GetPossibleFollowers(TicketDetail?.Id);
            return users?.Count != 0 ? Mapper.Map<IList<User>, IList<FollowerVm>>(users) : new List<FollowerVm>();
        }

        /// <summary>
        /// The selector gets its list from LoadFollowers and hands the picked item to
        /// FollowerForAdding on close.
        /// </summary>
        private async Task AddFollower()
        {
            await NavigationService.OpenModalAsync<ViewModels.Popups.Selectors.CommonItemSelectorViewModel>(new SimpleLocalSearchDataProvider(async (obj) => { return await LoadFollowers(); }),
                (initVm) =>
                {
                    initVm.BarTitle = AppStrings.AddFollower;
                    initVm.OnCloseCallback = (param) => FollowerForAdding(param);
                    initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                });
        }

        /// <summary>
        /// Removes a follower tapped in the list, only after the user confirms the dialog.
        /// </summary>
        private async Task DeleteFollower(object param)
        {
            if (param is FollowerVm follower)
            {
                var answer = await UserDialogs.Instance.ConfirmAsync(AppStrings.YouAreAttemptingToRemoveFollower, AppStrings.AreYouSure, AppStrings.Yes, AppStrings.No);
                if (answer)
                {
                    await RemoveFollowerById(follower.Id.ToString());
                }
            }
        }

        /// <summary>
        /// async void because it is a close callback; anything other than a UserVm is ignored, and
        /// exceptions are logged and rethrown.
        /// </summary>
        private async void FollowerForAdding(object param)
        {
            if (!(param is UserVm follower)) return;

            try
            {
                await AddFollowerById(follower.Id.ToString());
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Profile ids are strings, so the toast text is chosen by comparing the given id with the
        /// signed-in user's id: following oneself gets its own message, anyone else a generic
        /// success.
        /// </summary>
        private async Task AddFollowerById(string followerId)
        {
            await Task.Run(async () =>
            {
                await TicketService.AddFollower(TicketDetail?.Id, followerId);
            });

            if (UserProfileService.Profile.Id.Equals(followerId))
            {
                StringHelper.ToToast(AppStrings.YouAreNowFollowingTicket, ToastNotifier.ToastType.Success);
            }
            else
            {
                StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Success);
            }
        }

        /// <summary>
        /// Collapses the followers panel after removal, then picks the toast the same way as
        /// AddFollowerById.
        /// </summary>
        private async Task RemoveFollowerById(string followerId)
        {
            await Task.Run(async () =>
            {
                await TicketService.DeleteFollower(TicketDetail?.Id, followerId);
            });
            IsExpandFollowersPanel = false;

            if (UserProfileService.Profile.Id.Equals(followerId))
            {
                StringHelper.ToToast(AppStrings.YouAreNolongerFollowingTicket, ToastNotifier.ToastType.Success);
            }
            else
            {
                StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Success);
            }
        }

        /// <summary>
        /// Needs both a support group on the ticket and a loaded profile, since the agent list is
        /// built from the ticket's group and the user's profile.
        /// </summary>
        private async Task AssignToAgent()
        {
            if (TicketDetail?.SupportGroup == null || UserProfileService.Profile == null)
            {
                return;
            }

            await NavigationService.OpenModalAsync<ViewModels.Popups.Selectors.CommonItemSelectorViewModel>(
                new TicketAgentsDataProvider(TicketDetail?.Id, TicketDetail?.SupportGroup?.Id, true, UserProfileService.Profile),
                (initVm) =>
                {
                    initVm.BarTitle = AppStrings.AssignTicket;
                    initVm.OnCloseCallback = (param) => AssignToCurrentAgent(param);
                    initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                });
        }

        /// <summary>
        /// The reload flag is set only after ChangeAgent returns without throwing; a failure shows
        /// an error toast.
        /// </summary>
        private async void AssignToCurrentAgent(object param)
        {
            if (!(param is UserVm agent))
            {
                return;
            }

            try
            {
                await TicketService.ChangeAgent(TicketDetail?.Id, agent.Id.ToString());
                _needToReloadData = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Error);
            }
        }

        /// <summary>
        /// Loads the users who can be requester for this ticket and maps them to UserVm; a result
        /// with zero users becomes an empty list.
        /// </summary>
        private async Task<IList<UserVm>> LoadRequesters()
        {
            var users = await TicketService.GetRequestorsByTicketId(this.TicketDetail?.Id);
            return users?.Count != 0 ? Mapper.Map<IList<User>, IList<UserVm>>(users) : new List<UserVm>();
        }

        private async Task ChangeRequester()
        {
            await NavigationService.OpenModalAsync<ViewModels.Popups.Selectors.CommonItemSelectorViewModel>(new SimpleLocalSearchDataProvider(async (obj) => { return await LoadRequesters(); }),
                (initVm) =>
                {
                    initVm.BarTitle = AppStrings.ChangeRequestor;
                    initVm.OnCloseCallback = (param) => ChangeRequester(param);
                    initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                });
        }

        /// <summary>
        /// The reload flag is set before the service call. After a successful change the selected
        /// user is passed to OnUpdateCallback, if one is set.
        /// </summary>
        private async void ChangeRequester(object param)
        {
            if (!(param is UserVm user))
            {
                return;
            }

            try
            {
                _needToReloadData = true;
                await TicketService.ChangeRequestor(TicketDetail?.Id, user.Id.ToString());
                OnUpdateCallback?.Invoke(param);
                StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Info);
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Groups are looked up by the ticket id and the ticket's location id, narrowed by the
        /// optional filter text.
        /// </summary>
        private async Task<IList<SupportGroupVm>> LoadGroups(string filter = null)
        {
            var groups = await SupportGroupService.GetSupportGroupsForTicket(TicketDetail?.Id, TicketDetail?.Location?.Id, filter);
            return groups?.Count != 0 ? Mapper.Map<IList<SupportGroup>, IList<SupportGroupVm>>(groups) : new List<SupportGroupVm>();
        }

        private async Task ChangeGroup()
        {
            // The search provider passes its call parameters here; when the first one is a string
            // it is used as the filter, otherwise all groups for the ticket are loaded.
            var provider = new SimpleApiSearchDataProvider(async (apiCallParams) =>
            {
                if (apiCallParams.Any() && apiCallParams[0] is string filter)
                {
                    return await LoadGroups(filter);
                }

                return await LoadGroups();
            });
            
            await NavigationService.OpenModalAsync<ViewModels.Popups.Selectors.CommonItemSelectorViewModel>(provider,
                (initVm) =>
                {
                    initVm.BarTitle = AppStrings.SupportGroup;
                    initVm.OnCloseCallback = (param) => ChangeSupportGroupForTicket(param);
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                });
        }

        /// <summary>
        /// The reload flag is set before the call; failures show an error toast instead of
        /// propagating.
        /// </summary>
        private async void ChangeSupportGroupForTicket(object param)
        {
            if (!(param is SupportGroupVm group))
            {
                return;
            }

            try
            {
                _needToReloadData = true;
                await TicketService.ChangeSupportGroup(TicketDetail?.Id, group.Id);
                StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Info);
            }
            catch (Exception e)
            {
                StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Error);
                Console.WriteLine(e);
            }
        }

        /// <summary>
        /// Priority may change only while a ticket exists and is neither Resolved nor Closed.
        /// </summary>
        private bool CanChangePriorityState()
        {
            if (TicketDetail == null)
            {
                return false;
            }

            return TicketDetail.Status != TicketStatusVm.Resolved && TicketDetail.Status != TicketStatusVm.Closed;
        }

        /// <summary>
        /// The priority list is fixed, so search is turned off in the selector.
        /// </summary>
        private async Task ChangePriority()
        {
            await NavigationService.OpenModalAsync<ViewModels.Popups.Selectors.CommonItemSelectorViewModel>(
                new TicketPriorityDataProvider(),
                (initVm) =>
                {
                    initVm.BarTitle = AppStrings.ChangePriority;
                    initVm.OnCloseCallback = (param) => ChangePriorityCallback(param);
                    initVm.EmptyListPlaceholder = AppStrings.NoDataFound;
                    initVm.SearchEnabled = false;
                });
        }

        private async void ChangePriorityCallback(object param)
        {
            if (!(param is TicketPriorityVM model))
            {
                return;
            }

            try
            {
                // The priority enum is sent as its numeric value in text form, for example an enum
                // value of 2 becomes "2".
                await TicketService.ChangePriority(TicketDetail?.Id, ((int)model.Priority).ToString());
                _needToReloadData = true;
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Error);
            }
        }

        /// <summary>
        /// IsLoading wraps the call and is cleared in finally whatever the outcome.
        /// </summary>
        private async Task Resume()
        {
            try
            {
                IsLoading = true;
                _needToReloadData = true;
                await TicketService.Resume(TicketDetail?.Id);
                StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Info);
            }
            catch (Exception e)
            {
                StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Error);
                Console.WriteLine(e);
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task Waiting()
        {
            try
            {
                IsLoading = true;
                // Cancelling the confirmation returns early without setting the reload flag;
                // finally still clears IsLoading.
                var confirm = await UserDialogs.Instance.ConfirmAsync(AppStrings.ChangeStatusToWaiting, AppStrings.AreYouSure, AppStrings.Ok, AppStrings.Cancel);
                if (!confirm)
                {
                    return;
                }
                _needToReloadData = true;
                await TicketService.Wait(TicketDetail?.Id);
                StringHelper.ToToast(AppStrings.Successful, ToastNotifier.ToastType.Info);
            }
            catch (Exception e)
            {
                StringHelper.ToToast(AppStrings.Error, ToastNotifier.ToastType.Error);
                Console.WriteLine(e);
            }
            finally
            {
                IsLoading = false;
            }
        }

        /// <summary>
        /// Maps the status to a bottom button: New, Open and Reopened go through the open-state
        /// rules, Resolved offers Reopen, Closed hides the panel. Any other status is only logged,
        /// leaving the panel as it was.
        /// </summary>
        private void SetupTicketState()
        {
            if (TicketDetail == null)
            {
                return;
            }

            switch (TicketDetail.Status)
            {
                case TicketStatusVm.New:
                case TicketStatusVm.Open:
                case TicketStatusVm.Reopened:
                    TicketStatusActionsOpen();
                    break;
                case TicketStatusVm.Resolved:
                    TicketStatusActionsResolved();
                    break;
                case TicketStatusVm.Closed:
                    TicketStatusActionClosed();
                    break;
                default:
                    Console.WriteLine($"Ticket with ID = {TicketDetail?.Id} has status {TicketDetail?.Status}");
                    break;

            }
        }

        /// <summary>
        /// Rules are tried in order and the first that applies wins. Example: the user is not the
        /// requester, the ticket has no agent and belongs to one of the user's groups; neither
        /// helper matches, so with the change-assignee permission the Assign button is shown,
        /// without it the panel is hidden.
        /// </summary>
        private void TicketStatusActionsOpen()
        {
            if (ProcessedForTicketAgentAndRequester())
            {
                return;
            }

            if (ProcessedForTicketRequester())
            {
                return;
            }


            if (TicketHasAgent())
            {
                if (!PermissionService.HasTicketResolvingPermission())
                {
                    IsActionPanelOnBottomVisible = false;
                    return;
                }

                PrepareBottomActionButton(BottomButtonActionType.Resolve);
            }
            else
            {
                if (!PermissionService.HasTicketChangeAssigneePermission())
                {
                    IsActionPanelOnBottomVisible = false;
                    return;
                }

                PrepareBottomActionButton(BottomButtonActionType.Assign);
            }

            IsActionPanelOnBottomVisible = true;
        }

        /// <summary>
        /// Reopen is offered for every resolved ticket, with no permission check here.
        /// </summary>
        private void TicketStatusActionsResolved()
        {
            PrepareBottomActionButton(BottomButtonActionType.Reopen);
            IsActionPanelOnBottomVisible = true;
        }

        private void TicketStatusActionClosed()
        {
            IsActionPanelOnBottomVisible = false;
        }

        /// <summary>
        /// Covers only tickets without an agent: the requester gets Assign when the ticket is in
        /// one of their groups and Resolve when it is not; anyone else gets Assign when the ticket
        /// is outside their groups. Returns false for tickets with an agent and for a non-requester
        /// whose group owns the ticket.
        /// </summary>
        private bool ProcessedForTicketAgentAndRequester()
        {
            if (UserAndRequesterOnePerson() && !TicketHasAgent() && TicketHasSameSupportGroup())
            {
                PrepareBottomActionButton(BottomButtonActionType.Assign);
                IsActionPanelOnBottomVisible = true;
                return true;
            }

            if (UserAndRequesterOnePerson() && !TicketHasAgent() && !TicketHasSameSupportGroup())
            {
                PrepareBottomActionButton(BottomButtonActionType.Resolve);
                IsActionPanelOnBottomVisible = true;
                return true;
            }

            if (!UserAndRequesterOnePerson() && !TicketHasAgent() && !TicketHasSameSupportGroup())
            {
                PrepareBottomActionButton(BottomButtonActionType.Assign);
                IsActionPanelOnBottomVisible = true;
                return true;
            }

            return false;
        }

        /// <summary>
        /// Behind the UT500 permission: with UT1300, the same location as the requester and an
        /// assigned agent, Resolve is shown; otherwise the requester still gets Resolve. Returns
        /// false when neither applies.
        /// </summary>
        private bool ProcessedForTicketRequester()
        {
            if (PermissionService.HasUT500Permission())
            {
                if (PermissionService.HasUT1300Permission() && UserAndRequesterFromSameLocation() && TicketHasAgent())
                {
                    PrepareBottomActionButton(BottomButtonActionType.Resolve);
                    IsActionPanelOnBottomVisible = true;
                    return true;
                }

                if (UserAndRequesterOnePerson())
                {
                    PrepareBottomActionButton(BottomButtonActionType.Resolve);
                    IsActionPanelOnBottomVisible = true;
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// The requester id is compared as a string with the profile id; a missing profile, ticket
        /// or requester gives false.
        /// </summary>
        private bool UserAndRequesterOnePerson()
        {
            return (UserProfileService.Profile?.Id.Equals(TicketDetail?.Requester?.Id.ToString()) ?? false);
        }

        /// <summary>
        /// Compares the profile's login location id with the ticket's requester location id; any
        /// missing part gives false.
        /// </summary>
        private bool UserAndRequesterFromSameLocation()
        {
            return UserProfileService.Profile?.LoginLocation?.Id.Equals(TicketDetail?.RequesterLocation?.Id) ?? false;
        }

        /// <summary>
        /// Uses the constructor snapshot of the user's groups; a ticket without a support group
        /// matches none of them.
        /// </summary>
        private bool TicketHasSameSupportGroup()
        {
            if (TicketDetail == null)
            {
                return false;
            }

            return UserSupportGroups.Any(group => group.Id.Equals(TicketDetail?.SupportGroup?.Id));
        }

        /// <summary>
        /// An agent counts only with an id above zero; a missing ticket or agent makes the lifted
        /// comparison false.
        /// </summary>
        private bool TicketHasAgent()
        {
            return TicketDetail?.Agent?.Id > 0;
        }

        /// <summary>
        /// Sets both the label and the delegate that MakeTicketAction runs, so the two always
        /// describe the same action.
        /// </summary>
        private void PrepareBottomActionButton(BottomButtonActionType action)
        {
            switch (action)
            {
                case BottomButtonActionType.Assign:
                    ActionButtonText = AppStrings.AssignTicket;
                    _statusButtonAction = async () =>
                    {
                        await AssignToAgent();
                        Console.WriteLine("Assign Ticket");
                    };
                    break;
                case BottomButtonActionType.Resolve:
                    ActionButtonText = AppStrings.ResolveTicket;
                    // The page closes with the reload flag only when the service reports the
                    // ticket as resolved; otherwise the page stays open.
                    _statusButtonAction = async () =>
                    {
                        var resolved = await ResolveTicket();
                        if (resolved)
                        {
                            await NavigationService.CloseAsync(this, true);
                        }
                        Console.WriteLine("Resolve Ticket");
                    };
                    break;
                case BottomButtonActionType.Reopen:
                    ActionButtonText = AppStrings.ReopenTicket;
                    // The reload flag is set after the reopen call, so it stays unset if that call
                    // throws.
                    _statusButtonAction = async () =>
                    {
                        await TicketService.Reopen(TicketDetail?.Id);
                        Console.WriteLine("Reopen Ticket");
                        _needToReloadData = true;
                    };
                    break;
            }
        }

        /// <summary>
        /// Runs the delegate chosen for the current ticket state; before any state has prepared a
        /// button the delegate is null and nothing happens.
        /// </summary>
        private async Task MakeTicketAction()
        {
            var action = _statusButtonAction?.Invoke();
            if (action != null)
            {
                await action;
            }
        }
    }
}
