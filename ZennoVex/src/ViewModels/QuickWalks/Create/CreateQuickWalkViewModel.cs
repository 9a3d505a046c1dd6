/*
 * View model for building a quick walk: a walk kept in local storage plus tasks added one by one
 * from photo, gallery, text or voice creators. Initialize either takes an existing walk id or
 * stores a new local walk under a fresh GUID, then subscribes to that walk. The first walk
 * delivered by that subscription becomes QuickWalk, may open a creator, and starts task and
 * attachment subscriptions that rebuild the task list. Every creator ends in CreateTask, which
 * writes the whole walk with the new task back to local storage. CreateOrUpdateQuickWalk saves the
 * walk, and HandleClose discards local work.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Acr.UserDialogs;
using AutoMapper;
using FFImageLoading;
using FFImageLoading.Cache;
using Plugin.Permissions;
using Plugin.Permissions.Abstractions;
using Splat;
using Syncfusion.ListView.XForms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using ZennoVex.ViewModels.Tasks.TaskCreationList;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.QuickWalks;
using ZennoVex.Models.Tasks;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Models.Tasks.QuickTasks;
using ZennoVex.Models.Tasks.QuickWalkTasks;
using ZennoVex.Providers;
using ZennoVex.Providers.DeviceInfo;
using ZennoVex.Providers.SpeechToText;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.App;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.QuickWalks;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.PhotoCreator;
using ZennoVex.ViewModels.QuickWalks.Summary;
using ZennoVex.ViewModels.QuickWalks.ToolCreator.TextCreator;
using ZennoVex.ViewModels.QuickWalks.ToolCreator.VoiceCreator;

namespace ZennoVex.ViewModels.QuickWalks.Create
{
    /// <summary>
    /// Each service property below asks Splat's Locator again on every access; no instance is kept
    /// in a field.
    /// </summary>
    public class CreateQuickWalkViewModel : CachingBaseViewModel
    {
        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();

        private IQuickTaskService QuickTaskService => Locator.Current.GetService<IQuickTaskService>();

        private IQuickWalkService QuickWalkService => Locator.Current.GetService<IQuickWalkService>();

        private IAppService AppService => Locator.Current.GetService<IAppService>();

        /// <summary>
        /// Set this before Initialize, which reads it for BackPageTitle. In edit mode only local
        /// tasks with status None are listed and the toolbar button is hidden. Closing deletes
        /// those tasks instead of the walk, and saving closes the page instead of opening the
        /// summary.
        /// </summary>
        private bool _isEditMode;
        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                _isEditMode = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// When its Id is above zero, CreateTask assigns new tasks to this role. Otherwise they go
        /// to User, and the two groups of notification flags apply the other way round.
        /// </summary>
        private RoleLevelVm _qtRole;
        public RoleLevelVm QTRole
        {
            get => _qtRole;
            set
            {
                _qtRole = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Reports no synchronization while the page is still initializing, even if the base class
        /// is synchronizing.
        /// </summary>
        public override bool IsSynchronizing => base.IsSynchronizing && !IsInitializing;

        private UserVm _user;
        public UserVm User
        {
            get => _user;
            set
            {
                _user = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// InitializeQuickWalk copies this location and its Id into a new walk, so it is needed
        /// whenever Initialize receives no id.
        /// </summary>
        public LocationVm QuickWalkLocation { get; set; }

        /// <summary>
        /// Used by CreateTask only when no role with a positive Id is chosen.
        /// </summary>
        private bool _notifyRecieverOnTaskAssigned;
        public bool NotifyRecieverOnTaskAssigned
        {
            get => _notifyRecieverOnTaskAssigned;
            set
            {
                _notifyRecieverOnTaskAssigned = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Like NotifyRecieverOnTaskAssigned, CreateTask applies this only to tasks assigned to a
        /// user.
        /// </summary>
        private bool _notifyCreatorOnTaskCompleted;
        public bool NotifyCreatorOnTaskCompleted
        {
            get => _notifyCreatorOnTaskCompleted;
            set
            {
                _notifyCreatorOnTaskCompleted = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Used by CreateTask only when a role with a positive Id is chosen. The next three
        /// notification flags follow the same rule.
        /// </summary>
        private bool _autoNudge;
        public bool AutoNudge
        {
            get => _autoNudge;
            set
            {
                _autoNudge = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Default of two days until the user changes it; CreateTask writes this value to each
        /// task.
        /// </summary>
        public long _autoNudgeDays = 2;

        public long AutoNudgeDays
        {
            get => _autoNudgeDays;
            set
            {
                _autoNudgeDays = value;
                OnPropertyChanged();
            }
        }

        private bool _notifyOwnerIfOverdue;
        public bool NotifyOwnerIfOverdue
        {
            get => _notifyOwnerIfOverdue;
            set
            {
                _notifyOwnerIfOverdue = value;
                OnPropertyChanged();
            }
        }

        private bool _notifyOwnerOnDistribution;
        public bool NotifyOwnerOnDistribution
        {
            get => _notifyOwnerOnDistribution;
            set
            {
                _notifyOwnerOnDistribution = value;
                OnPropertyChanged();
            }
        }

        private bool _notifyReceiverOnDistribution;
        public bool NotifyReceiverOnDistribution
        {
            get => _notifyReceiverOnDistribution;
            set
            {
                _notifyReceiverOnDistribution = value;
                OnPropertyChanged();
            }
        }


        /// <summary>
        /// InitializeQuickWalk copies this title into a new walk. It is a plain field, so changing
        /// it raises no property change.
        /// </summary>
        public string QuickWalkTitle = string.Empty;

        /// <summary>
        /// Normal until SetupPriorities, which the constructor starts without awaiting, replaces it
        /// with the user's default setting.
        /// </summary>
        private PriorityVm DefaultPriority = PriorityVm.Normal;

        private QuickWalkVm _quickWalk;
        public QuickWalkVm QuickWalk
        {
            get => _quickWalk;
            set
            {
                _quickWalk = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Static, so every instance shares it. OpenTaskCreator sets it and OnClose resets it to
        /// None. OpenTaskCreatorTool does nothing while it is None.
        /// </summary>
        public static QuickWalkTaskType CreatedTaskType;
        /// <summary>
        /// Passed to every creator view model and to the photo modal.
        /// </summary>
        public CreatingMode CreateTaskMode;
        /// <summary>
        /// Keeps the task-list subscription from being made more than once when the walk changes
        /// again.
        /// </summary>
        private bool _isTasksSubscribed;
        /// <summary>
        /// Key of the walk this page subscribes to: a new GUID, or the id passed to Initialize.
        /// </summary>
        private string _quickWalkId;

        private bool _isTextCreatorVisible;
        public bool IsTextCreatorVisible
        {
            get => _isTextCreatorVisible;
            set
            {
                _isTextCreatorVisible = value;
                OnPropertyChanged();
            }
        }

        private bool isVoiceCreatorVisible;

        public bool IsVoiceCreatorVisible
        {
            get => isVoiceCreatorVisible;
            set
            {
                isVoiceCreatorVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new instance is built each time the text creator opens.
        /// </summary>
        private TextCreatorViewModel _textCreatorViewModel;

        public TextCreatorViewModel TextCreatorViewModel
        {
            get => _textCreatorViewModel;
            private set
            {
                _textCreatorViewModel = value;
                OnPropertyChanged();
            }
        }

        private VoiceCreatorViewModel _voiceCreatorViewModel;

        public VoiceCreatorViewModel VoiceCreatorViewModel
        {
            get => _voiceCreatorViewModel;
            private set
            {
                _voiceCreatorViewModel = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Every read of one of these properties builds a new LockedCommand around the handler.
        /// </summary>
        public ICommand OpenTaskCreatorCommand => new LockedCommand(OpenTaskCreator);

        public ICommand SelectTaskCommand => new LockedCommand(SelectTask);
        public ICommand TaskDeleteCommand => new LockedCommand(TaskDelete);

        public ICommand CreateModifyQWCommand => new LockedCommand(CreateOrUpdateQuickWalk);

        /// <summary>
        /// Evaluated once when the view model is constructed; later changes in the device feature
        /// are not picked up.
        /// </summary>
        public bool VoiceBtnEnabled { get; set; } = Locator.Current.GetService<IDeviceInfoProvider>()
            .FeatureAvailable(Feature.SpeachToText);

        /// <summary>
        /// Keeps the attachment-count subscription to a single registration.
        /// </summary>
        private bool _isAttachmentsSubscribed;

        public CreateQuickWalkViewModel()
        {
            // Runs on a background thread and is not awaited, so tasks created right after
            // construction may still get the Normal priority.
            Task.Run(SetupPriorities);
            // The handler only detaches itself, so it runs on the first Started event alone.
            StartedHandler += FirstStartedHandler;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            AddApiStateListenerToService(AttachmentService);
            AddApiStateListenerToService(QuickWalkService);

            // A new walk uses this GUID. A string passed as navigationData replaces it with an
            // existing walk's id.
            _quickWalkId = Guid.NewGuid().ToString();
            AttachmentService.ResetApiState();

            // Reads IsEditMode as it stands now; setting it after Initialize leaves the title
            // unchanged.
            BackPageTitle = IsEditMode ? AppStrings.Summary : AppStrings.Cancel;

            if (navigationData is string id)
            {
                _quickWalkId = id;
            }
            else
            {
                // Only a new walk is written to local storage. This runs in the background, and
                // the walk reaches the page through the subscription below.
                Task.Run(async () => await InitializeQuickWalk(_quickWalkId));
            }

            // Every change to the walk with this id is mapped to QuickWalkVm and passed to
            // OnQuickWalkChanged.
            Subscribe<Services.App.Models.QuickWalks.QuickWalk, QuickWalkVm>(QuickWalkService, OnQuickWalkChanged,
                _quickWalkId);
        }

        /// <summary>
        /// Null updates are ignored. The first non-null walk becomes QuickWalk, ends data
        /// initialization and may open the creator chosen before the page opened. Later updates
        /// copy their properties into the existing object, so bindings keep the same instance.
        /// </summary>
        private void OnQuickWalkChanged(QuickWalkVm newQuickWalk)
        {
            if (newQuickWalk == null)
            {
                return;
            }

            if (QuickWalk == null)
            {
                QuickWalk = newQuickWalk;
                IsDataInitializing = false;

                Device.BeginInvokeOnMainThread(async () => { await OpenTaskCreatorTool(); });
            }
            else
            {
                // The tasks come from their own subscription (OnTasksChanged); the stored walk has none.
                QuickWalk.CopyPropertiesFrom(newQuickWalk, true);
            }

            // Subscribes once to the tasks whose quick walk id equals QuickWalk.Id. It must come
            // after QuickWalk is assigned, because it reads that Id.
            if (!_isTasksSubscribed)
            {
                SubscribeOnList<Services.App.Models.Tasks.QuickTask, QuickWalkTaskVm>(QuickTaskService,
                    OnTasksChanged,
                    QuickTaskService.QuickTasksByQuickWalkId, ids: QuickWalk.Id);
                _isTasksSubscribed = true;
            }

            // The toolbar is rebuilt after every walk update, on the main thread.
            Device.BeginInvokeOnMainThread(async () => { await SetupToolBar(); });
        }

        /// <summary>
        /// Shows a single cancel button only in landscape tablet mode, outside edit mode, and once
        /// a walk has loaded. The button calls HandleClose.
        /// </summary>
        public override Task SetupToolBar()
        {
            // Clearing first keeps repeated calls from adding duplicate buttons, and leaves the
            // toolbar empty when the conditions fail.
            ToolbarItems.Clear();
            if (QuickWalk == null || !DeviceService.IsLandscapeTabletMode || IsEditMode)
            {
                return Task.CompletedTask;
            }

            var item = new ToolbarButtonItem()
            {
                Source = "bar_icon_cancel.png",
                OnTap = async () => await HandleClose(),
                ItemAutomationId = "ToolbarButtonItemMore",
                ItemAutomationName = AppStrings.More
            };

            ToolbarItems.Add(item);

            return Task.CompletedTask;
        }

        /// <summary>
        /// async void, so exceptions here are not observed by the subscription. The attachment
        /// lookup finishes before the list is replaced on the main thread.
        /// </summary>
        private async void OnTasksChanged(IList<QuickWalkTaskVm> newItems)
        {
            // In edit mode the list shows only tasks added locally in this session with no status
            // yet. This is the same set HandleClose deletes.
            if (IsEditMode)
            {
                newItems = newItems.Where(x => x.IsLocal && x.Status == QuickTaskStatusVm.None)
                    .ToList();
            }

            // Only photo tasks are matched. Each gets the first attachment whose owning entity id
            // equals its UniqueGuid, or the mapping of null when none matches.
            var photoTasks = newItems.Where(task => task.QuickWalkTaskType == QuickWalkTaskType.Photo).ToList();
            var attachments = await AttachmentService.GetAllByOwningEntityIds(photoTasks.Select(x => x.UniqueGuid));

            foreach (var task in photoTasks)
            {
                task.Attachment =
                    Mapper.Map<Attachment, AttachmentVm>(attachments.FirstOrDefault(x =>
                        Equals(x.OwningEntityId, task.UniqueGuid)));
            }

            // The collection is replaced rather than changed, ordered by CreatedAt so the oldest
            // task comes first. The count and IsDataAvailable are set from it.
            Device.BeginInvokeOnMainThread(() =>
            {
                QuickWalk.QuickTasks = new System.Collections.ObjectModel.ObservableCollection<QuickWalkTaskVm>(
                    newItems.OrderBy(x => x.CreatedAt).ToList());
                QuickWalk.QuickTasksCount = QuickWalk.QuickTasks.Count;
                IsDataAvailable = QuickWalk.QuickTasks.Count > 0;

                // Made after the first task list, so OnAttachmentsChanged always finds
                // QuickWalk.QuickTasks set. It watches the count of attachments with the
                // CorporateTask type id.
                if (!_isAttachmentsSubscribed)
                {
                    SubscribeOnCount(AttachmentService, OnAttachmentsChanged,
                        AttachmentService.AttachmentsByEntityType,
                        ids: AttachmentType.CorporateTask.GetTypeId());
                    _isAttachmentsSubscribed = true;
                }
            });
        }

        /// <summary>
        /// The count it receives is ignored. Each change reloads attachments for every listed task,
        /// not only photo tasks, and sets each task's Attachment to its first match.
        /// </summary>
        private async void OnAttachmentsChanged(int newdata)
        {
            var attachments =
                await AttachmentService.GetAllByOwningEntityIds(QuickWalk.QuickTasks.Select(x => x.UniqueGuid));

            foreach (var task in QuickWalk.QuickTasks)
            {
                task.Attachment =
                    Mapper.Map<Attachment, AttachmentVm>(attachments.FirstOrDefault(x =>
                        Equals(x.OwningEntityId, task.UniqueGuid)));
            }
        }

        /// <summary>
        /// Edit mode deletes the session's new local tasks, refreshes the walk statistics and
        /// returns false, leaving the page open. In create mode, true is returned whether or not
        /// the user confirms.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            if (IsEditMode)
            {
                if (QuickWalk.QuickTasks.Any(x => x.IsLocal && x.Status == QuickTaskStatusVm.None))
                {
                    await QuickTaskService.DeleteAll(Mapper.Map<IList<QuickWalkTaskVm>, List<Services.App.Models.Tasks.QuickTask>>
                        (QuickWalk.QuickTasks.Where(x => x.IsLocal && x.Status == QuickTaskStatusVm.None).ToList()));
                    await QuickWalkService.InvalidateStatistic(QuickWalk.Id);
                }

                return false;
            }

            // With an empty task list, cancelling needs no confirmation. If QuickWalk or its list
            // is null, null == 0 is false, so the dialog is shown.
            var creationCanceled = QuickWalk?.QuickTasks?.Count == 0;
            if (!creationCanceled)
            {
                creationCanceled = await
                    UserDialogs.Instance.ConfirmAsync(AppStrings.CancelQuickWalkAlert,
                        AppStrings.CancelQuickWalk,
                        AppStrings.OK, AppStrings.Cancel);
            }

            // The local walk is deleted first. The stack is then popped back to the quick walk
            // list, keeping that list page open.
            if (creationCanceled)
            {
                await QuickWalkService.DeleteLocal(Mapper.Map<QuickWalkVm, Services.App.Models.QuickWalks.QuickWalk>(QuickWalk));
            }

            if (creationCanceled)
            {
                await NavigationService.CloseAsync(this, popToVm: typeof(QuickWalkList.QuickWalkListViewModel), inclusive: false);
            }

            return true;
        }

        private void FirstStartedHandler(object sender, EventArgs e)
        {
            StartedHandler -= FirstStartedHandler;
        }

        /// <summary>
        /// Runs only when a task type is chosen. The state manager receives the walk location's
        /// level id and the current role and user. Its callback stores the chosen role. When the
        /// role is null, it takes the returned user or falls back to the signed-in profile, then
        /// opens the creator on the main thread.
        /// </summary>
        private async Task OpenTaskCreatorTool()
        {
            if (CreatedTaskType != QuickWalkTaskType.None)
            {
                await CreateEditQuickWalkTaskStateManager.Instance.CreateQuickWalkTask((role, user) =>
                    {
                        QTRole = role;
                        if (QTRole == null)
                        {
                            User = user ?? Mapper.Map<Services.App.Models.Common.User, UserVm>(Locator.Current
                                .GetService<IUserProfileService>()
                                .Profile);
                        }

                        Device.BeginInvokeOnMainThread(async () => { await OpenTaskCreationScreen(); });
                    },
                    QuickWalk?.Location?.LevelId.ToNullableString(),
                    this.QTRole,
                    this.User);
            }
        }


        /// <summary>
        /// Types other than these four, None included, open nothing.
        /// </summary>
        private async Task OpenTaskCreationScreen()
        {
            switch (CreatedTaskType)
            {
                case QuickWalkTaskType.Photo:
                    await OpenPhotoTaskCreator();
                    break;
                case QuickWalkTaskType.Gallery:
                    await OpenGalleryTaskCreator();
                    break;
                case QuickWalkTaskType.Text:
                    await OpenTextTaskCreator();
                    break;
                case QuickWalkTaskType.Voice:
                    await OpenVoiceTaskCreator();
                    break;
            }
        }

        /// <summary>
        /// Opens the camera modal only after CheckPermission succeeds. Each picture taken goes to
        /// the single-image AddPhotoTask overload, and a null modal result stops here.
        /// </summary>
        private async Task OpenPhotoTaskCreator()
        {
            if (await CheckPermission(QuickWalkTaskType.Photo))
            {
                var viewModel = await NavigationService.OpenModalAsync<PhotoCreatorViewModel>(CreateTaskMode);
                if (viewModel == null)
                {
                    return;
                }

                viewModel.OnTakePicture = AddPhotoTask;
            }
        }

        /// <summary>
        /// The gallery path asks for no permission here. The picked images all go to one photo
        /// task.
        /// </summary>
        private async Task OpenGalleryTaskCreator()
        {
            var imageData = await MediaHelper.PickPhotos();
            AddPhotoTask(imageData);
        }

        /// <summary>
        /// The text creator is shown inside the page's popover rather than on a new page. Its text
        /// becomes a task through AddTextTask.
        /// </summary>
        private Task OpenTextTaskCreator()
        {
            TextCreatorViewModel = new TextCreatorViewModel();
            TextCreatorViewModel.Initialize(CreateTaskMode);

            TextCreatorViewModel.OnTextCreated = AddTextTask;
            TextCreatorViewModel.OnClose = OnClose;

            IsPopoverVisible = true;
            IsTextCreatorVisible = true;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Hides every creator, detaches this callback from both creators, and resets
        /// CreatedTaskType to None. A later call to OpenTaskCreatorTool then does nothing until a
        /// new type is chosen.
        /// </summary>
        private void OnClose()
        {
            IsPopoverVisible = false;
            IsTextCreatorVisible = false;
            IsVoiceCreatorVisible = false;

            if (TextCreatorViewModel != null)
            {
                TextCreatorViewModel.OnClose = null;
            }

            if (VoiceCreatorViewModel != null)
            {
                VoiceCreatorViewModel.OnClose = null;
            }

            CreatedTaskType = QuickWalkTaskType.None;
        }

        /// <summary>
        /// The voice creator needs speech permission. Its result goes through AddTextTask, so it is
        /// stored as a Text task.
        /// </summary>
        private async Task OpenVoiceTaskCreator()
        {
            if (await CheckPermission(QuickWalkTaskType.Voice))
            {
                VoiceCreatorViewModel = new VoiceCreatorViewModel();
                VoiceCreatorViewModel.Initialize(CreateTaskMode);

                VoiceCreatorViewModel.OnVoiceCreated = AddTextTask;
                VoiceCreatorViewModel.OnClose = OnClose;

                IsPopoverVisible = true;
                IsVoiceCreatorVisible = true;
            }
        }

        /// <summary>
        /// Ignores any parameter that is not CreateTaskParams. Only Create mode with the Photo type
        /// asks for a media source. Cancelling that prompt stops here, and choosing Gallery turns
        /// the task into a Gallery task.
        /// </summary>
        private async Task OpenTaskCreator(object param)
        {
            if (param is CreateTaskParams creatorParam)
            {
                CreatedTaskType = creatorParam.CreatedTaskType;
                CreateTaskMode = creatorParam.CreateTaskMode;

                if (CreateTaskMode == CreatingMode.Create)
                {
                    if (CreatedTaskType == QuickWalkTaskType.Photo)
                    {
                        var mediaMode = await MediaHelper.AskMediaMode();

                        if (mediaMode == MediaHelper.MediaMode.None)
                        {
                            return;
                        }

                        if (mediaMode == MediaHelper.MediaMode.Gallery)
                        {
                            CreatedTaskType = QuickWalkTaskType.Gallery;
                        }
                    }
                }

                await OpenTaskCreatorTool();
            }
        }

        /// <summary>
        /// Voice requires speech-to-text support and an Available status. For Photo, a Denied
        /// status offers to open the app settings and returns false, and of the other statuses only
        /// Granted returns true. Every other type passes without a check.
        /// </summary>
        private async Task<bool> CheckPermission(QuickWalkTaskType taskType)
        {
            if (taskType == QuickWalkTaskType.Voice)
            {
                return Locator.Current.GetService<ISpeechToText>().IsSupported
                       && await Locator.Current.GetService<ISpeechToText>().RequestPermissionAsync() ==
                       SpeechRecognizerStatus.Available;
            }

            if (taskType == QuickWalkTaskType.Photo)
            {
                var status = await CrossPermissions.Current.RequestPermissionAsync<CameraPermission>();
                if (status == PermissionStatus.Denied)
                {
                    if (await UserDialogs.Instance.ConfirmAsync(AppStrings.PleaseVisitYourSettingsToAllowCamera,
                        AppStrings.CameraAccessRequired,
                        AppStrings.Settings, AppStrings.Cancel))
                    {
                        CrossPermissions.Current.OpenAppSettings();
                    }

                    return false;
                }

                return status == PermissionStatus.Granted;
            }

            return true;
        }

        /// <summary>
        /// Example: if QTRole.Id is 5, the task gets the role and no user, the two user flags
        /// become false, and the four role flags copy the page's values. If QTRole is null, null
        /// &gt; 0 is false, so the task goes to User with only the user flags applied.
        /// AutoNudgeDays is copied in both cases.
        /// </summary>
        private async Task<QuickWalkTaskVm> CreateTask(QuickWalkTaskType taskType, string title)
        {
            try
            {
                var newTask = new QuickWalkTaskVm
                {
                    Id = Guid.NewGuid().ToString(),
                    QuickWalkTaskType = taskType,
                    Title = title,
                    AssignedRole = QTRole?.Id > 0 ? QTRole : null,
                    AssignedUser = QTRole?.Id > 0 ? null : User,
                    DueDate = DateTime.Today,
                    QuickWalkId = QuickWalk?.Id,
                    Status = QuickTaskStatusVm.None,
                    CreatedAt = DateTime.Now,
                    IsLocal = true,
                    Priority = DefaultPriority,
                    NotifyRecieverOnTaskAssigned = !(QTRole?.Id > 0) && _notifyRecieverOnTaskAssigned,
                    NotifyCreatorOnTaskCompleted = !(QTRole?.Id > 0) && _notifyCreatorOnTaskCompleted,
                    AutoNudge = QTRole?.Id > 0 && _autoNudge,
                    AutoNudgeDays = _autoNudgeDays,
                    NotifyOwnerIfOverdue = QTRole?.Id > 0 && _notifyOwnerIfOverdue,
                    NotifyOwnerOnDistribution = QTRole?.Id > 0 && _notifyOwnerOnDistribution,
                    NotifyReceiverOnDistribution = QTRole?.Id > 0 && _notifyReceiverOnDistribution
                };

                // QuickWalk.QuickTasks is not changed here. The walk is mapped, the new task is
                // appended to the mapped copy and saved locally, and OnTasksChanged rebuilds the
                // view's list.
                var quickWalk = Mapper.Map<QuickWalkVm, Services.App.Models.QuickWalks.QuickWalk>(
                    QuickWalk);
                quickWalk.QuickTasks.Add(Mapper.Map<QuickWalkTaskVm, Services.App.Models.Tasks.QuickTask>(newTask));


                await Task.Run(async () => await QuickWalkService.CreateOrUpdateLocal(quickWalk,
                    IsEditMode));

                return newTask;
            }
            catch (Exception ex)
            {
                ex.TrackError();
                return null;
            }
        }

        /// <summary>
        /// Wraps a single camera image so both photo paths share one code path.
        /// </summary>
        private void AddPhotoTask(byte[] imageData)
        {
            AddPhotoTask(new List<byte[]>() { imageData });
        }

        /// <summary>
        /// An empty list stops before a task is created. The title is a localized prefix, today's
        /// date in date format, and a localized suffix.
        /// </summary>
        private async void AddPhotoTask(List<byte[]> imageData)
        {
            if (imageData != null && !imageData.Any())
            {
                return;
            }

            var taskForUpload = await CreateTask(QuickWalkTaskType.Photo,
                $"{AppStrings.QuickWalkAddPhotoTask} {DateTime.Now.ToDateTimeFormat(DateTimeFormatType.DateFormat)} {AppStrings.QuickWalk}");
            await AddAttachment(imageData, taskForUpload);
        }

        /// <summary>
        /// Every image becomes a CorporateTask attachment named by a new GUID with a .jpg extension
        /// and owned by the task's UniqueGuid. The first one becomes the task's Attachment, then
        /// all are added in a single call.
        /// </summary>
        private async Task AddAttachment(List<byte[]> listImageData, QuickWalkTaskVm taskForUpload)
        {
            if (listImageData != null && taskForUpload != null)
            {
                var results = new List<Services.App.Models.Common.Attachment>();
                foreach (var imageData in listImageData)
                {
                    var attachment = await AttachmentService.PrepareAttachment(AttachmentType.CorporateTask,
                        $"{Guid.NewGuid()}.jpg", imageData,
                        taskForUpload.UniqueGuid);

                    results.Add(attachment);
                }

                taskForUpload.Attachments = Mapper.Map<List<Services.App.Models.Common.Attachment>, List<AttachmentVm>>(results);
                taskForUpload.Attachment = Mapper.Map<Services.App.Models.Common.Attachment, AttachmentVm>(results.FirstOrDefault());

                await AttachmentService.AddAttachments(AttachmentType.CorporateTask,
                    Mapper.Map<QuickWalkTaskVm, Services.App.Models.Tasks.QuickTask>(taskForUpload),
                    results.ToArray());
            }
        }

        /// <summary>
        /// Blank or whitespace-only text creates nothing. CreateTask is started without being
        /// awaited.
        /// </summary>
        private void AddTextTask(string text)
        {
            if (string.IsNullOrWhiteSpace(text))
            {
                return;
            }

            CreateTask(QuickWalkTaskType.Text, text);
        }


        /// <summary>
        /// Only a tapped QuickWalkTaskVm is handled. Its cached image is invalidated so an edited
        /// photo reloads. A copy opens in the task editor as a single-user quick task without
        /// notifications or the no-due-date option.
        /// </summary>
        private async Task SelectTask(object param)
        {
            if (param is ItemTappedEventArgs task)
            {
                if (task.ItemData is QuickWalkTaskVm qTask)
                {
                    if (qTask.Attachment != null)
                    {
                        await ImageService.Instance.InvalidateCacheEntryAsync(qTask.Attachment?.Source, CacheType.All);
                    }

                    qTask.Location = QuickWalk.Location;

                    await NavigationService.OpenModalAsync<CreateTaskViewModel>(qTask.Copy(), initVm =>
                    {
                        initVm.ActiveTaskType = CreationTaskTypes.QuickTask;
                        initVm.PredefinedLocationId = QuickWalk.Location.Id.ToNullableLong();
                        initVm.IsSingleUserTask = true;
                        initVm.IsNotificationsEnabled = false;
                        initVm.IsNoDueDateAvailable = false;
                        initVm.CreateTaskAutomatically = false;
                        // Called on every close because AlwaysNotifyClose is set. Only a returned
                        // CorporateTaskVm is copied back. Attachments are synchronized, the type
                        // becomes Photo if any attachment exists and Text otherwise, and the whole
                        // walk is saved locally.
                        initVm.OnCloseCallback = async newTask =>
                        {
                            if (newTask is CorporateTaskVm corporateTask)
                            {
                                qTask.CopyPropertiesFrom(Mapper.Map<CorporateTaskVm, QuickWalkTaskVm>(corporateTask), false);
                                var attachment = await AttachmentService.SynchronizeAllAsync(
                                    AttachmentType.CorporateTask, corporateTask.UniqueGuid);
                                qTask.Attachments = Mapper.Map<IList<Attachment>, IList<AttachmentVm>>(attachment);
                                qTask.QuickWalkTaskType = qTask.Attachments.Count > 0
                                    ? QuickWalkTaskType.Photo
                                    : QuickWalkTaskType.Text;
                                qTask.Attachment = qTask.Attachments?.FirstOrDefault();

                                await Task.Run(async () => await QuickWalkService.CreateOrUpdateLocal(
                                    Mapper.Map<QuickWalkVm, Services.App.Models.QuickWalks.QuickWalk>(QuickWalk),
                                    IsEditMode));
                            }
                        };
                        initVm.AlwaysNotifyClose = true;
                    });
                }
            }
        }

        /// <summary>
        /// Parameters that are not a QuickWalkTaskVm are ignored. A photo task's attachment is
        /// deleted in the background without being awaited, and the task is deleted from local
        /// storage.
        /// </summary>
        private void TaskDelete(object param)
        {
            var task = param as QuickWalkTaskVm;

            if (task != null)
            {
                if (task.QuickWalkTaskType == QuickWalkTaskType.Photo)
                {
                    Task.Run(async () =>
                    {
                        await AttachmentService.DeleteAttachments(
                            AttachmentType.CorporateTask,
                            Mapper.Map<QuickWalkTaskVm, Services.App.Models.Tasks.QuickTask>(task),
                            new[] { Mapper.Map<AttachmentVm, Attachment>(task.Attachment) });
                    });
                }

                QuickTaskService.DeleteLocal(Mapper.Map<QuickWalkTaskVm, Services.App.Models.Tasks.QuickTask>(task));

                // Computed from the list as it stands. OnTasksChanged sets it again when the task
                // subscription delivers the new list.
                IsDataAvailable = QuickWalk.QuickTasks.Count > 0;
            }
        }

        /// <summary>
        /// Builds a walk with status NotCreated, marked local, from the values set on this page
        /// before Initialize. It is saved locally, and the page receives it through the walk
        /// subscription.
        /// </summary>
        private async Task InitializeQuickWalk(string id)
        {
            var quickWalk = new QuickWalkVm
            {
                Id = id,
                Status = QuickWalkStatusVm.NotCreated,
                Title = QuickWalkTitle,
                CreatedAt = DateTime.Now,
                LocationId = QuickWalkLocation.Id,
                Location = QuickWalkLocation,
                User = User,
                Role = QTRole,
                NotifyRecieverOnTaskAssigned = NotifyRecieverOnTaskAssigned,
                NotifyCreatorOnTaskCompleted = NotifyCreatorOnTaskCompleted,
                AutoNudge = AutoNudge,
                AutoNudgeDays = AutoNudgeDays,
                NotifyOwnerIfOverdue = NotifyOwnerIfOverdue,
                NotifyOwnerOnDistribution = NotifyOwnerOnDistribution,
                IsLocal = true
            };

            await QuickWalkService.CreateOrUpdateLocal(Mapper.Map<QuickWalkVm, Services.App.Models.QuickWalks.QuickWalk>(quickWalk),
                false);
        }

        /// <summary>
        /// Saves through CreateOrUpdate, not the local-only call. A null result leaves the page
        /// open. Otherwise edit mode closes the page, and create mode opens the summary marked as
        /// just created.
        /// </summary>
        private async Task CreateOrUpdateQuickWalk()
        {
            var createdQuickWalk =
                await QuickWalkService.CreateOrUpdate(Mapper.Map<QuickWalkVm, Services.App.Models.QuickWalks.QuickWalk>(QuickWalk),
                    false);
            if (createdQuickWalk != null)
            {
                if (IsEditMode)
                {
                    await NavigationService.CloseAsync(this, true, null, null, true);
                }
                else
                {
                    await NavigationService.OpenAsync<SummaryQuickWalkViewModel>(QuickWalk, initVm =>
                    {
                        initVm.JustCreated = true;
                    });
                }
            }
        }

        /// <summary>
        /// Casts the user's default priority setting to PriorityVm. CreateTask uses this value for
        /// every new task.
        /// </summary>
        private void SetupPriorities()
        {
            DefaultPriority = (PriorityVm)UserProfileService.Settings.DefaultPriority;
        }
    }
}
