/*
 * Drives a detail screen for one distributed task. It takes the task id from the navigation data
 * and subscribes through the service locator to change feeds for the task, its requirements,
 * subtasks, attachments and ticket comments. It rebuilds its bindable properties whenever one of
 * those feeds fires. OnDistributedTaskChanged is the hub: it merges the incoming task into
 * TaskDetail, may close or pop the page when the status changes, recomputes the open and editable
 * flags on the main thread, rebuilds the toolbar, and on its first run starts the subtask,
 * attachment and ticket subscriptions. Actions such as completing, reopening, marking N/A or
 * reassigning call services without editing TaskDetail directly, so the screen changes when the
 * subscriptions report back. Initialize must run before OnInitialized so that the task id exists
 * when the subscriptions are keyed.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;

using AutoMapper;
using Syncfusion.ListView.XForms;
using ZennoVex.Converters;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Export;
using ZennoVex.ViewModels.QuickWalks.Summary;
using ZennoVex.ViewModels.Tasks.DistributedTasks.SubtaskDetail;
using ZennoVex.ViewModels.Tasks.TaskDetails.Rating;
using ZennoVex.ViewModels.Tasks.TaskDetails.WorkEffort;
using ZennoVex.ViewModels.CustomForms.Viewer;
using ZennoVex.ViewModels.StoreVisits.Summary;
using Xamarin.Forms;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Models.UserProfile;
using ZennoVex.Modules.ExportModule;
using ZennoVex.Modules.ExportModule.Models;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider.Distributed;
using ZennoVex.Modules.TaskModule;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Models.StoreVisits;
using Splat;
using ZennoVex.Models.CustomForms;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Comments;
using ZennoVex.ViewModels.Comments.NewComment;
using ZennoVex.Services.App.Models.Tickets;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail.TicketIntegration;
using ZennoVex.Providers;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskFullDetail;
using ZennoVex.ViewModels.FileUpload;
using Acr.UserDialogs;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.Services.Utilities.Device;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail
{
    /// <summary>
    /// SubscribeOnTaskUpdates, SynchronizeTask and TaskCanBeCompleted are virtual, so a subclass
    /// can change how the task is fetched and when it counts as completable while reusing the rest
    /// of this flow.
    /// </summary>
    public class DistributedTaskDetailViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Each of these service properties asks Splat's Locator.Current on every access, so this
        /// class keeps no reference of its own to any service.
        /// </summary>
        protected ITaskModule TaskModule => Locator.Current.GetService<ITaskModule>();

        protected IDistributedTaskService DistributedTaskService =>
            Locator.Current.GetService<IDistributedTaskService>();

        private IAttachmentService AttachmentService =>
            Locator.Current.GetService<IAttachmentService>();

        private ISubtaskService SubtaskService =>
            Locator.Current.GetService<ISubtaskService>();

        private IRequirementService RequirementService =>
            Locator.Current.GetService<IRequirementService>();

        /// <summary>
        /// Starts as the AppStrings.Location label and is overwritten by
        /// SetupDistributedTaskDetailsProperties with the task location's name, which can be null
        /// when the task has no location.
        /// </summary>
        private string _location = AppStrings.Location;
        protected IStoreVisitService StoreVisitService =>
            Locator.Current.GetService<IStoreVisitService>();

        private IQuickTaskService QuickTaskService =>
            Locator.Current.GetService<IQuickTaskService>();
        private IQuickWalkService QuickWalkService =>
            Locator.Current.GetService<IQuickWalkService>();

        private IUserService UserService =>
            Locator.Current.GetService<IUserService>();

        private ITicketService TicketsService =>
            Locator.Current.GetService<ITicketService>();

        private ICommentService CommentService =>
            Locator.Current.GetService<ICommentService>();

        private string _subtaskPanelDescription = String.Empty;
        private ObservableCollection<SubtaskVm> _subtaskList = new ObservableCollection<SubtaskVm>();

        private string _requirementPanelDescription = string.Empty;
        private ObservableCollection<RequirementVm> _requirements = new ObservableCollection<RequirementVm>();

        private ObservableCollection<AttachmentVm> _attachmentList = new ObservableCollection<AttachmentVm>();
        /// <summary>
        /// Invoked whenever the task's status or assignee changes, when the comments page closes,
        /// on reload and on a TaskDeleted API error; Dispose clears it.
        /// </summary>
        public Action OnTaskUpdated;
        /// <summary>
        /// Receives the task Id only after both the remote and the local delete have succeeded in
        /// DeleteTask.
        /// </summary>
        public Action<string> OnTaskDeleted;
        private string _assignedTo = String.Empty;
        private string _description = String.Empty;
        /// <summary>
        /// Makes the subtask, attachment and ticket subscriptions in OnDistributedTaskChanged
        /// happen once per Initialize; Initialize resets it to false.
        /// </summary>
        private bool _additionalDataSubscribed;
        /// <summary>
        /// Set once the first file-upload requirement has subscribed to its attachments. Nothing in
        /// this class sets it back, so later file-upload requirement instances share that first
        /// instance's Attachments list.
        /// </summary>
        private bool _isRequirementAttachmentsSubscribed;
        /// <summary>
        /// The file-upload requirement whose Attachments list OnRequirementAttachmentsChanged
        /// replaces when the attachment feed fires.
        /// </summary>
        private FileUploadRequirementVm _fileUploadRequirement;
        private bool _isReadOnly;
        private int _ticketCommentsCount;
        /// <summary>
        /// Set after SubscribeOnTicketUpdates has subscribed and synced, so neither
        /// OnDistributedTaskChanged nor the ask-question close callback subscribes a second time.
        /// </summary>
        private bool isTicketSubscribed;
        /// <summary>
        /// Stops OnSubtasksChanged from starting a second reopen flow while one is running; the
        /// reopen comment page's close callback clears it.
        /// </summary>
        private bool isReopening;

        public DistributedTaskDetailViewModel()
        {
            BackPageTitle = AppStrings.Tasks;

            // Each pair names a computed property first and a property it reads second. For
            // example, CanBeCompleted reads IsLoading, IsOpened and IsCanBeChanged through
            // TaskCanBeCompleted, so it is paired with each of them.
            this.RedeliverPropertyChanges(nameof(CanBeCompleted), nameof(IsLoading));
            this.RedeliverPropertyChanges(nameof(CanBeCompleted), nameof(IsOpened));
            this.RedeliverPropertyChanges(nameof(CanBeCompleted), nameof(IsCanBeChanged));
            this.RedeliverPropertyChanges(nameof(GetTaskStatusIcon), nameof(IsCanBeChanged));
            this.RedeliverPropertyChanges(nameof(IsTicketCreated), nameof(TaskDetail));
            this.RedeliverPropertyChanges(nameof(TicketTitle), nameof(TaskDetail));
            this.RedeliverPropertyChanges(nameof(IsTicketPanelVisible), nameof(TaskDetail));
            this.RedeliverPropertyChanges(nameof(GetTaskStatusIcon), nameof(TaskDetail));
        }

        public override void Dispose()
        {
            // Drops the callbacks that other screens assigned; later calls go through ?.Invoke and
            // do nothing.
            OnTaskUpdated = null;
            OnWarningHandler = null;
            base.Dispose();
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // Reset so that a re-initialised instance subscribes again to subtasks, attachments
            // and the ticket on its next task update.
            _additionalDataSubscribed = false;
            // Listening on all five services lets OnApiStateChanged react to a TaskDeleted error
            // from any of them, not only from the task service.
            AddApiStateListenerToService(DistributedTaskService);
            AddApiStateListenerToService(AttachmentService);
            AddApiStateListenerToService(SubtaskService);
            AddApiStateListenerToService(RequirementService);
            AddApiStateListenerToService(TicketsService);
            // A long id such as 42 is stored as the string "42". A string is stored as it is, and
            // any other type leaves _currentTaskId unchanged.
            if (navigationData is long param)
            {
                _currentTaskId = param.ToString();
            }
            else if (navigationData is string taskId)
            {
                _currentTaskId = taskId;
            }
            // Handles the base class's warnings through WarningHandler; Dispose sets it back to
            // null.
            OnWarningHandler = WarningHandler;
        }

        public override void OnInitialized()
        {
            base.OnInitialized();
            // Both subscriptions are keyed by _currentTaskId. When no id was passed, only the task
            // subscription is skipped; the requirement subscription is still made with a null key.
            SubscribeOnTaskUpdates();
            this.SubscribeOnList<Requirement, RequirementVm>(RequirementService, OnRequirementsChanged, _currentTaskId, RequirementService.RequirementsByTaskId);
        }

        public override async Task LoadData()
        {
            // The panels are collapsed before the sync, so the refreshed data appears with them
            // closed; the synced task reaches the screen through OnDistributedTaskChanged, not
            // through a return value.
            await base.LoadData();
            IsAttachmentPanelExpanded = false;
            IsExpandRequirementPanel = false;
            await SynchronizeTask();
        }

        protected virtual void SubscribeOnTaskUpdates()
        {
            // Without an id there is nothing to key the subscription on, so no task updates will
            // arrive.
            if (CurrentTaskId != null)
            {
                this.Subscribe<DistributedTask, DistributedTaskVm>(DistributedTaskService, OnDistributedTaskChanged, _currentTaskId);
            }
        }

        protected virtual async Task SynchronizeTask()
        {
            // Awaits only the refresh request; the resulting task arrives later through the
            // subscription made in SubscribeOnTaskUpdates.
            await DistributedTaskService.SynchronizeAsync(CurrentTaskId);
        }

        /// <summary>
        /// Handles each task update from the feed. It is async void, so callers cannot await it and
        /// exceptions outside the try block are not caught here.
        /// </summary>
        protected async void OnDistributedTaskChanged(DistributedTaskVm taskItem)
        {
            if (taskItem == null)
                return;
            // Runs before anything is posted to the main thread, so TaskDetail is already set when
            // the subscription code below reads TaskDetail.Id and Parent.
            InvalidateState(taskItem);

            // The UI block is queued, and this method goes on at once to subscribe and sync. The
            // flags set inside the block may therefore be updated after those calls start.
            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    CurrentTaskId = taskItem.Id;
                    IsAttachmentPanelExpanded = false;
                    SetupAssignToUser();
                    SetupDistributedTaskDetailsProperties();
                    // For example, a NotComplete, non-local task whose parent is Distributed gets
                    // IsCompleted false, IsOpened true and IsCanBeChanged true. A ForceClosed
                    // task, or one whose parent is Closed, gets IsCanBeChanged false.
                    IsCompleted = TaskDetail.Status == DistributedTaskStatusVm.Complete;
                    IsOpened = TaskDetail.Status == DistributedTaskStatusVm.NotComplete && !TaskDetail.IsLocal;
                    IsCanBeChanged = TaskDetail.Status != DistributedTaskStatusVm.ForceClosed &&
                                     !(TaskDetail.Parent.Status == CorporateTaskStatusVm.Closed);
                    // Reapplies edit rights to the requirements already merged, because IsOpened
                    // and IsCanBeChanged may have just changed.
                    SetupRequirements(Requirements);
                    // The quick-walk and store-visit links depend on both the task type and the
                    // user's permissions; OpenQuickWalk and OpenStoreVisit check these flags again
                    // before navigating.
                    CanOpenQuickWalk = TaskDetail.IsQuickWalkTask && PermissionService.HasUT810Permission();
                    CanOpenStoreVisit = TaskDetail.IsStoreVisitTask && PermissionService.HasUT800Permission() && PermissionService.HasStoreVisitConductorOrReceiverPermission();
                    IsCachedDataAvailable = true;
                    await SetupToolBar();
                }
                catch (Exception e)
                {
                    // An exception here is tracked and swallowed, so the flags after the failing
                    // line keep their previous values until the next update.
                    e.TrackError();
                }
            });
            if (_additionalDataSubscribed == false)
            {
                _additionalDataSubscribed = true;
                // Subtasks are keyed by the distributed task's Id, but attachments use the parent
                // corporate task's UniqueGuid, matching the CorporateTask type that
                // SynchronizeAttachments requests.
                this.SubscribeOnList<Subtask, SubtaskVm>(SubtaskService, OnSubtasksChanged, TaskDetail.Id,
                    SubtaskService.SubtasksByTaskId);
                this.SubscribeOnList<Attachment, AttachmentVm>(AttachmentService, OnAttachmentsChanged,
                    TaskDetail.Parent?.UniqueGuid, AttachmentService.AttachmentsByOwningEntityId);
                // The ticket feed is subscribed only when a ticket already exists; OpenTicket
                // subscribes later if the user creates one.
                if (TaskDetail?.TicketId > 0 && !isTicketSubscribed)
                {
                    await SubscribeOnTicketUpdates();
                }
            }
            // Runs on every task update, not only the first, so subtasks and attachments are
            // refetched each time the task changes.
            await SubtaskService.SynchronizeAllAsync(TaskDetail?.Id);
            await SynchronizeAttachments();
        }

        private async void WarningHandler()
        {
            // Only Forbidden warnings get a response; any other warning type is ignored here.
            if (WarningType == WarningTypes.Forbidden)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.YouDoNotHavePermissionsToViewThis, AppStrings.Error, AppStrings.OK);

                // In landscape mode the alert is shown but the page stays open.
                if (!DeviceService.IsLandscapeMode)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        // The service's API state is reset before closing, and both steps run
                        // together on the main thread.
                        DistributedTaskService.ResetApiState();
                        await NavigationService.CloseAsync(this);
                    });
                }
            }
        }

        private async Task SubscribeOnTicketUpdates()
        {
            // The feed is keyed by the ticket id and CommentType.Ticket's ordinal, both passed as
            // strings, and the sync below uses the same ticket id.
            this.SubscribeOnList<Comment, CommentVm>(CommentService, OnCommentsChanged, CommentService.CommentsByOwningEntityIdAndType, false, TaskDetail.TicketId.ToString(),
                CommentType.Ticket.Ordinal().ToString());
            await CommentService.SynchronizeAll(TaskDetail.TicketId.ToString(), CommentType.Ticket, string.Empty);
            isTicketSubscribed = true;
        }

        private void OnCommentsChanged(IList<CommentVm> comments)
        {
            TicketComments = comments;
            // A null list counts as zero comments.
            TicketCommentsCount = comments?.Count ?? 0;
        }

        private async Task SynchronizeAttachments()
        {
            // Nothing is synced until the first task update has set TaskDetail.
            if (TaskDetail == null)
                return;
            // Attachments are requested in the parent task's primary language, which
            // UserProfileService resolves from the parent's language id.
            var taskLanguage = UserProfileService.GetLanguage(TaskDetail?.Parent?.PrimaryLanguageId);
            await AttachmentService.SynchronizeAllAsync(AttachmentType.CorporateTask, TaskDetail?.Parent?.UniqueGuid,
                primaryLanguage: taskLanguage);
        }

        /// <summary>
        /// Compares the incoming task with the current one and reacts to status or assignee changes
        /// before copying the new values in. A change to any other field skips the reaction but is
        /// still copied.
        /// </summary>
        private void InvalidateState(DistributedTaskVm newItem)
        {
            if (TaskDetail != null)
            {
                // Only status and assigned user id count as a state change. For example, a new
                // title with the same status and assignee makes isSameState true.
                var isSameState = newItem.Status == TaskDetail.Status &&
                                  newItem.AssignedUser?.Id == TaskDetail.AssignedUser?.Id;
                if (!isSameState)
                {
                    // The parent's status changed to something other than Reopened or Distributed,
                    // for example Closed, so the whole stack goes back to the master root.
                    if (TaskDetail.Parent?.Status != newItem.Parent?.Status &&
                        newItem.Parent?.Status != CorporateTaskStatusVm.Reopened &&
                        newItem.Parent?.Status != CorporateTaskStatusVm.Distributed)
                    {
                        OnTaskUpdated?.Invoke();
                        Device.BeginInvokeOnMainThread(async () => { await NavigationService.GoToRoot(NavigationStack.Master); });
                    }
                    else if (newItem.Status == DistributedTaskStatusVm.Complete ||
                             newItem.Status == DistributedTaskStatusVm.ForceClosed ||
                             newItem.Status == DistributedTaskStatusVm.NA)
                    {
                        OnTaskUpdated?.Invoke();
                        if (!DeviceService.IsLandscapeTabletMode)
                        {
                            Device.BeginInvokeOnMainThread(async () =>
                                await NavigationService.CloseAsync(this, true));
                        }
                    }
                    else
                    {
                        OnTaskUpdated?.Invoke();
                    }
                }
            }
            // The first update installs the object, and the setter raises its dependent
            // notifications. Later updates copy into the same instance, so existing bindings to it
            // stay attached.
            if (TaskDetail == null)
                TaskDetail = newItem;
            else
                TaskDetail.CopyPropertiesFrom(newItem);

            // The setter does not run after the first update, so these two are raised by hand.
            // Other setter dependents such as TypeTaskName are refreshed only through
            // RedeliverPropertyChanges pairs or on the first update.
            OnPropertyChanged(nameof(TaskDetail));
            OnPropertyChanged(nameof(CanBeCompleted));

            Device.BeginInvokeOnMainThread(async () =>
            {
                // Description is copied 300 ms later on the main thread, from whatever _taskDetail
                // holds by then, so it lags the other fields by that delay.
                await Task.Delay(300);
                Description = _taskDetail?.Description;
            });
        }

        protected void ReloadData()
        {
            OnTaskUpdated?.Invoke();
            // Task.Run returns at once, so ReloadData does not wait for LoadData to finish.
            Task.Run(LoadData);
        }

        private void SetupAssignToUser()
        {
            // The assigned user's name wins over the role's name. If both are missing or empty,
            // AssignedTo keeps its previous text.
            string assigneeName = TaskDetail.AssignedUser != null ? TaskDetail.AssignedUser.Name : TaskDetail.AssignedRole?.Name;
            if (!string.IsNullOrEmpty(assigneeName))
            {
                // For example, with no user and a role named R, the text is AppStrings.AssignedTo,
                // a space, then R.
                AssignedTo = AppStrings.AssignedTo + " " + assigneeName;
            }
        }

        private void SetupDistributedTaskDetailsProperties()
        {
            // Posted again even when the caller is already on the main thread, so these values are
            // set after the caller's current block has finished.
            Device.BeginInvokeOnMainThread(() =>
            {
                Location = TaskDetail?.Location?.Name;
                CommentsCount = TaskDetail?.CommentsCount ?? 0;
                IsCommentPanelExpanded = false;
            });
        }

        public override Task SetupToolBar()
        {
            // The toolbar is rebuilt from scratch each time. Read-only, not yet loaded or local
            // tasks get no buttons at all.
            ToolbarItems.Clear();
            if (IsReadOnly || TaskDetail == null || TaskDetail.IsLocal) return Task.CompletedTask;

            var export = new ToolbarButtonItem
            {
                Source = "bar_icon_export.png",
                OnTap = OpenExportOptions,
                ItemAutomationId = "ToolbarButtonItemExport",
                ItemAutomationName = AppStrings.Export,
            };
            ToolbarItems.Add(export);
            // Labels for the overflow menu; HandleActionSheet matches the chosen label against
            // these same AppStrings values.
            var actions = new List<string>();

            // Reopen is offered only for tasks that are no longer open, still changeable, and
            // reopenable as a quick task or with advanced reopen permission.
            if (!IsOpened && IsCanBeChanged && IsCanBeReopened)
                actions.Add(AppStrings.ReopenTask);

            if (IsOpened && IsCanBeChanged)
            {

                if (!IsCommunicationTask)
                {
                    // The reassign button appears only for location-distributed tasks that have an
                    // assigned role, and not for communication tasks.
                    if (TaskDetail.Parent?.DistributionScope == DistributionTypeVm.Location &&
                        TaskDetail.AssignedRole != null )
                    {
                        var edit = new ToolbarButtonItem
                        {
                            Source = "bar_icon_user.png",
                            OnTap = OnEditClick,
                            ItemAutomationId = "ToolbarButtonItemUser",
                            ItemAutomationName = AppStrings.Users,
                        };
                        ToolbarItems.Add(edit);
                    }
                }
                if (TaskDetail.Status != DistributedTaskStatusVm.NA && IsCanBeChanged && UserProfileService.Settings.UserSettings.AllowMarkNa && TaskDetail.AssignedRole != null)
                    actions.Add(AppStrings.MarkTaskAsNA);

                // For example, with an open subtask whose role allows status changes, "mark all
                // complete" is added. If any distinct role fails the permission check, it is left
                // out.
                if (SubtaskList.FirstOrDefault(p => p.IsCompleted == false) != null)
                {
                    // Roles are deduplicated by Id, so subtasks with no role share one null key.
                    // Each remaining role is mapped to a Role with AutoMapper and checked.
                    if (EnumExtensions.DistinctBy(SubtaskList.Select(x => x.Role).ToArray(), x => x?.Id)
                        .All(x => PermissionService.HasSubtaskChangeStatusPermission(Mapper.Map<RoleVm, Role>(x))))
                        actions.Add(AppStrings.MarkAllSubtasksComplete);
                }
            }
            if (CanDelete)
            {
                // Delete is offered only to the quick task's creator with delete permission, and
                // only when the parent has no assigned role.
                if (TaskDetail?.Parent?.AssignedRole == null)
                {
                    actions.Add(AppStrings.DeleteQuickTask);
                }
            }
            // With no menu actions, only the export button, and maybe the reassign button, remain.
            if (actions.Count == 0) return Task.CompletedTask;
            var actionSheet = new ToolbarButtonItem
            {
                Source = "bar_icon_menu.png",
                OnTap = async () =>
                {                  
                    // The actions list is captured by this closure, so the menu shows the options
                    // from the last rebuild. Choosing Cancel returns a label that
                    // HandleActionSheet does not match, so nothing happens.
                    var option = await UserDialogs.Instance.ActionSheetAsync(AppStrings.TaskOptions, AppStrings.Cancel, null, null, actions.ToArray());
                    await HandleActionSheet(option);
                },
                ItemAutomationId = "ToolbarButtonItemMore",
                ItemAutomationName = AppStrings.More,
            };               
            ToolbarItems.Add(actionSheet);
            return Task.CompletedTask;
        }

        private async Task HandleActionSheet(string action)
        {
            // Relies on the AppStrings labels being distinct; two equal labels would always take
            // the first matching branch.
            if (action == AppStrings.MarkTaskAsNA)
                await MarkAsNaTask();
            else if (action == AppStrings.MarkAllSubtasksComplete)
                await MarkAllSubtasksComplete();
            else if (action == AppStrings.ReopenTask)
                await ReopenTask();
            else if (action == AppStrings.DeleteQuickTask)
            {
                await DeleteTask();
            }
        }

        public async Task MarkAsNaTask()
        {
            // Sends the NA status without asking for confirmation; the new status returns through
            // the task feed.
            await DistributedTaskService.ChangeStatus(TaskDetail.Id, DistributedTaskStatus.NA);
        }
        public async Task DeleteTask()
        {
            try
            {
                var confirm = await UserDialogs.Instance.ConfirmAsync(AppStrings.DeleteTaskWarning,
                    AppStrings.DeleteQuickTask, AppStrings.OK, AppStrings.Cancel);
                if (confirm)
                {
                    IsLoading = true;
                    // The local copy is removed only after the server confirms the delete. On
                    // failure an error toast appears and the page stays open.
                    if (await DistributedTaskService.DeleteRemote(TaskDetail.Id))
                    {
                        await DistributedTaskService.DeleteLocal(TaskDetail.Id);
                        OnTaskDeleted?.Invoke(TaskDetail.Id);
                        AppStrings.DeleteTaskSuccess.ToToast(ToastNotifier.ToastType.Success);
                        await NavigationService.CloseAsync(this, true);
                    }
                    else
                    {
                        AppStrings.DeleleTaskFailure.ToToast(ToastNotifier.ToastType.Error);
                    }
                }
            }
            finally
            {
                // Runs on cancel, failure and exceptions alike, so the loading flag does not stay
                // set.
                IsLoading = false;
            }
        }
        private async Task MarkAllSubtasksComplete()
        {
            bool confirm = await UserDialogs.Instance.ConfirmAsync(AppStrings.MarkAllSubtasksCompleteConfirmation, AppStrings.AreYouSure, AppStrings.OK, AppStrings.Cancel);
            if (!confirm) return;
            // Sends the ids of every subtask in the list, including ones already completed, in a
            // single call.
            await SubtaskService.ChangeStatus(SubtaskStatus.Closed, false, SubtaskList.Select(x => x.Id).ToArray());
        }

        protected virtual bool TaskCanBeCompleted()
        {
            // Read only task can not be completed
            if (IsLoading || TaskDetail == null || IsReadOnly || TaskDetail.IsLocal)
                return false;
            if (!IsOpened || !IsCanBeChanged)
                return false;
            // With neither requirements nor subtasks, an open, changeable task can be completed at
            // once. For example, two subtasks both completed and one optional requirement left
            // incomplete still return true.
            if (Requirements.Count > 0 || SubtaskList.Count > 0)
            {
                if (!CheckRequirementsCompleted() ||
                    !CheckSubtasksCompleted()) return false;
            }
            return true;
        }

        private bool CanReopen()
        {
            // Quick tasks can be reopened by anyone who sees them; other tasks need the advanced
            // reopen permission.
            return (TaskDetail?.Parent.IsQuickTask ?? false) || PermissionService.HasAdvancedTaskReopenPermissions();
        }

        private Task Complete()
        {
            // The same preconditions as TaskCanBeCompleted, apart from loading and local state,
            // are checked again here because the command can run even when the button state is
            // stale.
            if (!IsOpened || !IsCanBeChanged || IsReadOnly) return Task.CompletedTask;
            if (Requirements.Count == 0 && SubtaskList.Count == 0)
            {
                CompleteTask();
            }
            else if (!CheckRequirementsCompleted() && !CheckSubtasksCompleted())
            {
                UserDialogs.Instance.AlertAsync(AppStrings.AlertSubtasksAndRequirementIcomplete, AppStrings.Error, AppStrings.OK);
            }
            else if (!CheckRequirementsCompleted())
            {
                UserDialogs.Instance.AlertAsync(AppStrings.AlertRequirementsIncomplete, AppStrings.Error, AppStrings.OK);
            }
            else if (!CheckSubtasksCompleted())
            {
                UserDialogs.Instance.AlertAsync(AppStrings.AlertSubtasksIncomplete, AppStrings.Error, AppStrings.OK);
            }
            else
            {
                CompleteTask();
            }
            return Task.CompletedTask;
        }

        public async Task CompleteTask()
        {
            // Only asks the service to change the status; IsCompleted and the toolbar update when
            // the task feed delivers the new status.
            await DistributedTaskService.ChangeStatus(TaskDetail.Id, DistributedTaskStatus.Complete);
        }

        private async Task ReopenTask()
        {
            // Without a parent there is nothing to reopen.
            if (TaskDetail?.Parent == null) return;
            // Location tasks, which have a role, look up the LocationTaskReopened setting, and
            // quick tasks look up QuickTaskReopened. Notification is offered when any matching
            // setting is enabled.
            var isNotificationAvailable = TaskDetail.AssignedRole != null ? UserProfileService.Settings.NotificationsSettings.Where(x => x.NotificationType == NotificationType.LocationTaskReopened).Any(x => x.IsEnable) : 
                UserProfileService.Settings.NotificationsSettings.Where(x => x.NotificationType == NotificationType.QuickTaskReopened).Any(x => x.IsEnable);
            if (UserProfileService.Settings.UserSettings.AllowCommentsForTasks)
            {
                // When comments are allowed, the reopen goes through a comment page that does not
                // send the comment itself. CommentCreated receives it and performs the status
                // change.
                var opened = await NavigationService.OpenModalAsync<NewCommentViewModel>(null, initVm =>
                {
                    initVm.CommentType = CommentType.DistributedTask;
                    initVm.Id = TaskDetail.Id;
                    initVm.OwningEntityGuid = TaskDetail?.Parent?.UniqueGuid;
                    initVm.BarTitle = AppStrings.ReopenTask;
                    initVm.SaveBtnText = AppStrings.Reopen;
                    initVm.IsCommentOptional = true;
                    initVm.SendCommentToServer = false;
                    initVm.OnCloseCallback = delegate (object o) { isReopening = false; };
                });
                // If the page fails to open, no callback is attached, so the task is not reopened.
                if (opened != null)
                {
                    opened.IsNotifyAvailible = isNotificationAvailable;
                    opened.OnCommentCreated = CommentCreated;
                }

            }
            else if (isNotificationAvailable)
            {
                // Cancelling this sheet matches neither option, so the task stays closed.
                var choosen = await UserDialogs.Instance.ActionSheetAsync(null, AppStrings.Cancel, null, CancellationToken.None, AppStrings.ReopenAndNotify,
                           AppStrings.DontNotify);
                if (choosen == AppStrings.ReopenAndNotify)
                {
                    CommentCreated(null, true);
                }
                else if (choosen == AppStrings.DontNotify)
                {
                    CommentCreated(null, false);
                }
            }
            else
            {
                // Without comments or notifications, the task is reopened at once, with no prompt
                // and no comment.
                CommentCreated(null, false);
            }
        }

        private async void CommentCreated(Comment comment, bool notify)
        {
            // A real comment first raises the stored comment count by one, for example from 3 to
            // 4, before the status changes.
            if (comment != null)
            {
                await DistributedTaskService.UpdateCommentsCount(TaskDetail.Id, TaskDetail.CommentsCount + 1);
            }

            // Without a comment but with notify set, a bare Comment carrying only NotifyAll is
            // sent. Without either, the status change gets a null comment.
            if (comment == null & notify)
            {
                comment = new Comment { NotifyAll = notify };
            }
            // Reopening means moving the task back to NotComplete; the change reaches the screen
            // through the task feed.
            await DistributedTaskService.ChangeStatus(TaskDetail.Id, DistributedTaskStatus.NotComplete, false, comment);
        }

        protected override bool OnApiStateChanged(object sender, ApiState apistate)
        {
            // A TaskDeleted error from any listened service notifies the owner and closes the
            // page, except on a landscape tablet. Returning true stops the base class from
            // handling it as well.
            if (apistate.Success == false && apistate.ApiErrorInfo.ApiError == ApiError.TaskDeleted)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    OnTaskUpdated?.Invoke();
                    if (!DeviceService.IsLandscapeTabletMode)
                    {
                        await NavigationService.CloseAsync(this);
                    }
                });
                return true;
            }
            return base.OnApiStateChanged(sender, apistate);
        }

        private async void OpenExportOptions()
        {
            if (TaskDetail == null) return;
            // Builds a snapshot for the export page. The subtask collection is new but holds the
            // same items, while each attachment is copied through Copy().
            var exportData = new ExportData
            {
                Id = TaskDetail.Id,
                IsTaskCompleted = IsCompleted,
                Subtasks = new ObservableCollection<SubtaskVm>(SubtaskList),
                Attachments = AttachmentList != null
                    ? new ObservableCollection<AttachmentVm>(AttachmentList.Select(x => x.Copy()))
                    : new ObservableCollection<AttachmentVm>()
            };
            // Tasks without an assigned role are exported as quick tasks, and the rest as
            // distributed tasks.
            if (TaskDetail.AssignedRole == null)
            {
                exportData.Module = ModuleEnum.QuickTaskModule;
            }
            else
            {
                exportData.Module = ModuleEnum.DistributedTaskModule;
            }

            CustomFormRequirementVm customForm = null;

            if (Requirements != null)
            {
                // Only the first custom-form requirement is exported; any further ones are
                // ignored.
                foreach (var requirement in Requirements)
                {
                    if (requirement is CustomFormRequirementVm cf)
                    {
                        customForm = cf;
                        break;
                    }
                }
                if (customForm != null)
                {
                    exportData.CustomFormId = customForm.Id;
                    exportData.CustomFormName = customForm.Title;
                    exportData.CustomFormDetail = customForm.Description;
                    exportData.CustomFormGuid = customForm.CfGuid;
                    exportData.CustomFormResponseGuid = TaskDetail?.CustomFormResponseGuid;
                }
                FileUploadRequirementVm fileUpload = null;
                // Likewise, only the first file-upload requirement's files are exported, and only
                // when it has at least one attachment.
                foreach (var requirement in Requirements)
                {
                    if (requirement is FileUploadRequirementVm fu)
                    {
                        fileUpload = fu;
                        break;
                    }
                }
                if (fileUpload?.Attachments?.Count > 0)
                {
                    exportData.FileUploadList = new List<AttachmentVm>(fileUpload.Attachments);
                }
            }

            await NavigationService.OpenModalAsync<ExportOptionsViewModel>(exportData);
        }

        private async Task CompleteSubtask(object param)
        {
            if (IsReadOnly)
                return;
            // A parameter that is not a SubtaskVm becomes null, and the call then runs with a null
            // id.
            var subtaskItem = param as SubtaskVm;

            await SubtaskService.ChangeStatus(SubtaskStatus.Closed, true, subtaskItem?.Id);
        }

        private async void OnEditClick()
        {
            // Reassigning is allowed only while the task is open.
            if (!IsOpened)
                return;
            if (TaskDetail.AssignedRole != null)
            {
                // The notify switch shows when the settings list exists and either its
                // distributed-to-assignee entry is enabled or no such entry exists. A null
                // settings list hides it.
                var notifyUserSwitchEnabled = UserProfileService.Settings.NotificationsSettings != null &&
                    (UserProfileService.Settings.NotificationsSettings
                    .FirstOrDefault(x => x.NotificationType == NotificationType.DistributedTaskDistributed &&
                                         x.NotificationRecipientType == NotificationRecipientType.Assignee)?.IsEnable ?? true);

                // Location tasks list candidate users from a provider built on the task id
                // converted to long.
                await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                    new DistributedTaskUsersDataProvider(TaskDetail.Id.ToLong()),
                    initVm =>
                    {
                        initVm.AlwaysNotifyClose = true;
                        initVm.BarTitle = AppStrings.AssignToTitle;
                        initVm.OnCloseCallback = OnAssigning;
                        initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                        initVm.HasNotifyUserSwitch = notifyUserSwitchEnabled;
                    });
            }
            else
            {
                // Tasks without a role search the managed assignees locally instead, and this also
                // works offline.
                await NavigationService.OpenModalAsync<CommonItemSelectorViewModel>(
                    new SimpleLocalSearchDataProvider(async obj => await SynchronizeUsers()),
                    initVm =>
                    {
                        initVm.AllowOfflineExecution = true;
                        initVm.BarTitle = AppStrings.AssignToTitle;
                        initVm.AlwaysNotifyClose = true;
                        initVm.OnCloseCallback = OnAssigning;
                        initVm.EmptyListPlaceholder = AppStrings.NoUsersFound;
                        initVm.SubscribeSelector<User, UserVm>(UserService, UserService.Assignees);
                    });
            }
        }

        private async void OnAssigning(object arg)
        {
            // Only a picked UserVm triggers a change; any other close value is ignored. The
            // assignee and the notify choice are sent to the service.
            if (arg is UserVm item)
            {
                await DistributedTaskService.ChangeAssignee(TaskDetail.Id, Mapper.Map<User>(item), item.NeedToNotifyUser);
            }
        }

        private async Task<IList<UserVm>> SynchronizeUsers()
        {
            UserService.SynchronizeAll();
            // Returns the managed assignees, mapped to view models, for the local search provider.
            return Mapper.Map<IList<UserVm>>(await UserService.GetAllManagedAssignees());
        }

        private void OnSubtasksChanged(IList<SubtaskVm> subtasks)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Merge goes through the main thread because it changes a collection that is bound
                // to the UI.
                SubtaskList = SubtaskList.Merge(subtasks);
                IsSubtaskPanelVisible = SubtaskList.Count > 0;
                UpdateSubtaskPanelDescription();
                await SetupToolBar();

                // When a completed task receives an open subtask, the reopen flow starts
                // automatically, and isReopening prevents a second one.
                if (IsCompleted)
                {
                    if (SubtaskList.Any(x => { return x.Status == SubtaskStatusVm.Open; }))
                    {
                        if (!isReopening)
                        {
                            isReopening = true;
                            ReopenTask();
                        }
                    }
                }
                OnPropertyChanged(nameof(CanBeCompleted));
            });
        }

        private void UpdateSubtaskPanelDescription()
        {
            // For example, five subtasks with two incomplete give "2", LeftToComplete, then "(5
            // total)" using the lowered Total string; with none incomplete the text starts with
            // AllComplete.
            var incompleted = SubtaskList.Count(x => !x.IsCompleted);
            SubtaskPanelDescription = incompleted > 0
                ? $"{incompleted} {AppStrings.LeftToComplete} ({SubtaskList.Count} {AppStrings.Total.ToLower()})"
                : $"{AppStrings.AllComplete} ({SubtaskList.Count} {AppStrings.Total.ToLower()})";
        }

        private bool CheckSubtasksCompleted()
        {
            // An empty list counts as all completed.
            bool isAllCompleted = true;
            foreach (var subtask in SubtaskList)
            {
                if (!subtask.IsCompleted)
                {
                    isAllCompleted = false;
                    break;
                }
            }
            return isAllCompleted;
        }

        public async Task OpenSubtask(object param)
        {
            if (IsReadOnly)
                return;
            SubtaskVm selected;
            // A Syncfusion list tap passes its event args, and any row that is not a record, such
            // as a header, is ignored. Other callers pass the SubtaskVm directly.
            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs paramEventArgs)
            {
                if (paramEventArgs.ItemType != ItemType.Record)
                    return;
                selected = (SubtaskVm)paramEventArgs.ItemData;
            }
            else
                selected = param as SubtaskVm;

            if (selected == null)
                return;

            // The subtask opens read-only when the task cannot be changed, is completed, or this
            // screen is read-only. It can be reopened only when the task is completed.
            var subtaskIntentBundle = new SubtaskIntentBundle()
            {
                TaskId = TaskDetail.Id,
                IsReadOnly = !IsCanBeChanged || IsCompleted || IsReadOnly,
                IsCanBeReopened = IsCompleted,
                SubtaskData = selected
            };
            var subtaskVm = await NavigationService.OpenModalAsync<SubtaskDetailViewModel>(subtaskIntentBundle);
            if (subtaskVm != null)
            {
                // An int close value is the new status. It is applied to the item locally, and the
                // summary and toolbar are rebuilt without waiting for the subtask feed.
                subtaskVm.OnCloseCallback =  delegate (object closeParam)
                {
                    if (closeParam is int parm)
                    {
                        selected.Status = (SubtaskStatusVm)parm;
                        UpdateSubtaskPanelDescription();
                        SetupToolBar();
                    }
                };
            }
        }

        /// <summary>
        /// Requirement flags are set on the incoming list before merging, on the main thread where
        /// OnDistributedTaskChanged sets IsOpened and IsCanBeChanged, so merged items carry current
        /// edit rights whichever of the two runs last. Ordering by type keeps the list order stable.
        /// </summary>
        private void OnRequirementsChanged(IList<RequirementVm> requirements)
        {
            try
            {
                // Sorting happens before posting, and the catch below covers only this part;
                // exceptions inside the posted block are not caught here.
                requirements = requirements.OrderBy(x => x.RequirementType).ToList();
                Device.BeginInvokeOnMainThread(() =>
                {
                    SetupRequirements(requirements);
                    // The flags were just set on the incoming items, so merged items carry current
                    // edit rights.
                    Requirements = Requirements.Merge(requirements);
                    IsRequirementPanelVisible = Requirements.Count > 0;
                    UpdateRequirementPanelDescription();
                    // Each row raises all its properties because SetupRequirements may have
                    // changed flags that the row binds to.
                    foreach (var requirement in Requirements)
                    {
                        requirement.OnAllPropertiesChanged();
                    }
                    OnPropertyChanged(nameof(CanBeCompleted));
                });
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        private void SetupRequirements(IEnumerable<RequirementVm> requirements)
        {
            // Edit rights depend on the task, so nothing is set before the first task update;
            // OnDistributedTaskChanged applies them again later.
            if (TaskDetail == null)
                return;
            foreach (var requirement in requirements)
            {
                if (requirement is QualityRatingRequirementVm ratingRequirement)
                {
                    // Rating and work-effort entries can be edited only while the task is open and
                    // changeable; custom-form requirements are left untouched here.
                    ratingRequirement.IsCanBeModified = IsOpened && IsCanBeChanged;
                }
                else if (requirement is ActualWorkEffortRequirementVm actualWorkEffortRequirement)
                {
                    actualWorkEffortRequirement.IsCanBeModified = IsOpened && IsCanBeChanged;
                }
                else if (requirement is FileUploadRequirementVm requirementWithAttachments)
                {
                    if (_isRequirementAttachmentsSubscribed == false)
                    {
                        _fileUploadRequirement = requirementWithAttachments;
                        // The attachment feed is keyed by the task Id and by a type id built from
                        // the parent's UniqueGuid.
                        this.SubscribeOnList<Attachment, AttachmentVm>(AttachmentService, OnRequirementAttachmentsChanged,
                            AttachmentService.AttachmentsByOwningEntityIdAndType, false, TaskDetail.Id,
                            AttachmentType.DistributedTask.GetTypeId(TaskDetail.Parent?.UniqueGuid));
                        _isRequirementAttachmentsSubscribed = true;
                    }
                    else
                    {
                        // Later instances share the first instance's list, so one attachment feed
                        // serves them all.
                        requirementWithAttachments.Attachments =
                            _fileUploadRequirement.Attachments;
                    }
                }
            }
        }

        private void OnRequirementAttachmentsChanged(IList<AttachmentVm> newdata)
        {
            // Replaces the whole list reference, so any other requirement instance that was given
            // the old list keeps it.
            _fileUploadRequirement.Attachments = newdata;
        }
        private void UpdateRequirementPanelDescription()
        {
            // Optional requirements still count as incomplete here, unlike in
            // CheckRequirementsCompleted. For example, three requirements with one optional open
            // show "1 left".
            var incompleted = Requirements.Count(x => !x.IsCompleted);
            if (incompleted > 0)
            {
                RequirementPanelDescription = $"{incompleted} {AppStrings.LeftToComplete} ({Requirements.Count} {AppStrings.Total.ToLower()})";
            }
            else
            {
                RequirementPanelDescription = $"{AppStrings.AllComplete} ({Requirements.Count} {AppStrings.Total.ToLower()})";
            }
        }

        private bool CheckRequirementsCompleted()
        {
            bool isAllCompleted = true;
            foreach (var requirement in Requirements)
            {
                // An incomplete optional requirement does not block completion; an empty list
                // returns true.
                if (!requirement.IsCompleted && !requirement.IsOptional)
                {
                    isAllCompleted = false;
                    break;
                }
                    
            }
            return isAllCompleted;
        }

        public async void RequirementSelect(RequirementVm requirementItem)
        {
            // Reads the field directly, so it has the same value as IsReadOnly. Requirement types
            // not listed below are ignored.
            if (requirementItem == null || _isReadOnly)
                return;

            if (requirementItem is CustomFormRequirementVm customFormRequirementVm)
            {
                await SelectCustomFormRequirement(customFormRequirementVm);
            }
            else if (requirementItem is QualityRatingRequirementVm qualityRatingRequirementVm)
            {
                await SelectQualityRatingRequirement(qualityRatingRequirementVm);
            }
            else if (requirementItem is ActualWorkEffortRequirementVm actualWorkEffortRequirementVm)
            {
                await SelectActualWorkEffortRequirement(actualWorkEffortRequirementVm);
            }
            else if (requirementItem is FileUploadRequirementVm fileUploadRequirementVm)
            {
                await SelectUploadFileRequirement(fileUploadRequirementVm);
            }
        }

        private async Task SelectCustomFormRequirement(CustomFormRequirementVm requirementItem)
        {
            // The form opens read-only once the task is completed and reuses the task's response
            // guid, so earlier answers are loaded.
            var cfModel = new CustomFormInitModel
            {
                Type = CustomFormType.Tasks,
                IsReadOnly = IsCompleted,
                RequirementId = requirementItem.Id,
                OwnerId = TaskDetail.Id,
                ParentId = TaskDetail.Parent?.Id,
                CfResponseGuid = TaskDetail.CustomFormResponseGuid,
                CfGuid = requirementItem.CfGuid
            };

            await NavigationService.OpenModalAsync<CustomFormsViewModel>(cfModel);
        }

        private async Task SelectQualityRatingRequirement(QualityRatingRequirementVm requirementItem)
        {
            // IsCanBeModified is set by SetupRequirements, so the rating cannot be opened once the
            // task is closed.
            if (!requirementItem.IsCanBeModified)
                return;
            RatingNavigationData ratingNavigationData = new RatingNavigationData
            {
                RequirementVm = requirementItem
            };
            await NavigationService.OpenModalAsync<RatingViewModel>(ratingNavigationData);
        }

        private async Task SelectActualWorkEffortRequirement(ActualWorkEffortRequirementVm requirementItem)
        {
            // Gated like the rating requirement, on the same IsCanBeModified flag.
            if (!requirementItem.IsCanBeModified)
                return;
            WorkEffortNavigationData ratingNavigationData = new WorkEffortNavigationData
            {
                RequirementVm = requirementItem
            };
            await NavigationService.OpenModalAsync<WorkEffortViewModel>(ratingNavigationData);
        }

        private async Task SelectUploadFileRequirement(FileUploadRequirementVm requirementItem)
        {
            // The owner pairs the requirement's Id with the task's Id as its UniqueGuid.
            var attachmentOwner = new AttachmentOwner
            {
                Id = requirementItem.Id,
                UniqueGuid = TaskDetail.Id,
                Title = TaskDetail.Title
            };

            // For example, with the multi-file setting off, a requirement that already has two
            // files still opens the multi-file viewer, but with its add button disabled.
            if (requirementItem.Attachments.Count > 1 || UserProfileService.Settings.UserSettings.AllowMultiFilesForTaskRequirements)
            {
                 await HandleMultipleFilesRequirement(requirementItem, attachmentOwner);
            }
            else
            {
                await HandleSingleFileRequirement(requirementItem, attachmentOwner);
            }
        }

        private async Task HandleMultipleFilesRequirement(
            FileUploadRequirementVm requirementItem,
            AttachmentOwner owner)
        {
            // Editing is allowed only while the task is open and changeable. The update callback
            // returns true only for a non-null parameter when the requirement's status change
            // returns a result.
            await FileUploadViewModel.OpenFileUpload(requirementItem.Attachments.Any(),
                initVm =>
                {
                    initVm.AttachmentType = AttachmentType.DistributedTask;
                    initVm.Owner = owner;
                    initVm.IsEditable = IsOpened && IsCanBeChanged;
                    initVm.AddButtonEnabled = UserProfileService.Settings.UserSettings.AllowMultiFilesForTaskRequirements;
                    initVm.ParentEntityId = (TaskDetail.Parent?.UniqueGuid);
                    initVm.OnUpdateCallback = async delegate (object param)
                    {
                        return param != null && await RequirementService.ChangeStatus(requirementItem.Id) != null;
                    };
                });
        }

        private async Task HandleSingleFileRequirement(
            FileUploadRequirementVm requirementItem,
            AttachmentOwner owner)
        {
            // Captured before the camera opens, so it is the file that the new one replaces.
            var oldAttachment = requirementItem.Attachments.LastOrDefault();

            if (IsCompleted)
            {
                // A completed task only previews the last file, and shows nothing if there is
                // none.
                if (oldAttachment == null) return;
                await AttachmentHelper.OpenPreview(oldAttachment);
            }
            else
            {
                await MediaHelper.CreateAttachment(async imageData =>
                {
                    // A null image, for example from a cancelled capture, leaves everything
                    // unchanged.
                    if (imageData == null)
                        return;
                    var fileName = DateTime.Now.Ticks + ".jpg";

                    var attachment = await AttachmentService.PrepareAttachment(AttachmentType.DistributedTask, fileName, imageData, TaskDetail.Id, TaskDetail.Parent?.UniqueGuid);
                    // The new attachment is added to the list and Description is raised before the
                    // upload, so the row updates at once.
                    requirementItem.Attachments.Add(Mapper.Map<Attachment, AttachmentVm>(attachment));
                    requirementItem.OnPropertyChanged(nameof(RequirementVm.Description));
                    // The whole list, including the new file, is saved first, and only then is the
                    // previous file deleted. Last, the requirement's status is updated.
                    await AttachmentService.AddAttachments(AttachmentType.DistributedTask, owner, Mapper.Map<Attachment[]>(requirementItem.Attachments), TaskDetail.Parent?.UniqueGuid, false);
                    if (oldAttachment != null)
                        await AttachmentService.DeleteAttachments(AttachmentType.DistributedTask, owner, new[] { Mapper.Map<Attachment>(oldAttachment) }, false);
                    await RequirementService.ChangeStatus(requirementItem.Id);
                }, null, false, true);
            }
        }

        private void OnAttachmentsChanged(IList<AttachmentVm> attachments)
        {
            // Non-image files get a white icon chosen by their extension, and the list is sorted
            // by display name. An empty list skips both steps and merges empty, which hides the
            // panel.
            if (attachments.Count > 0)
            {
                foreach (var attachment in attachments)
                {
                    if (!attachment.IsImage)
                    {
                        attachment.Source = AttachmentHelper.GetIconWhiteForExt(attachment.FileExtension);
                    }
                }
                attachments = attachments.OrderBy(x=>x.DisplayName).ToList();
            }
            Device.BeginInvokeOnMainThread(() =>
            {
                AttachmentList = AttachmentList.Merge(attachments);
                IsAttachmentPanelVisible = AttachmentList.Count > 0;
            });
        }

        private async Task OpenAttachment(object param)
        {

            // Only Xamarin.Forms tap args are handled here, unlike OpenSubtask, which takes
            // Syncfusion args; any other parameter does nothing.
            if (param is Xamarin.Forms.ItemTappedEventArgs  paramEventArgs)
            {
                var attachment = paramEventArgs?.Item as AttachmentVm;
                if (attachment != null)
                {
                    await AttachmentHelper.OpenPreview(attachment);
                }
            }
        }

        private async Task ShowFullTaskDetails()
        {
            // The full-detail page gets the same OnTaskUpdated delegate, so its updates reach this
            // screen's owner directly.
            var vm = await NavigationService.OpenModalAsync<DistributedTaskFullDetailViewModel>(TaskDetail);
            if (vm != null)
            {
                vm.CanBeReassign = IsCanBeChanged;
                vm.IsReadOnly = IsReadOnly;
                vm.OnTaskUpdated = OnTaskUpdated;
            }
        }

        private async Task OpenUrl(object param)
        {
            await UrlHelper.OpenUrl(param as string);
        }

        private async Task ShowComments()
        {
            // Does nothing when there are no comments; AddCommentCommand covers adding the first
            // one.
            if (!IsNoComments)
            {
                await AddComments();
            }
        }

        private async Task AddComments()
        {
            IsCommentPanelExpanded = false;
            await NavigationService.OpenChainedPage<CommentViewModel,NewCommentViewModel>(CommentsCount > 0, initVm =>
            {
                // Tasks without a role use the quick-task comment type, and the rest use the
                // distributed-task type.
                initVm.CommentType = TaskDetail.AssignedRole == null ? CommentType.QuickTask : CommentType.DistributedTask;
                initVm.IsReadOnly = IsReadOnly;
                initVm.Id = TaskDetail?.Id;
                initVm.OwningEntityGuid = TaskDetail?.Parent?.UniqueGuid;
                initVm.OnCommentUpdated = count =>
                {
                    // Each count change is stored through the service, and the new count returns
                    // through the task feed.
                    DistributedTaskService.UpdateCommentsCount(TaskDetail.Id, count);
                };
                initVm.OnCloseCallback = delegate (object x)
                {
                    OnTaskUpdated?.Invoke();
                };
            }, true);
        }

        private async Task OpenQuickWalk()
        {
            try
            {
                if (!CanOpenQuickWalk)
                    return;
                IsQuickWalkLoading = true;
                // The quick walk is synced by the parent's quick-walk id, and its task list
                // replaces the cached one before the summary page opens.
                var quickWalk = await QuickWalkService.Synchronize(TaskDetail.Parent?.ParentQuickWalkId);

                if (quickWalk != null && quickWalk.Id != null)
                {
                    QuickTaskService.ReplaceAllQuickWalkTasks(quickWalk.Id, quickWalk.QuickTasks?.ToList());

                    await NavigationService.OpenAsync<SummaryQuickWalkViewModel>(quickWalk);
                }
                IsQuickWalkLoading = false;
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        private async Task OpenStoreVisit()
        {
            // IsLoading blocks a second tap while the store visit is loading.
            if (IsLoading) return;
            if (!CanOpenStoreVisit) return;
            IsLoading = true;
            try
            {
                var storeVisit = await StoreVisitService.SynchronizeAsync(TaskDetail.Parent.ParentStoreVisitId);
                // A missing store visit shows an error toast, and the finally block still clears
                // IsLoading.
                if (storeVisit == null)
                {
                    AppStrings.Error.ToToast(ToastNotifier.ToastType.Error);
                    return;
                }
                var storeVisitVm = Mapper.Map<StoreVisitVm>(storeVisit);
                // When the task belongs to a section, that section's form opens first, read-only
                // if the user cannot edit the visit. The summary page is opened afterwards in
                // either case.
                if (TaskDetail.Parent?.SectionId != null)
                {
                    var cfModel = new CustomFormInitModel
                    {
                        IsReadOnly = !storeVisitVm.CanBeEditedByCurrentUser(),
                        Type = CustomFormType.StoreVisit,
                        StoreVisit = storeVisitVm,
                        OwnerId = storeVisitVm.Id,
                        IdSelectedSection = TaskDetail.Parent.SectionId
                    };

                    await NavigationService.OpenModalAsync<CustomFormsViewModel>(cfModel);
                }
                await NavigationService.OpenAsync<StoreVisitSummaryViewModel>(TaskDetail.Parent.ParentStoreVisitId,
                    vm =>
                    {
                        vm.BackPageTitle = AppStrings.DistributedTask;
                        vm.Title = TaskDetail.Parent.ParentStoreVisitName;
                    });
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task OpenTicket()
        {
            // An existing ticket opens its messages. Otherwise the user is asked a question, and
            // the page returns the new ticket id, as a long, when it closes.
            if (TaskDetail.TicketId > 0)
            {
                await NavigationService.OpenModalAsync<SupportMessagesViewModel>(TaskDetail.TicketId);
            }
            else
            {
                var askQuestionVm = await NavigationService.OpenModalAsync<AskQuestionViewModel>(_taskDetail.Id);
                askQuestionVm.OnCloseCallback = async delegate (object o)
                {
                    // A null close value means no ticket was created, so nothing is subscribed.
                    if (o == null)
                        return;
                    TaskDetail.TicketId = (long)o;
                    if (!isTicketSubscribed)
                    {
                        await SubscribeOnTicketUpdates();
                    }
                };
            }
        }

        /// <summary>
        /// Each getter builds a new command object on every read. LockedCommand wraps most actions,
        /// while the two comment commands use a plain Command.
        /// </summary>
        public ICommand CompleteCommand => new LockedCommand(Complete);
        public ICommand ReopenTaskCommand => new LockedCommand(ReopenTask);
        public ICommand CommentCommand => new Command(async () => await ShowComments());
        public ICommand AddCommentCommand => new Command(async () => await AddComments());
        public ICommand OpenSubtaskCommand => new LockedCommand(OpenSubtask);
        public ICommand CompleteSubtaskCommand => new LockedCommand(CompleteSubtask);
        public ICommand OpenAttachmentCommand => new LockedCommand(OpenAttachment);
        public ICommand OpenUrlCommand => new LockedCommand(OpenUrl);
        public ICommand ShowFullTaskDetailsCommand => new LockedCommand(ShowFullTaskDetails);
        public ICommand OpenQuickWalkCommand => new LockedCommand(OpenQuickWalk);
        public ICommand OpenStoreVisitCommand => new LockedCommand(OpenStoreVisit);
        public ICommand EditAssigneeCommand => new LockedCommand(OnEditClick);
        public ICommand OpenTicketCommand => new LockedCommand(OpenTicket);
        private DistributedTaskVm _taskDetail;
        public DistributedTaskVm TaskDetail
        {
            get => _taskDetail;
            // Runs only when the property is assigned, which InvalidateState does on the first
            // update, so these dependent notifications fire then.
            set
            {
                _taskDetail = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(TypeTaskName));
                OnPropertyChanged(nameof(DisplayQuickWalkPanel));
                OnPropertyChanged(nameof(DisplayStoreVisitPanel));

                OnPropertyChanged(nameof(IsViewedVisible));
                OnPropertyChanged(nameof(ViewedBy));
                OnPropertyChanged(nameof(IsLocationVisible));
                OnPropertyChanged(nameof(IsCanBeReopened));
                OnPropertyChanged(nameof(EstimatedWorkEffort));
                OnPropertyChanged(nameof(IsDistributionDepartmentVisible));
                OnPropertyChanged(nameof(DatesAccessibilityText));
                OnPropertyChanged(nameof(DistributionDepartment));
            }
        }

        public string DistributionDepartment
        {
            get
            {
                // A null entry in the list, or a missing list, gives "-". For example, departments
                // A and B with no DistrDepartmentId give "A, B"; an id matching B gives "B"; an id
                // matching neither gives null.
                if (TaskDetail?.Parent?.DistributionDepartments != null)
                {
                    if (TaskDetail.Parent.DistributionDepartments.All(x => x != null))
                    {
                        if (!string.IsNullOrEmpty(TaskDetail.DistrDepartmentId))
                        {
                            return TaskDetail.Parent.DistributionDepartments.FirstOrDefault(x => x.Id == TaskDetail.DistrDepartmentId)?.Name;
                        }
                        return String.Join(", ", TaskDetail.Parent.DistributionDepartments.Select(x => x.Name));
                    }
                }
                return "-";
            }
        }

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged();
            }
        }

        public ImageSource GetTaskStatusIcon
        {
            get
            {
                // An NA task shows the completed icon while it can still be changed, and the
                // closed icon otherwise; other statuses are converted by StatusConverter.
                if (TaskDetail == null)  return null;
                if (TaskDetail.Status == DistributedTaskStatusVm.NA)
                    return IsCanBeChanged ? "status_completed.png" : "status_closed.png";
                return new StatusConverter().Convert(TaskDetail, typeof(ImageSource), null, System.Globalization.CultureInfo.CurrentCulture) as ImageSource;
            }
        }

        public string EstimatedWorkEffort
        {
            get
            {
                // The parent's estimate is formatted through ToWorkEffort; without an estimate the
                // text is "-".
                if (TaskDetail?.Parent?.EstWorkEffort != null)
                    return TaskDetail?.Parent?.EstWorkEffort.GetValueOrDefault().ToWorkEffort();
                return "-";
            }
        }
        private bool _isViewAsReport;

        public bool IsViewAsReport
        {
            get { return _isViewAsReport; }
            set
            {
                _isViewAsReport = value;
                // Setting it true changes the back title; setting it false leaves that title as it
                // is.
                if (_isViewAsReport)
                {
                    BackPageTitle = AppStrings.Distribution;
                }
                OnPropertyChanged();
            }
        }
        public bool IsLocationVisible
        {
            // With no parent the comparison with false is itself false, so the location is hidden.
            get { return TaskDetail?.Parent?.IsQuickTask == false && TaskDetail?.AssignedRole != null; }
        }

        public bool IsViewedVisible
        {
            get { return TaskDetail?.Viewers?.Count > 0 && TaskDetail?.AssignedRole != null; }
        }

        public string ViewedBy
        {
            get
            {
                // For example, viewers A and B give "A, B"; no viewers give an empty string.
                return TaskDetail?.Viewers?.Count > 0 ? string.Join(", ", TaskDetail.Viewers.Select(x => x.Name).ToArray()) : string.Empty;
            }
        }

        private bool _isCompleted;
        public bool IsCompleted
        {
            get => _isCompleted;
            set
            {
                _isCompleted = value;
                OnPropertyChanged();
            }
        }

        public bool DisplayQuickWalkPanel
        {
            get
            {
                // The panel shows only for quick-walk tasks whose parent is not a quick task; the
                // store-visit panel below follows the same rule.
                if (TaskDetail?.Parent?.IsQuickWalkTask == true &&
                    TaskDetail?.Parent?.IsQuickTask == false)
                    return true;
                return false;
            }
        }

        public bool DisplayStoreVisitPanel
        {
            get
            {
                if (TaskDetail?.Parent?.IsStoreVisitTask == true &&
                    TaskDetail?.Parent?.IsQuickTask == false)
                    return true;
                return false;
            }
        }

        private bool _isCanBeChanged;
        public bool IsCanBeChanged
        {
            get => _isCanBeChanged;
            set
            {
                _isCanBeChanged = value;
                OnPropertyChanged();
            }
        }
        private bool _isOpened;

        public bool IsOpened
        {
            get => _isOpened;
            set
            {
                _isOpened = value;
                OnPropertyChanged();
                // IsPencilVisible depends on IsOpened, so it is raised here as well.
                OnPropertyChanged(nameof(IsPencilVisible));
            }
        }

        public bool IsPencilVisible
        {
            get => IsOpened && !IsReadOnly;
        }

        private bool _isMoreDescriptionEnabled;
        public bool IsMoreDescriptionEnabled
        {
            get => _isMoreDescriptionEnabled;
            set
            {
                _isMoreDescriptionEnabled = value;
                OnPropertyChanged();
            }
        }

        private bool _isMoreDescriptionExpanded;
        public bool IsMoreDescriptionExpanded
        {
            get => _isMoreDescriptionExpanded;
            set
            {
                _isMoreDescriptionExpanded = value;
                OnPropertyChanged();
            }
        }
        private bool _hasSubtasks;
        public bool HasSubtasks
        {
            get { return _hasSubtasks; }
            set
            {
                _hasSubtasks = value;
                OnPropertyChanged();
            }
        }

        public string Location
        {
            get { return _location; }
            set
            {
                _location = value;
                OnPropertyChanged();
            }
        }

        public string SubtaskPanelDescription
        {
            get => _subtaskPanelDescription;
            set
            {
                _subtaskPanelDescription = value;
                OnPropertyChanged();
            }
        }

        private bool _isSubtaskPanelVisible;
        public bool IsSubtaskPanelVisible
        {
            get => _isSubtaskPanelVisible;
            set
            {
                _isSubtaskPanelVisible = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<SubtaskVm> SubtaskList
        {
            get => _subtaskList;
            set
            {
                _subtaskList = value;
                OnPropertyChanged();
            }
        }
        private bool _isExpandSubtaskPanel;
        public bool IsExpandSubtaskPanel
        {
            get => _isExpandSubtaskPanel;
            set
            {
                _isExpandSubtaskPanel = value;
                OnPropertyChanged();
                // The three panels act as an accordion: opening one closes the other two. Only a
                // true value cascades, so the false assignments do not loop back.
                if (_isExpandSubtaskPanel)
                {
                    IsAttachmentPanelExpanded = false;
                    IsExpandRequirementPanel = false;
                }
            }
        }

        public string RequirementPanelDescription
        {
            get => _requirementPanelDescription;
            set
            {
                _requirementPanelDescription = value;
                OnPropertyChanged();
            }
        }

        private bool _isRequirementPanelVisible;
        public bool IsRequirementPanelVisible
        {
            get => _isRequirementPanelVisible;
            set
            {
                _isRequirementPanelVisible = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<RequirementVm> Requirements
        {
            get => _requirements;
            set
            {
                _requirements = value;
                OnPropertyChanged();
            }
        }
        private bool _isExpandRequirementPanel;
        public bool IsExpandRequirementPanel
        {
            get => _isExpandRequirementPanel;
            set
            {
                _isExpandRequirementPanel = value;
                OnPropertyChanged();
                if (_isExpandRequirementPanel)
                {
                    IsAttachmentPanelExpanded = false;
                    IsExpandSubtaskPanel = false;
                }
            }
        }

        private bool _isAttachmentPanelVisible;

        public bool IsAttachmentPanelVisible
        {
            get => _isAttachmentPanelVisible;
            set
            {
                _isAttachmentPanelVisible = value;
                OnPropertyChanged();
            }
        }
        private bool _isAttachmentPanelExpanded;
        public bool IsAttachmentPanelExpanded
        {
            get { return _isAttachmentPanelExpanded; }
            set
            {
                _isAttachmentPanelExpanded = value;
                OnPropertyChanged();
                if (_isAttachmentPanelExpanded)
                {
                    IsExpandRequirementPanel = false;
                    IsExpandSubtaskPanel = false;
                }
            }
        }
        public ObservableCollection<AttachmentVm> AttachmentList
        {
            get
            {
                return _attachmentList;
            }
            set
            {
                _attachmentList = value;
                OnPropertyChanged();
            }
        }

        private bool _isCommentPanelExpanded;

        public bool IsCommentPanelVisible
        {
            // For example, with comments allowed, a read-only task with zero comments hides the
            // panel, while an editable task shows it even with none.
            get { return UserProfileService.Settings.UserSettings.AllowCommentsForTasks && (CommentsCount !=0 || !IsReadOnly); }
        }

        public bool IsCommentPanelExpanded
        {
            get { return _isCommentPanelExpanded; }
            set
            {
                _isCommentPanelExpanded = value;
                OnPropertyChanged();
            }
        }
        private int _commentsCount;
        public int CommentsCount
        {
            get
            {
                return _commentsCount;
            }
            set
            {
                // IsNoComments and IsCommentPanelVisible both read this count, so they are raised
                // with it.
                _commentsCount = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsNoComments));
                OnPropertyChanged(nameof(IsCommentPanelVisible));
            }
        }

        public bool IsNoComments
        {
            get
            {
                return CommentsCount <= 0;
            }
        }

        private string _currentTaskId;
        public string CurrentTaskId
        {
            get
            {
                return _currentTaskId;
            }
            set
            {
                _currentTaskId = value;
                OnPropertyChanged();
            }
        }
        public string AssignedTo
        {
            get
            {
                return _assignedTo;
            }
            set
            {
                _assignedTo = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// When true, SetupToolBar leaves out the reassign button.
        /// </summary>
        public bool IsCommunicationTask { get; set; }

        /// <summary>
        /// A parent that is a quick task gives the QuickTask label; a missing parent or any other
        /// parent gives Task.
        /// </summary>
        public string TypeTaskName => TaskDetail?.Parent != null ? TaskDetail.Parent.IsQuickTask ? AppStrings.QuickTask : AppStrings.Task : AppStrings.Task;
        private bool _canOpenQuickWalk;

        public bool CanOpenQuickWalk
        {
            get => _canOpenQuickWalk;
            set
            {
                _canOpenQuickWalk = value;
                OnPropertyChanged();
            }
        }

        private bool _isQuickWalkLoading;

        public bool IsQuickWalkLoading
        {
            get => _isQuickWalkLoading;
            set
            {
                _isQuickWalkLoading = value;
                OnPropertyChanged();
            }
        }
        private bool _canOpenStoreVisit;

        public bool CanOpenStoreVisit
        {
            get => _canOpenStoreVisit;
            set
            {
                _canOpenStoreVisit = value;
                OnPropertyChanged();
            }
        }
        private bool _isStoreVisitLoading;
        public bool IsStoreVisitLoading
        {
            get => _isStoreVisitLoading;
            set
            {
                _isStoreVisitLoading = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Recomputed on every read; its change notifications come from the
        /// RedeliverPropertyChanges pairs and from explicit raises.
        /// </summary>
        public bool CanBeCompleted { get => TaskCanBeCompleted(); }

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsCommentPanelVisible));
                // IsOpened is raised although its value is unchanged, so bindings refresh together
                // with IsPencilVisible.
                OnPropertyChanged(nameof(IsOpened));
                OnPropertyChanged(nameof(IsPencilVisible));
            }
        }

        public bool CanDelete
        {
            get
            {
                // The creator's id is compared as a string with the profile id, so both must
                // format identically for delete to be offered.
                return PermissionService.HasPermissionsForDeleteQuickTask() && TaskDetail.Creator?.Id.ToString() == UserProfileService.Profile.Id;
            }
        }

        public bool IsCanBeReopened
        {
            // Recomputed on each read, and raised when TaskDetail is first assigned.
            get { return CanReopen(); }
        }

        public IList<CommentVm> TicketComments { get; set; }

        public int TicketCommentsCount
        {
            get { return _ticketCommentsCount; }
            set
            {
                _ticketCommentsCount = value;
                OnPropertyChanged();
            }
        }

        public string TicketTitle => IsTicketCreated ? AppStrings.SupportMessages : AppStrings.MobileQuestionAboutTask;

        /// <summary>
        /// A ticket counts as created once TicketId is positive; OpenTicket sets it when a question
        /// is sent.
        /// </summary>
        public bool IsTicketCreated => TaskDetail != null && TaskDetail.TicketId > 0;

        /// <summary>
        /// The ticket panel needs a positive support group id on the parent task.
        /// </summary>
        public bool IsTicketPanelVisible => TaskDetail != null && TaskDetail.Parent?.SupportGroupId != null &&
                                            TaskDetail.Parent.SupportGroupId > 0;

        public bool IsDistributionDepartmentVisible
        {
            get
            {
                if (UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled)
                {
                    // Shown only when the departments setting is on and the parent lists at least
                    // one department.
                    return TaskDetail?.Parent?.DistributionDepartments?.Any() == true;
                }
                return false;
            }
        }
        /// <summary>
        /// Joins start date, estimated effort and priority into one spoken string. The converters
        /// get null for target type, parameter and culture.
        /// </summary>
        public string DatesAccessibilityText => $"{AppStrings.StartDate} {new DateTimeFormatConverter().Convert(TaskDetail?.Parent?.StartDate, null, null, null)}. " + 
                                                $"{AppStrings.EstimatedWorkEffort} {EstimatedWorkEffort}. " +
                                                $"{AppStrings.Priority} {new PriorityTypeToNameConverter().Convert(TaskDetail?.Parent?.Priority, null, null, null)}";

    }
}
