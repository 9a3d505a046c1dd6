/*
 * Backs the details screen for one distributed validation task: showing its summary, distribution
 * departments, requirements, subtasks, attachments and comments, and offering validate, reopen,
 * export and survey-result actions. Initialize reads the navigation array and subscribes to the
 * task in the distributed task service. Each task update goes to OnValidationTaskChanged, which
 * refreshes state on the main thread. On the first update it also subscribes to the task's
 * requirements and subtasks, and the requirements handler in turn subscribes once to the task's
 * attachments. The page closes itself when an update shows the task validated or newly moved to
 * NotComplete, or when the API reports the task deleted.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Reactive.Subjects;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Models.Tasks.Requirements;
using ZennoVex.Models.Tasks.Subtasks;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Modules.ExportModule;
using ZennoVex.Modules.ExportModule.Models;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.Api.Models;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.Tasks.Requirements;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Comments;
using ZennoVex.ViewModels.Comments.NewComment;
using ZennoVex.ViewModels.CustomForms.Viewer;
using ZennoVex.ViewModels.Export;
using Xamarin.Essentials;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.Tasks.ValidationTask.ValidationTaskDetails
{
    /// <summary>
    /// Keeps _additionalDataSubscribed, _isRequirementSubscribed and _taskId across callbacks, so
    /// the follow-on subscriptions are made only once per Initialize and later reloads reuse the
    /// current task id.
    /// </summary>
    public class ValidationTaskDetailsViewModel : CachingBaseViewModel
    {
        #region -- Private members --

        /// <summary>
        /// Each service property is expression-bodied, so every access resolves the service again
        /// from the Splat locator instead of holding a reference.
        /// </summary>
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();
        private IRequirementService _requirementService => Locator.Current.GetService<IRequirementService>();
        private IAttachmentService _attachmentService => Locator.Current.GetService<IAttachmentService>();
        private IValidationTaskService ValidationTaskService => Locator.Current.GetService<IValidationTaskService>();
        private ISubtaskService SubtaskService => Locator.Current.GetService<ISubtaskService>();

        #region Show / Hide panel data

        private bool _isExpandSubtaskPanel;
        private ObservableCollection<SubtaskVm> _subtasks = new ObservableCollection<SubtaskVm>();
        private bool _isMultiAttachmentsPanelVisible;
        private bool _isSingleAttachmentsPanelVisible;
        private AttachmentVm _singleAttachment;
        private bool _isExpandAttachmentPanel;
        private ObservableCollection<AttachmentVm> _attachmentList = new ObservableCollection<AttachmentVm>();

        /// <summary>
        /// Set on the first task update and then updated in place by InvalidateState; most handlers
        /// read TaskDetail.Id, so they depend on it being set first.
        /// </summary>
        private DistributedTaskVm _taskDetail;

        #endregion

        private ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel history = new ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel();
        private string _title = string.Empty;
        private string _validationText = string.Empty;
        private List<RequirementVm> _requirements = new List<RequirementVm>();
        private ImageSource assignToImage;

        #region -- Summary section --

        private string completedOn = string.Empty;
        private bool viewServeyResultVisibility;
        /// <summary>
        /// Starts as the unassigned text; UpdateAssignee only overwrites it when a user is present,
        /// so a null assignee leaves whatever value it had before.
        /// </summary>
        private string assignedTo = AppStrings.Unassigned;
        private string responsibility = string.Empty;

        #endregion

        /// <summary>
        /// Becomes true the first time requirements arrive and is never reset in this class.
        /// </summary>
        private bool dataLoaded;

        #region -- Validation section --

        private bool showValidateActions;

        #endregion

        #region -- Comments section --

        private bool _isCommentPanelExpanded;
        private int _commentsCount;
        private string _distributionDepartment = string.Empty;

        #endregion

        /// <summary>
        /// Optional second navigation item; only its ValidationText is used, copied into
        /// ValidationText when not blank.
        /// </summary>
        private CorporateTaskData _validationTaskData;
        private string _taskId;
        /// <summary>
        /// Guards the one-time requirement and subtask subscriptions; it is reset in Initialize,
        /// set inside the main-thread task handler and read by LoadData, hence volatile.
        /// </summary>
        private volatile bool _additionalDataSubscribed;
        /// <summary>
        /// Makes sure the attachment list subscription is created once, even though the
        /// requirements callback can fire many times.
        /// </summary>
        private bool _isRequirementSubscribed;

        #endregion

        #region -- Public properties --

        /// <summary>
        /// Флаг раскрытия панели со списком подзадач
        /// </summary>
        public bool IsExpandSubtaskPanel
        {
            get => _isExpandSubtaskPanel;
            set
            {
                _isExpandSubtaskPanel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Список подзадач
        /// </summary>
        public ObservableCollection<SubtaskVm> Subtasks
        {
            get => _subtasks;
            set
            {
                _subtasks = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Флаг показа списка вложений на панели вложений
        /// </summary>
        public bool IsMultiAttachmentsPanelVisible
        {
            get => _isMultiAttachmentsPanelVisible;
            set
            {
                _isMultiAttachmentsPanelVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Флаг показа кнопки одного единственного вложения
        /// </summary>
        public bool IsSingleAttachmentsPanelVisible
        {
            get => _isSingleAttachmentsPanelVisible;
            set
            {
                _isSingleAttachmentsPanelVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Единственное вложение
        /// </summary>
        public AttachmentVm SingleAttachment
        {
            get => _singleAttachment;
            set
            {
                _singleAttachment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Флаг раскрытия панели со списком вложений
        /// </summary>
        public bool IsExpandAttachmentPanel
        {
            get => _isExpandAttachmentPanel;
            set
            {
                _isExpandAttachmentPanel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Список вложений
        /// </summary>
        public ObservableCollection<AttachmentVm> AttachmentList
        {
            get => _attachmentList;
            set
            {
                _attachmentList = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Setting the task also raises IsDistributionDepartmentVisible so bindings recheck it
        /// together with the new task.
        /// </summary>
        public DistributedTaskVm TaskDetail
        {
            get => _taskDetail;
            set
            {
                _taskDetail = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsDistributionDepartmentVisible));
            }
        }

        /// <summary>
        /// Лог данных по текущей задаче
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel History
        {
            get => history;
            set
            {
                history = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Список требований к выполниению задачи
        /// </summary>
        public List<RequirementVm> Requirements
        {
            get => _requirements;
            set
            {
                _requirements = value;
                OnPropertyChanged();
            }
        }
        /// <summary>
        /// Загловок экрана
        /// </summary>
        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Текст из топа валидации
        /// </summary>
        public string ValidationText
        {
            get => _validationText;
            set
            {
                _validationText = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Holds either the assignee's icon or the "no_account_photo.png" fallback set in
        /// UpdateAssignee.
        /// </summary>
        public ImageSource AssignToImage
        {
            get => assignToImage;
            set
            {
                assignToImage = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Флаг видимости кнопки просмотра результата опроса
        /// </summary>
        public bool ViewServeyResultVisibility
        {
            get => viewServeyResultVisibility;
            set
            {
                viewServeyResultVisibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Дата окончания выполнения
        /// </summary>
        public string CompletedOn
        {
            get => completedOn;
            set
            {
                completedOn = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Display name of the assigned user, filled from UpdateAssignee.
        /// </summary>
        public string AssignedTo
        {
            get => assignedTo;
            set
            {
                assignedTo = value;
                OnPropertyChanged();
            }
        }

        public string Responsibility
        {
            get => responsibility;
            set
            {
                responsibility = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Indicates that at least one requirements update has been received.
        /// </summary>
        public bool DataLoaded
        {
            get => dataLoaded;
            set
            {
                dataLoaded = value;
                OnPropertyChanged();
            }
        }

        #region -- Validation section --
        /// <summary>
        ///  Доступность действий по валидации задачи
        /// </summary>
        public bool ShowValidateActions
        {
            get => showValidateActions;
            set
            {
                showValidateActions = value;
                OnPropertyChanged();
            }
        }

        #endregion

        /// <summary>
        /// Уведомлять о переоткрытии
        /// </summary>
        public bool IsReopenTaskNotifyAvailable { get; set; }

        public string DistributionDepartment
        {
            get => _distributionDepartment;
            set
            {
                _distributionDepartment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Read straight from the user settings on each get; there is no backing field.
        /// </summary>
        public bool IsDistributionDepartmentVisible => UserProfileService.Settings.UserSettings.DistributionDepartmentsEnabled;

        #region -- Comments section --

        /// <summary>
        /// Видимость панели комментариев
        /// </summary>
        public bool IsCommentPanelVisible => UserProfileService.Settings.UserSettings.AllowCommentsForTasks;

        public bool IsCommentPanelExpanded
        {
            get => _isCommentPanelExpanded;
            set
            {
                _isCommentPanelExpanded = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The setter also raises IsNoComments and IsCommentPanelVisible, since the first is
        /// computed from this count.
        /// </summary>
        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                _commentsCount = value;
                OnPropertyChanged();
                OnPropertyChanged(nameof(IsNoComments));
                OnPropertyChanged(nameof(IsCommentPanelVisible));
            }
        }

        /// <summary>
        /// True for zero or a negative count, e.g. CommentsCount = 0 gives true and 3 gives false.
        /// </summary>
        public bool IsNoComments => CommentsCount <= 0;

        #endregion

        #endregion

        #region -- Public commands --

        /// <summary>
        /// Переход на страницу с подробностями результатов опроса
        /// </summary>
        public ICommand OpenMorePageCommand => new LockedCommand(OpenSurveyResultsPage);
        /// <summary>
        /// Each read of a command property builds a new LockedCommand, so the view gets a new
        /// instance on every binding read.
        /// </summary>
        public ICommand AttachmentCommand => new LockedCommand(new Func<object, Task>(OnAttachmentClick));

        /// <summary>
        /// Переоткрыть задачу
        /// </summary>
        public ICommand ReopenCommand => new LockedCommand(ReopenTask);

        /// <summary>
        /// Валидировать задачу
        /// </summary>
        public ICommand ValidateCommand => new LockedCommand(ValidateTask);

        #region -- Comments section commands--

        /// <summary>
        /// Unlike the other actions, the comment commands use a plain Command, so they are not
        /// wrapped in LockedCommand.
        /// </summary>
        public ICommand CommentCommand => new Command(async () => await ShowComments());
        public ICommand AddCommentCommand => new Command(async () => await AddComments());

        #endregion

        #endregion

        #region -- Public Delegates --

        /// <summary>
        /// Awaited by InvalidateState before the page closes, so the caller can refresh its own
        /// data first.
        /// </summary>
        public Func<Task> OnDataRefreshed { get; set; }

        #endregion

        #region -- Constructors --

        /// <summary>
        /// Sets the back button title to the summary text.
        /// </summary>
        public ValidationTaskDetailsViewModel()
        {
            BackPageTitle = AppStrings.Summary;
        }

        #endregion

        /// <summary>
        /// Expects navigationData as an object array: index 0 a ValidationTaskDistributionItem and
        /// index 1 an optional CorporateTaskData; any other shape only skips the matching setup.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // Reset so that a re-initialized instance creates the requirement and subtask
            // subscriptions again on its first task update.
            _additionalDataSubscribed = false;

            // Listens to API state from these four services so OnApiStateChanged can react, for
            // example to a deleted task.
            AddApiStateListenerToService(DistributedTaskService);
            AddApiStateListenerToService(_requirementService);
            AddApiStateListenerToService(_attachmentService);
            AddApiStateListenerToService(ValidationTaskService);

            if (navigationData is object[] dataArray)
            {
                if (dataArray.Length > 1)
                {
                    if (dataArray[1] is CorporateTaskData validationTaskData)
                    {
                        _validationTaskData = validationTaskData;
                    }
                }

                if (dataArray.Length > 0)
                {
                    // The subscription is keyed by the distribution task id as a string; later
                    // updates arrive in OnValidationTaskChanged.
                    if (dataArray[0] is ValidationTaskDistributionItem distributedTaskItem)
                    {
                        Title = distributedTaskItem.LocationName;
                        _taskId = distributedTaskItem.DistrTaskId.ToString();
                        Subscribe<DistributedTask, DistributedTaskVm>(DistributedTaskService, OnValidationTaskChanged, distributedTaskItem.DistrTaskId.ToString());
                    }
                }
            }

            // Reopen notification is offered if any LocationTaskReopened notification setting is
            // enabled; with none it stays false.
            var userNotifications = UserProfileService.Settings.NotificationsSettings;
            IsReopenTaskNotifyAvailable = userNotifications
                .Where(x => x.NotificationType == NotificationType.LocationTaskReopened)
                .Any(x => x.IsEnable);
        }

        /// <summary>
        /// Clears the refresh callback before base disposal so a pending InvalidateState finds it
        /// null and does not call back into the caller.
        /// </summary>
        public override void Dispose()
        {
            OnDataRefreshed = null;
            base.Dispose();
        }

        /// <summary>
        /// Always resynchronizes the task itself; requirements and subtasks are resynchronized only
        /// after the first task update, since TaskDetail.Id is needed and is set only then.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();
            await DistributedTaskService.SynchronizeAsync(_taskId);
            if (_additionalDataSubscribed)
            {
                await _requirementService.SynchronizeAllAsync(TaskDetail.Id);
                await SubtaskService.SynchronizeAllAsync(TaskDetail.Id, false);
            }
        }

        /// <summary>
        /// Null updates are ignored. The rest runs on the main thread: it merges the item into
        /// TaskDetail (and may close the page), then refreshes the validation text, departments,
        /// comment count, assignee and validate actions, and finally rebuilds the toolbar.
        /// </summary>
        private void OnValidationTaskChanged(DistributedTaskVm distributedTaskItem)
        {
            if (distributedTaskItem == null)
            {
                return;
            }

            // Collapses the attachment panel and records the item's Id in _taskId, which is then
            // used by the requirements subscription and by reopen.
            IsExpandAttachmentPanel = false;
            _taskId = distributedTaskItem.Id;
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Runs before the rest so the later steps read TaskDetail already holding the new
                // values.
                await InvalidateState(distributedTaskItem);

                try
                {
                    IsDataAvailable = true;
                    IsExpandSubtaskPanel = false;

                    // Only a non-blank text replaces ValidationText, so an empty value in the
                    // navigation data keeps the current text.
                    if (!string.IsNullOrWhiteSpace(_validationTaskData?.Data?.ValidationText))
                    {
                        ValidationText = _validationTaskData?.Data?.ValidationText;
                    }

                    // The first update creates the requirement and subtask list subscriptions and
                    // starts both synchronizations; later updates skip this.
                    if (!_additionalDataSubscribed)
                    {
                        _additionalDataSubscribed = true;
                        SubscribeOnList<Services.App.Models.Tasks.Requirements.Requirement, RequirementVm>(_requirementService, OnRequirementsChanged, _taskId, _requirementService.RequirementsByTaskId);
                        SubscribeOnList<Subtask, SubtaskVm>(SubtaskService, OnSubtasksChanged, TaskDetail.Id, SubtaskService.SubtasksByTaskId);

                        // These synchronizations are started without being awaited, so the handler
                        // continues while they run.
                        _requirementService.SynchronizeAllAsync(TaskDetail.Id);
                        SubtaskService.SynchronizeAllAsync(TaskDetail.Id);
                    }

                    // CompletedOn is refreshed only when TaskDetail has a CompletedBy value;
                    // otherwise the previous text stays.
                    if (TaskDetail.CompletedBy != null)
                    {
                        CompletedOn = distributedTaskItem.CompletedAt?.ToDateTimeFormat(DateTimeFormatType.DateTimeFormat);
                    }

                    // Department text rules: missing or empty list, or any null entry, gives "-".
                    // With departments A and B, an empty DistrDepartmentId gives "A, B", and an id
                    // matching B gives "B". An id that matches none gives null.
                    if (TaskDetail.Parent.DistributionDepartments != null &&
                        TaskDetail.Parent.DistributionDepartments.Any())
                    {
                        if (TaskDetail.Parent.DistributionDepartments.All(x => x != null))
                        {
                            if (!string.IsNullOrEmpty(TaskDetail.DistrDepartmentId))
                            {
                                DistributionDepartment = TaskDetail.Parent.DistributionDepartments
                                    .FirstOrDefault(x => x.Id == TaskDetail.DistrDepartmentId)?
                                    .Name;
                            }
                            else
                            {
                                DistributionDepartment = string.Join(", ",
                                    TaskDetail.Parent.DistributionDepartments.Select(x => x.Name));
                            }
                        }
                        else
                        {
                            DistributionDepartment = "-";
                        }
                    }
                    else
                    {
                        DistributionDepartment = "-";
                    }

                    // Resets the comment count from the task (0 when missing) and collapses the
                    // comment panel on every update.
                    CommentsCount = TaskDetail?.CommentsCount ?? 0;
                    IsCommentPanelExpanded = false;
                    UpdateTaskDetails();
                }
                catch (Exception ex)
                {
                    ex.TrackError();
                }

                // Runs after the try block, so the toolbar is rebuilt even if updating details
                // throws.
                await SetupToolBar();
            });
        }

        /// <summary>
        /// Merges the incoming subtasks into the current collection on the main thread, then
        /// rebuilds the toolbar.
        /// </summary>
        private void OnSubtasksChanged(IList<SubtaskVm> subtasks)
        {
            Device.BeginInvokeOnMainThread(async () =>
            {
                Subtasks = Subtasks.Merge(subtasks);
                await SetupToolBar();
            });
        }

        /// <summary>
        /// Merges the new item into TaskDetail and closes the page when the task is validated or
        /// has moved to NotComplete. The old status is captured before the merge: old Complete with
        /// new NotComplete closes, but on the first update the old status is null, so only
        /// IsValidated can close.
        /// </summary>
        private async Task InvalidateState(DistributedTaskVm newItem)
        {
            var oldStatus = TaskDetail?.Status;

            // The first item becomes TaskDetail itself; later items are copied into the same
            // instance, and the property change is raised by hand because the reference does not
            // change.
            if (TaskDetail == null)
            {
                TaskDetail = newItem;
            }
            else
            {
                TaskDetail.CopyPropertiesFrom(newItem);
                OnPropertyChanged(nameof(TaskDetail));
            }

            if ((TaskDetail != null)
                && (newItem?.IsValidated == true
                    || (oldStatus != null
                        && newItem?.Status != oldStatus
                        && newItem?.Status == DistributedTaskStatusVm.NotComplete)))
            {
                if (OnDataRefreshed != null)
                {
                    await OnDataRefreshed();
                }

                // Waits half a second after the refresh callback before closing the page.
                await Task.Delay(500);
                await NavigationService.CloseAsync(this, true);
            }
        }

        /// <summary>
        /// A failed call with ApiError.TaskDeleted closes the page on the main thread and returns
        /// true without calling the base handler; any other state goes to the base.
        /// </summary>
        protected override bool OnApiStateChanged(object sender, ApiState apistate)
        {
            if (!apistate.Success
                && apistate.ApiErrorInfo.ApiError == ApiError.TaskDeleted)
            {
                Device.BeginInvokeOnMainThread(async () => await NavigationService.CloseAsync(this, true));
                return true;
            }

            return base.OnApiStateChanged(sender, apistate);
        }

        /// <summary>
        /// Replaces the requirement list and derives the rest from it. A completed custom form
        /// turns on the survey result button, and it is never turned off here. A file upload
        /// requirement triggers the one-time attachment subscription and seeds AttachmentList from
        /// its attachments.
        /// </summary>
        private void OnRequirementsChanged(IList<RequirementVm> requirements)
        {
            try
            {
                Requirements = new List<RequirementVm>(requirements);
                DataLoaded = true;
                
                foreach (var item in Requirements)
                {
                    if (item.RequirementType == TaskRequirementType.CustomForm && item.IsCompleted)
                    {
                        ViewServeyResultVisibility = true;
                    }
                    
                    if (item is FileUploadRequirementVm fileUploadRequirement)
                    {
                        // The attachment subscription is keyed by TaskDetail.Id, and the flag set
                        // after it stops later requirement updates from subscribing again.
                        if (!_isRequirementSubscribed)
                        {
                            SubscribeOnList<Attachment, AttachmentVm>(_attachmentService, OnFileUploadAttachmentChanged, TaskDetail.Id, _attachmentService.AttachmentsByOwningEntityId);
                        }

                        // AttachmentList is replaced only when the requirement has at least one
                        // attachment, so an empty list keeps the current attachments.
                        if (fileUploadRequirement?.Attachments?.Count > 0)
                        {
                            AttachmentList = new ObservableCollection<AttachmentVm>(fileUploadRequirement.Attachments);
                        }

                        _isRequirementSubscribed = true;
                    }
                }

                // Rebuilds the toolbar on the main thread only when there is something to export:
                // a survey requirement, a response guid or attachments.
                if (GetSurveyResultsId() != null || !string.IsNullOrEmpty(TaskDetail?.CustomFormResponseGuid) || AttachmentList.Count > 0)
                {
                    Device.BeginInvokeOnMainThread(async () => await SetupToolBar());
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// Clears the toolbar and adds a single export button wired to OpenExportOptions.
        /// </summary>
        public override Task SetupToolBar()
        {
            ToolbarItems.Clear();

            var export = new ToolbarButtonItem
            {
                Source = "bar_icon_export.png",
                OnTap = OpenExportOptions,
                ItemAutomationId = "ToolbarButtonItemExport",
                ItemAutomationName = AppStrings.Export,
            };

            ToolbarItems.Add(export);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Builds the export request from TaskDetail. It adds the survey requirement id when there
        /// is one, always sets the response guid, and adds a copy of the attachment list only when
        /// it is not empty. It then opens the export options modal.
        /// </summary>
        private async void OpenExportOptions()
        {
            var exportObject = new ExportData { Id = TaskDetail.Id, Module = ModuleEnum.ValidationTaskModule };
            var surveyResultsId = GetSurveyResultsId();

            if (surveyResultsId != null)
            {
                exportObject.CustomFormId = surveyResultsId;
            }

            exportObject.CustomFormResponseGuid = TaskDetail.CustomFormResponseGuid;

            if (AttachmentList.Count > 0)
            {
                exportObject.Attachments = new ObservableCollection<AttachmentVm>(AttachmentList);
            }

            await NavigationService.OpenModalAsync<ExportOptionsViewModel>(
                exportObject,
                initVm =>
                {
                    // The attachments title is shown in the export view only when neither the
                    // single nor the multiple attachment panel is visible here.
                    initVm.IsAttachmentsViewTitleVisible = !IsMultiAttachmentsPanelVisible && !IsSingleAttachmentsPanelVisible;
                });
        }

        /// <summary>
        /// Обновление исполнителя, ответственной роли и доступности действий по валидации
        /// </summary>
        private void UpdateTaskDetails()
        {
            try
            {
                // Sets the assignee, the responsible role name and the validate action visibility
                // from the current TaskDetail.
                UpdateAssignee(TaskDetail?.AssignedUser);
                Responsibility = TaskDetail?.AssignedRole?.Name;

                //проверка на выполнения/валидации задачи
                if (TaskDetail?.Status == DistributedTaskStatusVm.NotComplete)
                {
                    ShowValidateActions = false;
                }
                else
                {
                    // Validate actions show for any status other than NotComplete, unless the task
                    // is already validated; a NotComplete task never shows them.
                    ShowValidateActions = TaskDetail?.IsValidated != true;
                }
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// The panel follows the attachment count: 0 hides both panels, 1 shows the single button
        /// and 2 or more shows the list. Non-image attachments get a file type icon, and the list
        /// is then merged on the main thread.
        /// </summary>
        private void OnFileUploadAttachmentChanged(IList<AttachmentVm> attachments)
        {
            IsMultiAttachmentsPanelVisible = attachments.Count > 1;
            IsSingleAttachmentsPanelVisible = attachments.Count == 1;

            foreach (var attachment in attachments)
            {
                if (!attachment.IsImage)
                {
                    attachment.Source = AttachmentHelper.GetIconWhiteForExt(attachment.FileExtension);
                }
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                AttachmentList.Merge(attachments);
                // The single attachment button shows the first entry after the merge, or null if
                // the list is empty.
                SingleAttachment = AttachmentList.FirstOrDefault();
            });
        }

        /// <summary>
        /// With a user, sets both name and icon; without one, sets only the placeholder image and
        /// leaves AssignedTo unchanged.
        /// </summary>
        private void UpdateAssignee(UserVm assignToUser)
        {
            if (assignToUser != null)
            {
                AssignedTo = assignToUser.Name;
                AssignToImage = assignToUser.Icon;
            }
            else
            {
                AssignToImage = "no_account_photo.png";
            }
        }

        /// <summary>
        /// Opens the custom form viewer for the first custom form requirement. The form and
        /// requirement ids are null when there is none, and IsDistributedTaskCompleted is always
        /// passed as false.
        /// </summary>
        private async Task OpenSurveyResultsPage()
        {
            var form = Requirements?.FirstOrDefault(x => x.RequirementType == TaskRequirementType.CustomForm) as
                CustomFormRequirementVm;
            var initModel = new CustomFormInitModel()
            {
                Type = CustomFormType.Tasks,
                IsDistributedTaskCompleted = false,
                RequirementId = form?.Id,
                OwnerId = TaskDetail.Id,
                ParentId = TaskDetail?.Parent?.Id,
                CfResponseGuid = TaskDetail.CustomFormResponseGuid,
                CfGuid = form?.CfGuid,
            };
            await NavigationService.OpenModalAsync<CustomFormsViewModel>(initModel);
        }

        /// <summary>
        /// Returns the Id of the last custom form requirement, or null when Requirements is null or
        /// has none; the loop keeps overwriting result, so with two forms the second wins.
        /// </summary>
        private string GetSurveyResultsId()
        {
            string result = null;

            if (Requirements == null)
            {
                return result;
            }

            foreach (var item in Requirements)
            {
                if (item.RequirementType == TaskRequirementType.CustomForm)
                {
                    result = item.Id;
                }
            }

            return result;
        }

        /// <summary>
        /// Resolves the tapped item to an AttachmentVm and opens its preview. When the single
        /// attachment button is shown, param is ignored and SingleAttachment is used; a list tap
        /// arrives as ItemTappedEventArgs and is unwrapped to its Item. Anything else does nothing,
        /// and preview errors are only tracked.
        /// </summary>
        public async Task OnAttachmentClick(object param)
        {
            if (IsSingleAttachmentsPanelVisible)
            {
                param = SingleAttachment;
            }

            if (param is ItemTappedEventArgs eventArgs)
            {
                param = eventArgs.Item;
            }

            if (param is AttachmentVm attachmentVm)
            {
                try
                {
                    await AttachmentHelper.OpenPreview(attachmentVm);
                }
                catch (Exception e)
                {
                    e.TrackError();
                }
            }
        }

        /// <summary>
        /// Asks the server to validate the task. On success it shows a toast and stores a mapped
        /// copy of TaskDetail with IsValidated set, leaving TaskDetail itself untouched. Nothing
        /// happens on failure.
        /// </summary>
        private async Task ValidateTask()
        {
            var succeed = await ValidationTaskService.ValidateTask(TaskDetail.Id);
            if (succeed)
            {
                AppStrings.Successful.ToToast(ToastNotifier.ToastType.Info);

                var distrTask = TaskDetail.Copy();
                distrTask.IsValidated = true;
                await DistributedTaskService.Insert(Mapper.Map<DistributedTaskVm, DistributedTask>(distrTask));
            }
        }

        /// <summary>
        /// Three paths. With task comments allowed, a comment modal collects an optional comment
        /// and the notify choice and calls CommentCreated. Otherwise, if notification is available,
        /// an action sheet asks whether to notify, and Cancel or dismissal does nothing. Otherwise
        /// the task is reopened without notification.
        /// </summary>
        private async Task ReopenTask()
        {
            if (UserProfileService.Settings.UserSettings.AllowCommentsForTasks)
            {
                var newCommentPage = await NavigationService.OpenModalAsync<NewCommentViewModel>(null, initVm =>
                {
                    initVm.CommentType = CommentType.DistributedTask;
                    initVm.Id = TaskDetail?.Id;
                    initVm.OwningEntityGuid = TaskDetail?.Parent?.UniqueGuid;
                    initVm.BarTitle = AppStrings.ReopenTask;
                    initVm.SaveBtnText = AppStrings.Reopen;
                    initVm.IsCommentOptional = true;
                    // The modal does not send the comment itself; it hands it to CommentCreated,
                    // which passes it with the reopen request.
                    initVm.SendCommentToServer = false;
                });

                if (newCommentPage != null)
                {
                    newCommentPage.IsNotifyAvailible = IsReopenTaskNotifyAvailable;
                    newCommentPage.IsNotify = false;
                    newCommentPage.OnCommentCreated = CommentCreated;
                }
            }
            else if (IsReopenTaskNotifyAvailable)
            {
                var response = await UserDialogs.Instance.ActionSheetAsync(null, AppStrings.Cancel, null, CancellationToken.None,
                    AppStrings.ReopenAndNotify,
                    AppStrings.DontNotify);

                if (response == AppStrings.ReopenAndNotify)
                {
                    CommentCreated(null, true);
                }
                else if (response == AppStrings.DontNotify)
                {
                    CommentCreated(null, false);
                }
            }
            else
                CommentCreated(null, false);
        }

        /// <summary>
        /// Reopens the task by _taskId with the optional comment and notify flag. A success toast
        /// is shown on the main thread, and a failure shows nothing. As async void, exceptions are
        /// not returned to any caller.
        /// </summary>
        private async void CommentCreated(Services.App.Models.Common.Comment comment, bool isNotify)
        {
            var succeed = await ValidationTaskService.ReopenTask(_taskId, isNotify, comment);
            if (succeed)
            {
                await Device.InvokeOnMainThreadAsync(() =>
                    AppStrings.Successful.ToToast(ToastNotifier.ToastType.Info));
            }
        }

        /// <summary>
        /// Opens the comments flow only when there is at least one comment.
        /// </summary>
        private async Task ShowComments()
        {
            if (!IsNoComments)
            {
                await AddComments();
            }
        }

        /// <summary>
        /// Collapses the panel first, then opens the comment chain, passing whether any comments
        /// exist.
        /// </summary>
        private async Task AddComments()
        {
            IsCommentPanelExpanded = false;
            await NavigationService.OpenChainedPage<CommentViewModel, NewCommentViewModel>(CommentsCount > 0, initVm =>
            {
                // Tasks without an assigned role use the DistributedTask comment type; those with
                // a role use QuickTask.
                initVm.CommentType = TaskDetail.AssignedRole == null ? CommentType.DistributedTask : CommentType.QuickTask;
                initVm.Id = TaskDetail?.Id;
                initVm.OwningEntityGuid = TaskDetail?.Parent?.UniqueGuid;
                // Writes the updated comment count back through the distributed task service.
                initVm.OnCommentUpdated = count => DistributedTaskService.UpdateCommentsCount(TaskDetail.Id, count);
            });
        }
    }
}
