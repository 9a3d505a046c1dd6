/*
 * Drives the detail page for one corporate or recurring task. Initialize takes a task id from the
 * navigation data and subscribes to the corporate task service. Each delivered task goes to
 * RecurringTaskLoaded or CorporateTaskLoaded, which fill TaskData and then, through
 * TaskDataLoaded, the subtask, requirement and attachment panels. For regular tasks a
 * distributed-task subscription produces the assignee summary, and a polling workflow monitor
 * tracks the distribution workflow through the IsWorkflowProcess* flags on TaskData. SetupToolBar
 * and the Can* checks read those flags, and HandleActionSheet dispatches the chosen menu label to
 * reopen, delete, force close, recall, nudge or edit. Initialize must run before LoadData.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Splat;
using Syncfusion.DataSource.Extensions;
using ZennoVex.Converters;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Modules.ExportModule;
using ZennoVex.Modules.ExportModule.Models;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.Templates.Panels;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Comments.NewComment;
using ZennoVex.ViewModels.Export;
using ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries.AttachmentsGallery;
using ZennoVex.ViewModels.Tasks.CorporateTasks.Galleries.SurveyGallery;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskAssignee;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskLocationTree;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using ZennoVex.ViewModels.Tasks.DistributedTasks.SubtaskDetail;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateFullTaskDetail;
using Xamarin.Essentials;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskDetail
{
    /// <summary>
    /// Holds the loaded task in TaskData and derives panel, toolbar and menu state from it; all
    /// service access goes through the Splat locator.
    /// </summary>
    public class CorporateTaskDetailViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Each of these service properties calls Locator.Current.GetService on every access rather
        /// than caching the instance in a field.
        /// </summary>
        private ICorporateTaskService CorporateTaskService => Locator.Current.GetService<ICorporateTaskService>();

        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();

        private IWorkflowService WorkflowService => Locator.Current.GetService<IWorkflowService>();

        private ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        private CorporateTaskVm _taskData;
        /// <summary>
        /// The setter raises change notifications for the computed properties that read TaskData,
        /// so bindings to the due date, accessibility text and departments refresh together. A
        /// quick task overrides the title, but a non-quick task leaves whatever title SetTaskType
        /// last set.
        /// </summary>
        public CorporateTaskVm TaskData
        {
            get => _taskData;
            set
            {
                _taskData = value;
                OnPropertyChanged(nameof(TaskData));
                OnPropertyChanged(nameof(DueDateLabel));
                OnPropertyChanged(nameof(DatesAccessibilityText));
                OnPropertyChanged(nameof(IsDistributionDepartmentVisible));
                OnPropertyChanged(nameof(DistributionDepartment));
                if (value?.IsQuickTask == true)
                {
                    TaskTypeTitle = AppStrings.CorporateQuickTask;
                }
            }
        }

        /// <summary>
        /// Joins department names with ", " only when the list exists and has no null entries;
        /// otherwise shows "-". For example, departments named North and South give "North, South".
        /// An empty list passes the All check and yields an empty string rather than "-".
        /// </summary>
        public string DistributionDepartment
        {
            get => TaskData?.DistributionDepartments != null &&
                   TaskData.DistributionDepartments.All(x => x != null)
                ? string.Join(", ", TaskData.DistributionDepartments.Select(x => x.Name))
                : "-";
        }

        private string _description = string.Empty;

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// The whole chain short-circuits to null when TaskData is null, so the label is null
        /// instead of a no-date text.
        /// </summary>
        public string DueDateLabel => TaskData?.DueDate.ToDateTimeFormatOrNoDate();

        /// <summary>
        /// Builds text of the form "Start &lt;start&gt;. End &lt;due&gt;. " for screen readers,
        /// with a fresh DateTimeFormatConverter called directly and no target type, parameter or
        /// culture.
        /// </summary>
        public string DatesAccessibilityText =>
            $"{AppStrings.Start} {new DateTimeFormatConverter().Convert(TaskData?.StartDate, null, null, null)}. " +
            AppStrings.End + " " + DueDateLabel + ". ";
        
        /// <summary>
        /// Starts as the generic corporate title and changes only through SetTaskType or through
        /// the quick-task check in the TaskData setter.
        /// </summary>
        private string _taskTypeTitle = AppStrings.CorporateTask;
        public string TaskTypeTitle
        {
            get => _taskTypeTitle;
            set
            {
                _taskTypeTitle = value;
                OnPropertyChanged(nameof(TaskTypeTitle));
            }
        }

        private TaskTypes _taskType;
        /// <summary>
        /// SetTaskType runs before the TaskType notification, so TaskTypeTitle and IsRecurringTask
        /// are already updated when listeners see the new type.
        /// </summary>
        public TaskTypes TaskType
        {
            get => _taskType;
            set
            {
                _taskType = value;
                SetTaskType();
                OnPropertyChanged(nameof(TaskType));
            }
        }

        private bool _isRecurringTask;
        /// <summary>
        /// Set only from SetTaskType. It picks the recurring or regular path in LoadData,
        /// TaskDataLoaded, SynchronizeAttachments, SetupToolBar and DeleteTask, independently of
        /// the loaded model's own IsRecurringTask flag.
        /// </summary>
        public bool IsRecurringTask
        {
            get => _isRecurringTask;
            set
            {
                _isRecurringTask = value;
                OnPropertyChanged(nameof(IsRecurringTask));
            }
        }

        private bool _isAttachmentPanelVisible;
        /// <summary>
        /// Set by OnAttachmentsLoaded, true only while the merged attachment list is non-empty.
        /// </summary>
        public bool IsAttachmentPanelVisible
        {
            get => _isAttachmentPanelVisible;
            set
            {
                _isAttachmentPanelVisible = value;
                OnPropertyChanged(nameof(IsAttachmentPanelVisible));
            }
        }

        
        /// <summary>
        /// OnAttachmentsLoaded replaces this on the main thread with the result of merging the new
        /// attachments into the current list.
        /// </summary>
        public ObservableCollection<AttachmentVm> AttachmentList
        {
            get => _attachmentList;
            set
            {
                _attachmentList = value;
                OnPropertyChanged(nameof(AttachmentList));
            }
        }

        private bool _isAttachmentPanelExpanded;
        /// <summary>
        /// The four panels behave as an accordion: expanding one collapses the other three.
        /// Collapsing one leaves the others as they are. The cascaded setters receive false, so
        /// they do not cascade again.
        /// </summary>
        public bool IsAttachmentPanelExpanded
        {
            get => _isAttachmentPanelExpanded;
            set
             {
                _isAttachmentPanelExpanded = value;
                OnPropertyChanged(nameof(IsAttachmentPanelExpanded));
                if (_isAttachmentPanelExpanded)
                {
                    IsRequirementPanelExpanded = false;
                    IsSubtaskPanelExpanded = false;
                    IsRecurringSettingsPanelExpanded = false;
                }
            }
        }

        /// <summary>
        /// Comes from the navigation data first and is overwritten with the loaded task's Id in
        /// CorporateTaskLoaded. Synchronization, deletion and export all use it.
        /// </summary>
        private string _taskId;

        private ObservableCollection<AttachmentVm> _attachmentList = new ObservableCollection<AttachmentVm>();

        private bool _isRecurringSettingsPanelExpanded;
        /// <summary>
        /// Same accordion rule as the attachment panel: opening recurring settings collapses the
        /// requirement, subtask and attachment panels.
        /// </summary>
        public bool IsRecurringSettingsPanelExpanded
        {
            get => _isRecurringSettingsPanelExpanded;
            set
            {
                _isRecurringSettingsPanelExpanded = value;
                OnPropertyChanged(nameof(IsRecurringSettingsPanelExpanded));
                if (_isRecurringSettingsPanelExpanded)
                {
                    IsRequirementPanelExpanded = false;
                    IsSubtaskPanelExpanded = false;
                    IsAttachmentPanelExpanded = false;
                }
            }
        }

        private bool _isSubtaskPanelVisible;
        /// <summary>
        /// TaskDataLoaded sets this from the subtask count, so the panel shows only when the task
        /// has at least one subtask.
        /// </summary>
        public bool IsSubtaskPanelVisible
        {
            get => _isSubtaskPanelVisible;
            set
            {
                _isSubtaskPanelVisible = value;
                OnPropertyChanged(nameof(IsSubtaskPanelVisible));
            }
        }

        /// <summary>
        /// TaskDataLoaded rebuilds this from TaskData.SubTasks on every load.
        /// </summary>
        public ObservableCollection<SubtaskVm> SubtaskList
        {
            get => _subtaskList;
            set
            {
                _subtaskList = value;
                OnPropertyChanged(nameof(SubtaskList));
            }
        }

        private ObservableCollection<SubtaskVm> _subtaskList = new ObservableCollection<SubtaskVm>();

        private bool _isSubtaskPanelExpanded;
        /// <summary>
        /// Accordion member: expanding subtasks collapses the requirement, attachment and recurring
        /// settings panels.
        /// </summary>
        public bool IsSubtaskPanelExpanded
        {
            get => _isSubtaskPanelExpanded;
            set
            {
                _isSubtaskPanelExpanded = value;
                OnPropertyChanged(nameof(IsSubtaskPanelExpanded));
                if (_isSubtaskPanelExpanded)
                {
                    IsRequirementPanelExpanded = false;
                    IsAttachmentPanelExpanded = false;
                    IsRecurringSettingsPanelExpanded = false;
                }
            }
        }

        private bool _isRequirementPanelVisible;
        /// <summary>
        /// TaskDataLoaded sets this from the requirement count, so the panel shows only when at
        /// least one requirement was copied.
        /// </summary>
        public bool IsRequirementPanelVisible
        {
            get => _isRequirementPanelVisible;
            set
            {
                _isRequirementPanelVisible = value;
                OnPropertyChanged(nameof(IsRequirementPanelVisible));
            }
        }

        /// <summary>
        /// TaskDataLoaded rebuilds this on every load; a null TaskData.Requirements yields an empty
        /// collection.
        /// </summary>
        public ObservableCollection<RequirementVm> RequirementList
        {
            get => _requirementList;
            set
            {
                _requirementList = value;
                OnPropertyChanged(nameof(RequirementList));
            }
        }

        private ObservableCollection<RequirementVm> _requirementList = new ObservableCollection<RequirementVm>();

        private bool _isRequirementPanelExpanded;
        /// <summary>
        /// Accordion member: expanding requirements collapses the attachment, subtask and recurring
        /// settings panels.
        /// </summary>
        public bool IsRequirementPanelExpanded
        {
            get => _isRequirementPanelExpanded;
            set
            {
                _isRequirementPanelExpanded = value;
                OnPropertyChanged(nameof(IsRequirementPanelExpanded));
                if (_isRequirementPanelExpanded)
                {
                    IsAttachmentPanelExpanded = false;
                    IsSubtaskPanelExpanded = false;
                    IsRecurringSettingsPanelExpanded = false;
                }
            }
        }

        private string _assigneeDetails;
        /// <summary>
        /// Filled by OnDistributedTasksChanged with either a count summary or the workflow error
        /// message.
        /// </summary>
        public string AssigneeDetails
        {
            get => _assigneeDetails;
            set
            {
                _assigneeDetails = value;
                OnPropertyChanged(nameof(AssigneeDetails));
            }
        }

        /// <summary>
        /// Requires both the user setting and a non-empty department list. Within this class it is
        /// re-raised only from the TaskData setter.
        /// </summary>
        public bool IsDistributionDepartmentVisible =>
            UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled && TaskData?.DistributionDepartments?.Any() == true;

        /// <summary>
        /// Each getter returns a new LockedCommand instance that wraps the named handler.
        /// </summary>
        public ICommand OpenFullTaskDetailCommand => new LockedCommand(OpenFullTaskDetailPage);

        public ICommand OpenLocationTreeCommand => new LockedCommand(OpenLocationTreePage);

        public ICommand OpenAttachmentCommand => new LockedCommand(OpenAttachment);

        public ICommand OpenSubtaskCommand => new LockedCommand(OpenSubtask);

        public ICommand OpenRequirementCommand => new LockedCommand(OpenRequirement);

        public ICommand OpenUrlCommand => new LockedCommand(OpenUrl);

        public ICommand OpenAssigneesCommand => new LockedCommand(OpenAssignees);

        /// <summary>
        /// Invoked after a successful delete or recall and when the API reports the task as
        /// deleted; Dispose clears it.
        /// </summary>
        public Action OnTaskUpdated;

        /// <summary>
        /// Receives the task id after a successful force close, delete or recall.
        /// </summary>
        public Action<string> OnTaskDeleted;

        /// <summary>
        /// Reset in Initialize and set on the first TaskDataLoaded, so the attachment subscription
        /// is made once per initialization. LoadData re-synchronizes attachments only after that
        /// first subscription exists.
        /// </summary>
        private bool _attachmentsSubscribed;

        /// <summary>
        /// The last list delivered by the distributed-task subscription; OpenAssignees opens the
        /// assignee page only when it has entries.
        /// </summary>
        private IList<DistributedTaskVm> tasks;

        public CorporateTaskDetailViewModel()
        {
            BackPageTitle = AppStrings.Tasks;
        }

        /// <summary>
        /// Registers API-state listeners on the corporate task and attachment services, whose
        /// errors arrive in OnApiStateChanged. Only string and long navigation data set _taskId;
        /// any other value leaves the field as it was. A blank id means no task subscription is
        /// made and nothing loads.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            _attachmentsSubscribed = false;

            AddApiStateListenerToService(CorporateTaskService);
            AddApiStateListenerToService(AttachmentService);

            switch (navigationData)
            {
                case string id:
                    _taskId = id;
                    break;
                case long id:
                    _taskId = id.ToString();
                    break;
            }

            if (!string.IsNullOrWhiteSpace(_taskId))
            {
                // Registers OnCorporateTaskLoaded as the callback for the corporate task with this
                // id.
                Subscribe<CorporateTask, CorporateTaskVm>(
                    CorporateTaskService,
                    OnCorporateTaskLoaded,
                    _taskId);
            }

            OnWarningHandler = WarningHandler;
        }

        /// <summary>
        /// Clears the outward callbacks and the warning handler, then disposes the workflow poller
        /// before base cleanup so no status callback reaches a disposed view model.
        /// </summary>
        public override void Dispose()
        {
            OnTaskUpdated = null;
            OnTaskDeleted = null;
            OnWarningHandler = null;
            _corporateTaskWorkflow?.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// The poller is disposed but the field keeps its reference, so InitWorkflowMonitor will
        /// not build a replacement for this instance.
        /// </summary>
        public override Task<bool> HandleClose()
        {
            _corporateTaskWorkflow?.Dispose();

            return base.HandleClose();
        }

        /// <summary>
        /// A parameter that is not a string arrives at UrlHelper as null.
        /// </summary>
        private async Task OpenUrl(object param)
        {
            await UrlHelper.OpenUrl(param as string);
        }

        /// <summary>
        /// Drops the distributed-task subscriber so the next CorporateTaskLoaded can subscribe
        /// afresh, and clears the toolbar until the reloaded task rebuilds it. The first attachment
        /// subscription synchronizes by itself, so attachments are re-synchronized here only when
        /// that subscription already exists.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();

            if (_distributedTaskSubscriber != null)
            {
                Unsubscribe(DistributedTaskService, _distributedTaskSubscriber);
                _distributedTaskSubscriber = null;
            }

            Device.BeginInvokeOnMainThread(CleanToolBar);

            if (IsRecurringTask)
            {
                await CorporateTaskService.SynchronizeRecurringAsync(_taskId);
            }
            else
            {
                await CorporateTaskService.SynchronizeAsync(_taskId);
            }

            if (_attachmentsSubscribed)
            {
                await SynchronizeAttachments();
            }
        }

        /// <summary>
        /// Clearing IsWorkflowProcessCompleted makes the next CorporateTaskLoaded initialize and
        /// start the workflow monitor again. Until that happens SetupToolBar leaves the regular
        /// toolbar empty.
        /// </summary>
        protected override Task OnPullToRefreshStarted()
        {
            if (TaskData != null)
            {
                TaskData.IsWorkflowProcessCompleted = false;
            }

            return base.OnPullToRefreshStarted();
        }

        /// <summary>
        /// Maps the type to a title, for example StoreVisitTask to the store visit title, with
        /// unknown types falling back to the generic corporate title. It also sets IsRecurringTask,
        /// which is true only for RecurringTask.
        /// </summary>
        private void SetTaskType()
        {
            switch (TaskType)
            {
                case TaskTypes.StoreVisitTask:
                    TaskTypeTitle = AppStrings.CorporateStoreVisit;
                    break;
                case TaskTypes.CommunicationsTask:
                    TaskTypeTitle = AppStrings.CorporateCommunication;
                    break;
                case TaskTypes.RecurringTask:
                    TaskTypeTitle = AppStrings.RecurringTask;
                    break;
                default:
                    TaskTypeTitle = AppStrings.CorporateTask;
                    break;
            }

            IsRecurringTask = TaskType == TaskTypes.RecurringTask;
        }

        /// <summary>
        /// Handles only the Forbidden warning: it shows an alert and, outside landscape mode,
        /// resets the service's API state and closes the page on the main thread. In landscape mode
        /// the page stays open.
        /// </summary>
        private async void WarningHandler()
        {
            if (WarningType == WarningTypes.Forbidden)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.YouDoNotHavePermissionsToViewThis, AppStrings.Error,
                    AppStrings.OK);

                if (!DeviceService.IsLandscapeMode)
                {
                    Device.BeginInvokeOnMainThread(async () =>
                    {
                        CorporateTaskService.ResetApiState();
                        await NavigationService.CloseAsync(this);
                    });
                }
            }
        }

        /// <summary>
        /// A null task is ignored. The model's own IsRecurringTask flag, not the view model
        /// property, chooses the recurring or regular handling.
        /// </summary>
        private async void OnCorporateTaskLoaded(CorporateTaskVm task)
        {
            if (task == null)
            {
                return;
            }

            if (task.IsRecurringTask)
            {
                await RecurringTaskLoaded(task);
            }
            else
            {
                await CorporateTaskLoaded(task);
            }
        }

        /// <summary>
        /// Copies the task into a new RecurringTaskVm and casts the status enum to its recurring
        /// counterpart. TaskData is replaced on every delivery instead of being merged as in
        /// InvalidateState. No workflow monitor is started for recurring tasks.
        /// </summary>
        private async Task RecurringTaskLoaded(CorporateTaskVm task)
        {
            RecurringTaskVm recurringTask = new RecurringTaskVm();
            recurringTask.CopyPropertiesFrom(task);
            recurringTask.Status = (RecurringTaskStatusVm)task.Status;

            TaskData = recurringTask;
            OnPropertyChanged(nameof(TaskData));

            // The description is assigned on the main thread after a 300 ms delay, reading
            // whatever TaskData holds at that moment.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(300);
                Description = _taskData?.Description;
            });

            await TaskDataLoaded();

            Device.BeginInvokeOnMainThread(async () => await SetupToolBar());
        }

        /// <summary>
        /// Order matters here. The distributed-task subscription uses _taskId before it is replaced
        /// with the loaded Id. InvalidateState must fill TaskData before its workflow flags are
        /// read. Exceptions are written to the console and not rethrown.
        /// </summary>
        private async Task CorporateTaskLoaded(CorporateTaskVm task)
        {
            try
            {
                OnPropertyChanged(nameof(DueDateLabel));

                // Only tasks without an AssignedRole subscribe to distributed tasks, and only once
                // until LoadData drops the subscriber. Synchronization is started without being
                // awaited.
                if (_distributedTaskSubscriber == null && task.AssignedRole == null)
                {
                    _distributedTaskSubscriber = SubscribeOnList<DistributedTask, DistributedTaskVm>(DistributedTaskService,
                        OnDistributedTasksChanged, _taskId, DistributedTaskService.DistributedTasksByParentTaskId);
                    DistributedTaskService.SynchronizeDistributedTasks(_taskId);
                }

                _taskId = task.Id;

                await InvalidateState(task);

                // A previously failed workflow sets the error message without the retry dialog.
                if (TaskData.IsWorkflowProcessFailed)
                {
                    ShowWorkflowAlert(false);
                }

                if (!TaskData.IsWorkflowProcessCompleted)
                {
                    InitWorkflowMonitor();
                    RunWorkflowMonitor();
                }

                await TaskDataLoaded();

                // While the monitor is running, the toolbar is left for WorkflowCompleted to build
                // once polling finishes.
                if (_corporateTaskWorkflow == null || !_corporateTaskWorkflow.IsRunning)
                {
                    Device.BeginInvokeOnMainThread(async () => await SetupToolBar());
                }
            }
            catch (Exception e)
            {
                System.Console.WriteLine(e.Message);
                System.Console.WriteLine(e.StackTrace);
            }
        }

        /// <summary>
        /// Fills the panels from TaskData, so TaskData must be set before this runs. For role and
        /// recurring tasks that distribute to chosen locations, the non-excluded location ids are
        /// resolved through the location service. For example, entries 5 (included) and 7
        /// (excluded) request only "5".
        /// </summary>
        private async Task TaskDataLoaded()
        {
            if (TaskData.IsRoleTask || IsRecurringTask)
            {
                if (TaskData.DistributeToSomeLocations?.DistributionLocations != null)
                {
                    var locIds = TaskData.DistributeToSomeLocations?
                        .DistributionLocations
                        .Where(dl => !dl.IsExcluded)
                        .Select(x => x.LocationId.ToString())
                        .ToList();

                    var locations = await LocationService.GetAllByIds(locIds);

                    TaskData.DistributionLocations = Mapper.Map<List<ZennoVex.Services.App.Models.Common.Location>, List<LocationVm>>(locations.ToList()).ToObservableCollection();
                }
            }
            IsSubtaskPanelExpanded = false;
            // TaskData.SubTasks must not be null, because the ObservableCollection constructor
            // throws on a null source.
            SubtaskList = new ObservableCollection<SubtaskVm>(TaskData.SubTasks);
            IsSubtaskPanelVisible = SubtaskList.Count > 0;

            IsRequirementPanelExpanded = false;
            var requirements = new List<RequirementVm>();
            if (TaskData.Requirements != null)
            {
                // These are the same RequirementVm objects held by TaskData, so setting
                // IsCanBeOpened changes them in place.
                foreach (var req in TaskData.Requirements)
                {
                    if (!IsRecurringTask)
                    {
                        // For regular tasks only file-upload and custom-form requirements can be
                        // opened; recurring tasks keep each requirement's existing flag.
                        req.IsCanBeOpened = req is FileUploadRequirementVm || req is CustomFormRequirementVm;
                    }

                    requirements.Add(req);
                }
            }
            RequirementList = new ObservableCollection<RequirementVm>(requirements);
            IsRequirementPanelVisible = RequirementList.Count > 0;

            IsAttachmentPanelExpanded = false;

            // Subscribes by the task's UniqueGuid and performs the first synchronization right
            // away; later loads only rebuild the panel flags.
            if (!_attachmentsSubscribed)
            {
                _attachmentsSubscribed = true;
                SubscribeOnList<Attachment, AttachmentVm>(
                    AttachmentService, OnAttachmentsLoaded, TaskData.UniqueGuid, AttachmentService.AttachmentsByOwningEntityId);
                await SynchronizeAttachments();
            }

            IsCachedDataAvailable = true;
        }
        

        /// <summary>
        /// Ignored until TaskData exists. For non-role tasks the assigned users are replaced only
        /// when every distributed task has one. The summary counts all tasks in its total, but
        /// force-closed tasks count as neither open nor complete.
        /// </summary>
        private void OnDistributedTasksChanged(IList<DistributedTaskVm> tasksParam)
        {
            if (TaskData == null || tasksParam == null)
            {
                return;
            }

            if (!TaskData.IsRoleTask)
            {
                if (tasksParam.All(x => x.AssignedUser != null))
                {
                    TaskData.AssignedUsers =
                        tasksParam.Select(x => x.AssignedUser).ToObservableCollection();
                }
            }

            this.tasks = tasksParam;
            string details = null;
            if (tasks.Count == 1)
            {
                // The singular label is used only for exactly one task; zero and many take the
                // plural form.
                details = $"{tasks.Count} {AppStrings.Assignee.ToLower()} (";
            }
            else
            {
                details = $"{tasks.Count} {AppStrings.Assignees.ToLower()} (";
            }
            var activeTasksCount = 0;
            var completedTasksCount = 0;

            foreach (var task in tasks)
            {
                if (task.Status != DistributedTaskStatusVm.ForceClosed)
                {
                    if (task.Status.IsOpen())
                    {
                        activeTasksCount++;
                    }
                    else
                    {
                        completedTasksCount++;
                    }
                }
            }

            var overdueTasksCount = 0;

            // When the task's due date has passed, every still-open distributed task also counts
            // as overdue. For example, 4 tasks with 2 open, 1 completed and 1 force-closed give "4
            // assignees (1 complete, 2 open, 2 overdue)".
            if (TaskData.DueDate?.IsPassed() == true)
            {
                overdueTasksCount = activeTasksCount;
            }

            Device.BeginInvokeOnMainThread(
                async () =>
                {
                    // The failure check runs on the main thread when the update executes, so it
                    // reads the workflow state current at that time.
                    if (!TaskData.IsWorkflowProcessFailed)
                    {
                        AssigneeDetails = $"{details}{completedTasksCount.ToString()} {AppStrings.Complete.ToLower()}, {activeTasksCount.ToString()} {AppStrings.Open.ToLower()}, {overdueTasksCount.ToString()} {AppStrings.Overdue.ToLower()})";
                    }
                    else
                    {
                        AssigneeDetails = TaskData.WorkflowErrorMessage;
                    }
                });
        }

        /// <summary>
        /// Chooses the recurring or corporate attachment type from IsRecurringTask and passes the
        /// language resolved from the task's PrimaryLanguageId. Nothing happens before TaskData
        /// exists.
        /// </summary>
        private async Task SynchronizeAttachments()
        {
            if (TaskData == null)
            {
                return;
            }
            var primaryLang = UserProfileService.GetLanguage(TaskData.PrimaryLanguageId);

            await AttachmentService.SynchronizeAllAsync(IsRecurringTask ? AttachmentType.RecurringTask : AttachmentType.CorporateTask, TaskData.UniqueGuid, null, primaryLang);
        }

        /// <summary>
        /// On a reload, a change of status to anything other than Reopened, Distributed or
        /// Completed closes the page unless the device is a landscape tablet. For example,
        /// Distributed to Closed closes the page on a phone. The merge below still runs after the
        /// close.
        /// </summary>
        private async Task InvalidateState(CorporateTaskVm newVm)
        {
            if (TaskData != null && newVm.Status != TaskData.Status && newVm.Status != CorporateTaskStatusVm.Reopened &&
                newVm.Status != CorporateTaskStatusVm.Distributed && newVm.Status != CorporateTaskStatusVm.Completed &&
                !DeviceService.IsLandscapeTabletMode)
            {
                await NavigationService.CloseAsync(this);
            }

            // The first load adopts the new object. Later loads copy into the existing TaskData,
            // so objects that already hold a reference to it see the new values.
            if (TaskData == null)
            {
                TaskData = newVm;
            }
            else
            {
                // The four workflow flags are carried over from the current TaskData first, so
                // polled workflow state survives a refresh from the service.
                newVm.IsWorkflowProcessCompleted = TaskData.IsWorkflowProcessCompleted;
                newVm.IsWorkflowProcessFailed = TaskData.IsWorkflowProcessFailed;
                newVm.IsWorkflowProcessing = TaskData.IsWorkflowProcessing;
                newVm.WorkflowProcessName = TaskData.WorkflowProcessName;
                TaskData.CopyPropertiesFrom(newVm);
            }

            OnPropertyChanged(nameof(TaskData));

            OnPropertyChanged(nameof(DueDateLabel));

            // Same delayed description update as in RecurringTaskLoaded.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(300);
                Description = _taskData?.Description;
            });
        }

        #region Workflow

        /// <summary>
        /// Built once per instance by InitWorkflowMonitor and started by RunWorkflowMonitor.
        /// Dispose and HandleClose dispose it.
        /// </summary>
        private PollingHelper<WorkflowStatus, WorkflowStatus> _corporateTaskWorkflow;
        /// <summary>
        /// Non-null while subscribed to the distributed tasks of this task; LoadData unsubscribes
        /// it and sets it back to null.
        /// </summary>
        private IDataChangeListener _distributedTaskSubscriber;

        /// <summary>
        /// Without internet access the workflow is marked completed, so no polling happens and the
        /// toolbar can be built. Otherwise all three flags are reset and the poller is created only
        /// if none exists yet.
        /// </summary>
        private void InitWorkflowMonitor()
        {
            if (Xamarin.Essentials.Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                TaskData.IsWorkflowProcessCompleted = true;
                return;
            }

            TaskData.IsWorkflowProcessing = false;
            TaskData.IsWorkflowProcessCompleted = false;
            TaskData.IsWorkflowProcessFailed = false;

            if (_corporateTaskWorkflow != null || TaskData == null)
            {
                return;
            }

            _corporateTaskWorkflow = new PollingHelper<WorkflowStatus, WorkflowStatus>
            {
                OnPolling = async () =>
                {
                    // The entity type is chosen with quick tasks first, then store visits, and
                    // corporate otherwise.
                    var entityType = WorkflowEntityTypes.Corporate;

                    if (TaskData.IsQuickTask)
                    {
                        entityType = WorkflowEntityTypes.CorporateQuickTask;
                    }
                    else if (TaskData.IsStoreVisitTask)
                    {
                        entityType = WorkflowEntityTypes.StoreVisit;
                    }

                    return await WorkflowService.GetCorporateTaskStatus(TaskData.Id, entityType);
                },
                OnCompleted = WorkflowCompleted,
                OnProcessIndicator = WorkflowIndicator,
                OnError = WorkflowFailed
            };

        }

        /// <summary>
        /// Polling starts only for distributed tasks and only when it is not already running. Any
        /// earlier error message and failure flag are cleared before the run starts.
        /// </summary>
        private void RunWorkflowMonitor()
        {
            if (_corporateTaskWorkflow == null || TaskData == null)
            {
                return;
            }

            if (TaskData.IsDistributed && !_corporateTaskWorkflow.IsRunning)
            {
                ThrowWorkflowError();
                _corporateTaskWorkflow.Run(-1);
            }
        }

        /// <summary>
        /// Statuses that are null or not completed are ignored. The success toast appears only when
        /// the task was processing the distribution workflow and had not failed before this update.
        /// </summary>
        private void WorkflowCompleted(WorkflowStatus workflowStatus)
        {
            if (workflowStatus == null || !workflowStatus.IsCompleted)
            {
                return;
            }

            if (TaskData.IsWorkflowProcessing && !TaskData.IsWorkflowProcessFailed && TaskData.WorkflowProcessName == WorkflowProcessNames.TaskDistributionWorkflow)
            {
                AppStrings.DistributionSuccessful.ToToast(ToastNotifier.ToastType.Info);
            }

            TaskData.IsWorkflowProcessing = false;
            TaskData.IsWorkflowProcessCompleted = true;
            TaskData.IsWorkflowProcessFailed = workflowStatus.IsFailed;
            // Progress reads 100 on success and 0 on failure.
            TaskData.WorkflowPercentCompleted = !TaskData.IsWorkflowProcessFailed ? 100 : 0;

            if (TaskData.IsWorkflowProcessFailed)
            {
                ShowWorkflowAlert();
            }

            // After the flags settle, the toolbar is rebuilt and the updated task is sent to the
            // service silently on a background task that is not awaited.
            Device.BeginInvokeOnMainThread(async () => await SetupToolBar());
            Task.Run(() => TaskUpdateData(true));
        }

        /// <summary>
        /// Called with progress updates. It clears any error, records the process name and
        /// percentage, and marks the task as processing only while the status is not yet completed.
        /// </summary>
        private void WorkflowIndicator(WorkflowStatus workflowStatus)
        {
            if (TaskData != null)
            {
                ThrowWorkflowError();
                TaskData.WorkflowProcessName = workflowStatus.ProcessName;
                if (!workflowStatus.IsCompleted)
                {
                    TaskData.IsWorkflowProcessing = true;
                }
                TaskData.IsWorkflowProcessCompleted = false;
                TaskData.WorkflowPercentCompleted = workflowStatus.PercentCompleted;
            }
        }

        /// <summary>
        /// Statuses that are null or not failed are ignored. Otherwise the task is marked completed
        /// and failed, keeps the reported percentage, and the retry dialog is shown.
        /// </summary>
        private void WorkflowFailed(WorkflowStatus workflowStatus)
        {
            if (workflowStatus == null || !workflowStatus.IsFailed)
            {
                return;
            }

            TaskData.IsWorkflowProcessing = false;
            TaskData.IsWorkflowProcessCompleted = true;
            TaskData.IsWorkflowProcessFailed = workflowStatus.IsFailed;
            TaskData.WorkflowPercentCompleted = workflowStatus.PercentCompleted;

            ShowWorkflowAlert();
        }

        /// <summary>
        /// Always copies the workflow error into Message. The dialog appears only when requested
        /// and the page is active. If recall is possible the user may recall or cancel, and
        /// cancelling rebuilds the toolbar. Otherwise an alert is shown, followed by closing the
        /// page outside landscape mode.
        /// </summary>
        private void ShowWorkflowAlert(bool withRertyDialog = true)
        {
            Message = TaskData.WorkflowErrorMessage;

            if (withRertyDialog && IsActive)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    var title = TaskData.WorkflowProcessName == WorkflowProcessNames.TaskDistributionWorkflow
                       ? AppStrings.DistributionError
                       : AppStrings.Error;

                    if (CanRecall())
                    {
                        var isConfirm = await UserDialogs.Instance.ConfirmAsync(
                           AppStrings.PleaseRecallMessage, title,
                            AppStrings.RecallTask, AppStrings.Cancel);
                        if (isConfirm)
                        {
                            await RecallTask();
                        }
                        else
                        {
                            await SetupToolBar();
                        }
                    }
                    else
                    {
                        await UserDialogs.Instance.AlertAsync(
                            AppStrings.PleaseRecallMessage, title,
                            AppStrings.OK);

                        if (!DeviceService.IsLandscapeMode)
                        {
                            await NavigationService.CloseAsync(this);
                        }
                    }
                });
            }
        }

        /// <summary>
        /// Clears the shown message and the failure flag; it raises no exception.
        /// </summary>
        private void ThrowWorkflowError()
        {
            Message = string.Empty;
            TaskData.IsWorkflowProcessFailed = false;
        }

        /// <summary>
        /// Maps TaskData to the service model and sends it through Update, passing the isSilent
        /// flag on.
        /// </summary>
        private async Task TaskUpdateData(bool isSilent = false)
        {
            if (TaskData == null)
            {
                return;
            }

            await CorporateTaskService.Update(Mapper.Map<CorporateTaskVm, ZennoVex.Services.App.Models.Tasks.CorporateTask>(TaskData), isSilent);
        }
        #endregion

        /// <summary>
        /// Reports the API error TaskDeleted as handled by returning true. It notifies
        /// OnTaskUpdated and closes the page unless the device is a landscape tablet. ApiErrorInfo
        /// is read only for unsuccessful states. Every other state goes to the base handler.
        /// </summary>
        protected override bool OnApiStateChanged(object sender, ApiState apistate)
        {
            if (!apistate.Success && apistate.ApiErrorInfo.ApiError == ApiError.TaskDeleted)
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

        /// <summary>
        /// Expects a non-null list. Attachments that are not images get an icon chosen by file
        /// extension, and the list is sorted by DisplayName before being merged on the main thread.
        /// An empty list is still merged and hides the panel.
        /// </summary>
        private void OnAttachmentsLoaded(IList<AttachmentVm> attachments)
        {
            if (attachments.Count > 0)
            {
                foreach (AttachmentVm attachment in attachments)
                {
                    if (!attachment.IsImage)
                    {
                        attachment.Source = AttachmentHelper.GetIconWhiteForExt(attachment.FileExtension);
                    }
                }
                attachments = attachments.OrderBy(x => x.DisplayName).ToList();
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                AttachmentList = AttachmentList.Merge(attachments);
                IsAttachmentPanelVisible = AttachmentList.Count > 0;
            });
        }

        protected void ReloadData()
        {
            Task.Run(() =>
            {

            });
        }

        /// <summary>
        /// Posted to the main thread from LoadData so stale items disappear while the task reloads.
        /// </summary>
        private void CleanToolBar()
        {
            ToolbarItems.Clear();
        }

        /// <summary>
        /// Does nothing before a task is loaded. Items are rebuilt on the main thread. Recurring
        /// tasks get only the menu. Regular tasks get nothing until they are distributed and their
        /// workflow has completed, then export unless the workflow failed, plus the menu when any
        /// Can* check passes. For example, a completed but failed distribution with CanRecall true
        /// shows only the menu.
        /// </summary>
        public override async Task SetupToolBar()
        {
            if (TaskData == null)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                ToolbarItems.Clear();

                if (IsRecurringTask)
                {
                    SetupToolbarForRecurringTask();
                    return;
                }

                if (!TaskData.IsDistributed || !TaskData.IsWorkflowProcessCompleted)
                {
                    return;
                }

                if (!TaskData.IsWorkflowProcessFailed)
                {
                    ToolbarItems.Add(new ToolbarButtonItem
                    {
                        Source = "bar_icon_export.png",
                        OnTap = OpenExportOptions,
                        ItemAutomationId = "ToolbarButtonItemExport",
                        ItemAutomationName = AppStrings.Export
                    });
                }

                if (CanReopen() || CanForceClose() || CanRecall() || CanNudge() ||
                    CanEdit() || CanDelete())
                {
                    var item = new ToolbarButtonItem
                    {
                        Source = "bar_icon_menu.png",
                        ItemAutomationId = "ToolbarButtonItemMore",
                        ItemAutomationName = AppStrings.More,
                    };
                    item.OnTap += ShowTaskActions;
                    ToolbarItems.Add(item);
                }
            });
        }

        /// <summary>
        /// Always adds the menu button, even when ShowTaskRecurringActions would later find no
        /// action to offer.
        /// </summary>
        private void SetupToolbarForRecurringTask()
        {
            var item = new ToolbarButtonItem
            {
                Source = "bar_icon_menu.png",
                ItemAutomationId = "ToolbarButtonItemMore",
                ItemAutomationName = AppStrings.More,
            };
            item.OnTap += ShowTaskRecurringActions;
            ToolbarItems.Add(item);
        }

        /// <summary>
        /// Edit and Delete are offered only for Active or Draft recurring tasks. With no buttons,
        /// no sheet is shown.
        /// </summary>
        private async void ShowTaskRecurringActions()
        {
            if (TaskData == null) return;
            List<string> buttons = new List<string>();
            RecurringTaskStatusVm status = (RecurringTaskStatusVm)TaskData.Status;
            if (status == RecurringTaskStatusVm.Active || status == RecurringTaskStatusVm.Draft)
            {
                buttons.Add(AppStrings.Edit);
                buttons.Add(AppStrings.Delete);
            }

            if (buttons.Count == 0) return;
            string action = await UserDialogs.Instance.ActionSheetAsync(AppStrings.TaskOptions, AppStrings.Cancel, null, null, buttons.ToArray());
            await HandleActionSheet(action);
        }

        /// <summary>
        /// The Can* checks are evaluated again at tap time, so the sheet can differ from the state
        /// in which the toolbar was built. An empty list shows no sheet.
        /// </summary>
        private async void ShowTaskActions()
        {
            if (TaskData == null)
            {
                return;
            }

            var buttons = new List<string>();

            if (CanNudge())
            {
                buttons.Add(AppStrings.NudgeReceivers);
            }

            if (CanForceClose())
            {
                buttons.Add(AppStrings.ForceClose);
            }

            if (CanEdit())
            {
                buttons.Add(AppStrings.Edit);
            }

            if (CanReopen())
            {
                buttons.Add(AppStrings.ReopenTask);
            }

            if (CanDelete())
            {
                buttons.Add(AppStrings.Delete);
            }

            if (CanRecall())
            {
                buttons.Add(AppStrings.RecallTask);
            }

            if (buttons.Count==0) return;

            var action = await UserDialogs.Instance.ActionSheetAsync(AppStrings.TaskOptions, AppStrings.Cancel,
                null, null, buttons.ToArray());
            await HandleActionSheet(action);
        }

        /// <summary>
        /// Matches the chosen label against the localized strings. Cancel or a null result matches
        /// no branch and does nothing. Edit and Delete serve both recurring and regular tasks.
        /// </summary>
        private async Task HandleActionSheet(string action)
        {
            if (action == AppStrings.ReopenTask)
            {
                await ReopenTask();
            }
            else if (action == AppStrings.Delete)
            {
                await DeleteTask();
            }
            else if (action == AppStrings.ForceClose)
            {
                await ForceCloseTask();
            }
            else if (action == AppStrings.RecallTask)
            {
                await RecallTask();
            }
            else if (action == AppStrings.NudgeReceivers)
            {
                await NudgeReceivers();
            }
            else if (action == AppStrings.Edit)
            {
                await EditTask();
            }
        }

        #region CanEdit

        /// <summary>
        /// Closed or completed tasks, and tasks whose distribution workflow completed with a
        /// failure, cannot be edited. Creators and owners need only the permission for their task
        /// kind. Other users also need the task location to be their login location or one of
        /// PrimaryAdditionalChildrenLocationIds. Any exception is tracked and yields false.
        /// </summary>
        private bool CanEdit()
        {
            if (TaskData.Status == CorporateTaskStatusVm.Closed 
                || TaskData.Status == CorporateTaskStatusVm.Completed)
            {
                return false;
            }

            if (TaskData.WorkflowProcessName == WorkflowProcessNames.TaskDistributionWorkflow &&
                TaskData.IsWorkflowProcessCompleted && TaskData.IsWorkflowProcessFailed)
            {
                return false;
            }

            try
            {
                if (IsUserCreatorOrOwner())
                {
                    return !TaskData.IsQuickTask
                        ? PermissionService.HasP801Permission()
                        : PermissionService.HasP811Permission();
                }

                if (UserProfileService.Profile.LoginLocation.Id != TaskData.Location.Id &&
                    !UserProfileService.Profile.PrimaryAdditionalChildrenLocationIds.Contains(TaskData.Location.Id.ToLong()))
                {
                    return false;
                }

                return !TaskData.IsQuickTask
                    ? PermissionService.HasP801Permission()
                    : PermissionService.HasP811Permission();
            }
            catch (Exception e)
            {
                e.TrackError();
            }

            return false;
        }

        /// <summary>
        /// Opens the create page modally with the current TaskData and configures it for editing
        /// before it shows.
        /// </summary>
        private async Task EditTask()
        {
            await NavigationService
                .OpenModalAsync<CreateTaskViewModel>(TaskData, (initVm) =>
                {
                    initVm.CanSeeTaskTypeToggle = true;
                    initVm.PageBar = PageBarType.NavigationBar;
                    initVm.SaveBtnText = AppStrings.Save;
                    initVm.IsSettingsDeactivated = true;
                });
        }
        #endregion

        # region CanForceClose

        /// <summary>
        /// Requires a completed workflow that did not fail and a status of Distributed, Completed
        /// or Reopened. Regular tasks also need P804 and a task location equal to the login
        /// location. Quick tasks need quick task creator permissions.
        /// </summary>
        private bool CanForceClose()
        {
            if (TaskData == null ||
                !TaskData.IsWorkflowProcessCompleted ||
                TaskData.IsWorkflowProcessFailed)
            {
                return false;
            }

            if (TaskData.Status != CorporateTaskStatusVm.Distributed
                && TaskData.Status != CorporateTaskStatusVm.Completed
                && TaskData.Status != CorporateTaskStatusVm.Reopened)
            {
                return false;
            }

            return !TaskData.IsQuickTask 
                ? PermissionService.HasP804Permission() && UserProfileService.Profile.LoginLocation.Id == TaskData.Location?.Id 
                : PermissionService.HasQuickTaskCreatorPermissions();
        }

        /// <summary>
        /// Only a true result from the service raises OnTaskDeleted; the page itself is not closed
        /// here. IsLoading is reset even when the call throws.
        /// </summary>
        private async Task ForceCloseTask()
        {
            try
            {
                IsLoading = true;
                if (await CorporateTaskService.ForceClose(TaskData))
                {
                    OnTaskDeleted?.Invoke(TaskData.Id);
                }
            }
            finally
            {
                IsLoading = false;
            }
        }
        #endregion
        
        #region CanReopen
        /// <summary>
        /// Requires a completed workflow that did not fail and a status outside Distributed,
        /// Completed and Reopened. Quick tasks are then always reopenable. Regular tasks need the
        /// reopen permission and a task location equal to the login location.
        /// </summary>
        private bool CanReopen()
        {
            if (TaskData == null || !TaskData.IsWorkflowProcessCompleted || TaskData.IsWorkflowProcessFailed)
            {
                return false;
            }

            if (TaskData.Status == CorporateTaskStatusVm.Distributed
                || TaskData.Status == CorporateTaskStatusVm.Completed
                || TaskData.Status == CorporateTaskStatusVm.Reopened)
            {
                return false;
            }

            return !TaskData.IsQuickTask
                ? PermissionService.HasPermissionsToReopenCorporateTask() &&
                  UserProfileService.Profile.LoginLocation.Id ==
                  TaskData.Location?.Id
                : true;
        }

        /// <summary>
        /// The service result is not inspected; IsLoading is reset even on failure.
        /// </summary>
        public async Task ReopenTask()
        {
            try
            {
                IsLoading = true;
                await CorporateTaskService.Reopen(TaskData);
            }
            finally
            {
                IsLoading = false;
            }
        }
        #endregion
        
        /// <summary>
        /// Requires a completed workflow that did not fail. Quick tasks use their own rules.
        /// Regular tasks need P802 and then any one of: creator or owner, login location match,
        /// P1301, P1303 with a primary or secondary location, or P1302 with a primary, secondary or
        /// reporting location.
        /// </summary>
        private bool CanDelete()
        {
            if (TaskData == null || !TaskData.IsWorkflowProcessCompleted || TaskData.IsWorkflowProcessFailed)
            {
                return false;
            }

            if (TaskData.IsQuickTask)
            {
                return CanDeleteQuickTask();
            }

            if (!PermissionService.HasP802Permission())
            {
                return false;
            }

            return IsUserCreatorOrOwner()
                || UserProfileService.Profile.LoginLocation.Id == TaskData.Location?.Id
                || PermissionService.HasP1301Permission()
                || (PermissionService.HasP1303Permission() && IsTaskLocationIsUsersPrimaryOrSecondary())
                || (PermissionService.HasP1302Permission() && IsTaskLocationIsUsersPrimaryOrSecondaryOrReporting());
        }
        
        /// <summary>
        /// Requires P812. Department managers may delete only quick tasks they created. Other users
        /// may also delete through P1301, or through P1302 or P1303 combined with the matching
        /// location check.
        /// </summary>
        private bool CanDeleteQuickTask()
        {
            if (!PermissionService.HasP812Permission())
            {
                return false;
            }

            if (PermissionService.IsUserDepartmentManager())
            {
                return TaskData.Creator.Id == UserProfileService.Profile.Id.ToLong();
            }

            return TaskData.Creator.Id == UserProfileService.Profile.Id.ToLong()
                   || PermissionService.HasP1301Permission()
                   || (PermissionService.HasP1302Permission() &&
                       IsTaskLocationIsUsersPrimaryOrSecondaryOrReporting())
                   || (PermissionService.HasP1303Permission() &&
                       IsTaskLocationIsUsersPrimaryOrSecondary());
        }

        /// <summary>
        /// Compares the creator and owner ids as strings against the profile's string Id.
        /// </summary>
        private bool IsUserCreatorOrOwner()
        {
            return TaskData.Creator.Id.ToString() == UserProfileService.Profile.Id ||
                   TaskData.Owner.Id.ToString() == UserProfileService.Profile.Id;
        }

        /// <summary>
        /// True when the task location is the login location or the primary location. A missing
        /// PrimaryLocation or a null AdditionalLocations list also yields true. Otherwise any
        /// additional location with the same id counts.
        /// </summary>
        private bool IsTaskLocationIsUsersPrimaryOrSecondary()
        {
            if (UserProfileService.Profile.LoginLocation.Id == TaskData.Location.Id)
            {
                return true;
            }

            if (UserProfileService.Profile.PrimaryLocation == null ||
                UserProfileService.Profile.PrimaryLocation.Id == TaskData.Location.Id)
            {
                return true;
            }

            return UserProfileService.Profile.AdditionalLocations == null ||
                   UserProfileService.Profile.AdditionalLocations.Any(x =>
                       x.Id == TaskData.Location.Id);
        }

        /// <summary>
        /// False when the task location has no id; otherwise the id is looked up in
        /// PrimaryAdditionalChildrenLocationIds.
        /// </summary>
        private bool IsTaskLocationIsUsersPrimaryOrSecondaryOrReporting()
        {
            return TaskData.Location.Id != null &&
                    UserProfileService.Profile.PrimaryAdditionalChildrenLocationIds.Contains(
                        TaskData.Location.Id.ToLong());
        }

        /// <summary>
        /// Recurring tasks ask for confirmation first, while IsLoading is already set. Declining
        /// returns early, and finally still clears IsLoading. On success the toast, both callbacks
        /// and the page close follow in that order. Exceptions are logged and rethrown.
        /// </summary>
        private async Task DeleteTask()
        {
            try
            {
                IsLoading = true;

                bool result;

                if (_isRecurringTask)
                {
                    var isConfirm = await UserDialogs.Instance.ConfirmAsync(
                        AppStrings.DeleteRecurringTaskConfirm, AppStrings.AreYouSure,
                        AppStrings.Delete, AppStrings.Cancel);
                    if (!isConfirm)
                    {
                        return;
                    }
                    result = await CorporateTaskService.DeleteRecurringRemote(_taskId);
                }
                else
                {
                    result = await CorporateTaskService.DeleteRemote(_taskId);
                }

                if (result)
                {
                    AppStrings.DeleteTaskSuccess.ToToast(ToastNotifier.ToastType.Success);

                    OnTaskUpdated?.Invoke();
                    OnTaskDeleted?.Invoke(TaskData.Id);
                    await NavigationService.CloseAsync(this);
                }
            }
            catch (Exception e)
            {
                Console.WriteLine(e);
                throw;
            }
            finally
            {
                IsLoading = false;
            }
        }

        #region Recall and Nudge
        /// <summary>
        /// Only a distribution workflow that completed with a failure can be recalled. The task
        /// must be a role task that is neither quick, store visit nor quick walk, and the user
        /// needs P804 and a login location matching the task location.
        /// </summary>
        private bool CanRecall()
        {
            if (TaskData == null)
            {
                return false;
            }

            if (TaskData.WorkflowProcessName != WorkflowProcessNames.TaskDistributionWorkflow ||
                !TaskData.IsWorkflowProcessCompleted ||
                !TaskData.IsWorkflowProcessFailed)
            {
                return false;
            }

            if (TaskData.IsQuickTask || TaskData.IsStoreVisitTask || TaskData.IsQuickWalkTask || !TaskData.IsRoleTask)
            {
                return false;
            }

            return PermissionService.HasP804Permission() &&
                   UserProfileService.Profile.LoginLocation.Id ==
                   TaskData.Location?.Id;
        }

        /// <summary>
        /// The checks run in sequence: allowed status, no failed distribution, role task,
        /// distribution options permission, nudge notifications enabled, and at least one
        /// notification type on. Quick tasks then need P811 and the user as creator. Others need
        /// P801 and a login or child location matching the task.
        /// </summary>
        private bool CanNudge()
        {
            if (TaskData == null)
            {
                return false;
            }

            var isEnabledForStatus =
                TaskData.Status == CorporateTaskStatusVm.Distributed
                || TaskData.Status == CorporateTaskStatusVm.Completed
                || TaskData.Status == CorporateTaskStatusVm.Reopened;

            if (!isEnabledForStatus)
            {
                return false;
            }

            if (TaskData.WorkflowProcessName == WorkflowProcessNames.TaskDistributionWorkflow &&
                TaskData.IsWorkflowProcessCompleted &&
                TaskData.IsWorkflowProcessFailed)
            {
                return false;
            }

            if (!TaskData.IsRoleTask)
            {
                return false;
            }

            if (!PermissionService.HasDistrOptionsChangePermission())
            {
                return false;
            }

            var isEnableOpenTaskNotification =
                UserProfileService.Settings.NotificationsSettings
                    .FirstOrDefault(x =>
                        x.NotificationType == NotificationType.DistributedTaskNudge)
                    ?.IsEnable ?? false;
            if (!isEnableOpenTaskNotification)
            {
                return false;
            }

            var isAnyNotificationTypeOn = UserProfileService.Settings
                .NotificationsSettings.Any(x => x.IsEnable);
            if (!isAnyNotificationTypeOn)
            {
                return false;
            }

            if (TaskData.IsQuickTask)
            {
                return PermissionService.HasP811Permission() &&
                       TaskData.Creator.Id.ToString() ==
                       UserProfileService.Profile.Id;
            }

            return PermissionService.HasP801Permission() &&
                   (UserProfileService.Profile.LoginLocation.Id ==
                    TaskData.Location.Id ||
                    UserProfileService.Profile
                        .PrimaryAdditionalChildrenLocationIds.Contains(
                            TaskData.Location.Id.ToLong()));
        }

        /// <summary>
        /// The failure flag is saved before ThrowWorkflowError clears it. On success the page
        /// reports, notifies and closes. On failure the flag is restored so the error message and
        /// recall option come back, without the retry dialog, and the toolbar is rebuilt.
        /// </summary>
        public async Task RecallTask()
        {
            if (TaskData == null)
            {
                return;
            }

            bool result = false;
            var wasWorkflowFailed = TaskData.IsWorkflowProcessFailed;
            try
            {
                IsLoading = true;
                ThrowWorkflowError();
                result = await CorporateTaskService.Recall(TaskData.Id);
            }
            finally
            {
                IsLoading = false;
            }

            if (result)
            {
                AppStrings.Successful.ToToast(ToastNotifier.ToastType.Success);
                OnTaskUpdated?.Invoke();
                OnTaskDeleted?.Invoke(TaskData.Id);
                await NavigationService.CloseAsync(this);
            }
            else
            {
                AppStrings.RecallFailure.ToToast(ToastNotifier.ToastType.Error);
                TaskData.IsWorkflowProcessFailed = wasWorkflowFailed;
                ShowWorkflowAlert(false);
                Device.BeginInvokeOnMainThread(async () => await SetupToolBar());
            }
        }

        /// <summary>
        /// Passes only the task id to the nudge page.
        /// </summary>
        private async Task NudgeReceivers()
        {
            await NavigationService.OpenAsync<NudgeViewModel>(_taskData.Id);
        }
        #endregion

        /// <summary>
        /// Each attachment goes through Copy() instead of handing over the list's own items. Tasks
        /// without an AssignedRole export as team tasks, and the rest as corporate tasks.
        /// </summary>
        private async void OpenExportOptions()
        {
            var exportData = new ExportData
            {
                Id = _taskId,
                Attachments = AttachmentList != null
                    ? new ObservableCollection<AttachmentVm>(AttachmentList.Select(x => x.Copy()))
                    : new ObservableCollection<AttachmentVm>()
            };

            if (TaskData.AssignedRole == null)
            {
                exportData.Module = ModuleEnum.TeamTaskModule;
            }
            else
            {
                exportData.Module = ModuleEnum.CorporateTaskModule;
            }

            await NavigationService.OpenModalAsync<ExportOptionsViewModel>(exportData);
        }

        #region Tap
        private async Task OpenFullTaskDetailPage()
        {
            // Clearing IsActive stops ShowWorkflowAlert from showing its dialog while the full
            // detail page covers this one.
            IsActive = false;

            await NavigationService.OpenModalAsync<CorporateFullTaskDetailViewModel>(TaskData.Id, initVm =>
            {
                initVm.TaskType = TaskType;
            });
        }

        /// <summary>
        /// Does nothing when there is no task or its workflow failed. Local tasks and undistributed
        /// tasks get an explanatory alert instead. Otherwise the tree page receives the task, a
        /// reload callback and the communication and store-visit flags taken from TaskType.
        /// </summary>
        private async Task OpenLocationTreePage()
        {
            if (TaskData?.IsWorkflowProcessFailed ?? true)
            {
                return;
            }

            if (TaskData.IsLocal)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.BadConnectionMessage,
                    AppStrings.FeatureNotAvailableForTask, AppStrings.OK);
                return;
            }

            if (!TaskData.IsDistributed)
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.TaskNotDistributedMessage,
                    AppStrings.Warning,
                    AppStrings.OK);
                return;
            }

            await NavigationService.OpenAsync<CorporateTaskLocationTreeViewModel>(TaskData, vm =>
            {
                vm.OnTaskUpdated = ReloadData;
                vm.IsCommunicationTask = TaskType == TaskTypes.CommunicationsTask;
                vm.IsStoreVisitTask = TaskType == TaskTypes.StoreVisitTask;
            });
        }

        /// <summary>
        /// Opens only after at least one distributed task has arrived. It does nothing when there
        /// is no task or its workflow failed.
        /// </summary>
        private async Task OpenAssignees()
        {
            if (TaskData?.IsWorkflowProcessFailed ?? true)
            {
                return;
            }

            if (tasks?.Count > 0)
            {
                var vm = await NavigationService.OpenAsync<CorporateTaskAssigneeViewModel>(TaskData);
                if (vm != null)
                {
                    vm.OnReloadData = ReloadData;  
                }
            }
        }

        /// <summary>
        /// The parameter must be ItemTappedEventArgs or null; the explicit cast throws for any
        /// other type.
        /// </summary>
        private async Task OpenAttachment(object param)
        {
            if (((ItemTappedEventArgs)param)?.Item is AttachmentVm attachment)
            {
                await AttachmentHelper.OpenPreview(attachment);
            }
        }

        /// <summary>
        /// Skips subtasks that cannot be opened. A running or failed workflow shows an alert
        /// instead of opening. Otherwise the subtask opens read-only, flagged recurring when this
        /// page shows a recurring task.
        /// </summary>
        private async Task OpenSubtask(object param)
        {
            var subtask = (SubtaskVm)((PanelTappedEventArgs)param)?.Context;
            if (subtask == null || !subtask.IsCanBeOpened)
            {
                return;
            }

            if (TaskData == null)
            {
                return;
            }

            if (TaskData.IsWorkflowProcessing)
            {
                await UserDialogs.Instance.AlertAsync(
                    TaskData.WorkflowProcessingDescription,
                    AppStrings.Warning, AppStrings.OK);
                return;
            }

            if (TaskData.IsWorkflowProcessFailed)
            {
                await UserDialogs.Instance.AlertAsync(TaskData.WorkflowErrorMessage,
                    AppStrings.Error, AppStrings.OK);
                return;
            }

            var bundle = new SubtaskIntentBundle
            {
                TaskId = TaskData.Id,
                IsReadOnly = true,
                SubtaskData = subtask,
                IsRecurring = IsRecurringTask
            };

            await NavigationService.OpenModalAsync<SubtaskDetailViewModel>(bundle);
        }

        /// <summary>
        /// Uses the same workflow gates as OpenSubtask. Custom-form requirements open the survey
        /// gallery for their form guid, and file-upload requirements open the attachment gallery
        /// for the task's UniqueGuid. Both show the filter only for role tasks.
        /// </summary>
        private async Task OpenRequirement(object param)
        {
            var requirement = (RequirementVm)((PanelTappedEventArgs)param)?.Context;
            if (requirement == null ||
                !requirement.IsCanBeOpened || TaskData == null)
            {
                return;
            }

            if (TaskData.IsWorkflowProcessing)
            {
                await UserDialogs.Instance.AlertAsync(
                    TaskData.WorkflowProcessingDescription,
                    AppStrings.Warning, AppStrings.OK);
                return;
            }

            if (TaskData.IsWorkflowProcessFailed)
            {
                await UserDialogs.Instance.AlertAsync(TaskData.WorkflowErrorMessage,
                    AppStrings.Error, AppStrings.OK);
                return;
            }

            if(requirement is CustomFormRequirementVm custromFormRequirement)
            {
                await NavigationService.OpenAsync<SurveyGalleryViewModel>(
                TaskData.Id, (vm) =>
                {
                    vm.IsFilterVisible = _taskData.IsRoleTask;
                    vm.CustomFormGuid = custromFormRequirement.CfGuid;
                });
            }
            else if(requirement is FileUploadRequirementVm)
            {
                await NavigationService.OpenAsync<AttachmentsGalleryViewModel>(
                TaskData.Id, (vm) =>
                {
                    vm.IsFilterVisible = _taskData.IsRoleTask;
                    vm.PredistributedTaskGuid = TaskData.UniqueGuid;
                });
            }
        }
        #endregion
    }
}
