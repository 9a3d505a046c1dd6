/*
 * Loads one custom form, shows it, and writes the user's answers back. LoadData chooses how to
 * synchronise the form by its type (help ticket, ticket history, task or store visit) and falls
 * back to the local store if that fails. The form's sections are mapped into section and field
 * view models on a pool thread, then shown either as one chosen section or as every field merged
 * into one list. In store-visit mode each field edit applies its rules at once and schedules a
 * throttled submit. Service subscriptions keep attachment and follow-up task counts current.
 * Initialize must run first, because every later path reads the init model it stores.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using Binbin.Linq;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.CustomForms.Fields;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Models.Tasks.DistributedTasks;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Services.Tickets;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Comments;
using ZennoVex.ViewModels.Comments.NewComment;
using ZennoVex.ViewModels.CustomForms.FollowUpTask;
using ZennoVex.ViewModels.CustomForms.PreviousAnswers;
using ZennoVex.ViewModels.FileUpload;
using ZennoVex.ViewModels.StoreVisits.Tasks;
using ZennoVex.ViewModels.Tasks;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using ZennoVex.ViewModels.Tasks.TaskCreationList;
using Xamarin.Essentials;
using Xamarin.Forms;
using Xamarin.Forms.Internals;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;
using Task = System.Threading.Tasks.Task;

namespace ZennoVex.ViewModels.CustomForms.Viewer
{
    /// <summary>
    /// Backs a single form screen. If the navigation data is not a CustomFormInitModel, Initialize
    /// returns early and no listeners are attached.
    /// </summary>
    public class CustomFormsViewModel : CachingBaseViewModel
    {
        private bool _isScoreVisible;
        /// <summary>
        /// This value is computed from the init model, so it stays false until Initialize stores
        /// that model and raises its change.
        /// </summary>
        public bool IsAlertVisible => _cfInitModel?.IsDistributedTaskCompleted ?? false;

        /// <summary>
        /// Reports false whenever IsLoading is true, even if the base class is synchronising.
        /// </summary>
        public override bool IsSynchronizing => base.IsSynchronizing && !IsLoading;

        public bool IsScoreVisible
        {
            get => _isScoreVisible;
            set
            {
                _isScoreVisible = value;
                OnPropertyChanged(nameof(IsScoreVisible));
            }
        }

        private bool _isHeaderVisible;
        public bool IsHeaderVisible
        {
            get => _isHeaderVisible;
            set
            {
                _isHeaderVisible = value;
                OnPropertyChanged(nameof(IsHeaderVisible));
            }
        }

        private ImageSource _headerIcon;
        public ImageSource HeaderIcon
        {
            get => _headerIcon;
            set
            {
                _headerIcon = value;
                OnPropertyChanged(nameof(HeaderIcon));
            }
        }

        private string _headerTitle;
        public string HeaderTitle
        {
            get => _headerTitle;
            set
            {
                _headerTitle = value;
                OnPropertyChanged(nameof(HeaderTitle));
            }
        }

        /// <summary>
        /// The services are looked up in the Splat locator on every read rather than held in
        /// fields.
        /// </summary>
        private ITicketService TicketService => Locator.Current.GetService<ITicketService>();
        private ICustomFormService CustomFormService => Locator.Current.GetService<ICustomFormService>();
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();
        private IAttachmentService AttachmentService => Locator.Current.GetService<IAttachmentService>();
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();

        private CustomFormType _type;
        public CustomFormType Type
        {
            get => _type;
            set
            {
                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        private bool _isReadOnly;
        /// <summary>
        /// This is true only when ShouldToShowAllQuestions is explicitly false. A null init model
        /// or a null flag yields false, which selects the merged all-sections layout in
        /// SetCurrentSection.
        /// </summary>
        public bool IsSingleSectionView => _cfInitModel?.ShouldToShowAllQuestions == false;

        public bool IsReadOnly
        {
            get => _isReadOnly;
            set
            {
                _isReadOnly = value;
                OnPropertyChanged(nameof(IsReadOnly));
            }
        }

        /// <summary>
        /// This is a plain property with no change notification. Initialize sets it, and
        /// HandleClose, DoneCf and DoneCommandExecute read it.
        /// </summary>
        public bool IsCompleted { get; set; }

        private ObservableCollection<CustomFormSectionVm> _sectionsList = new ObservableCollection<CustomFormSectionVm>();
        public ObservableCollection<CustomFormSectionVm> SectionsList
        {
            get => _sectionsList;
            set
            {
                _sectionsList = value;
                OnPropertyChanged(nameof(SectionsList));
                // IsSectionButtonVisible depends on the section count, so it is re-raised here.
                // Adding items to the existing collection does not re-raise it.
                OnPropertyChanged(nameof(IsSectionButtonVisible));
            }
        }

        private CustomFormSectionVm _currentSection;
        public CustomFormSectionVm CurrentSection
        {
            get => _currentSection;
            set
            {
                _currentSection = value;
                OnPropertyChanged(nameof(CurrentSection));
            }
        }

        /// <summary>
        /// The section picker button appears only when there are two or more sections.
        /// </summary>
        public bool IsSectionButtonVisible => SectionsList != null && SectionsList.Count > 1;

        private bool _isSectionMenuShown;
        public bool IsSectionMenuShown
        {
            get => _isSectionMenuShown;
            set
            {
                _isSectionMenuShown = value;
                // This assignment goes to the base property's setter, while the override below
                // also reports true whenever the menu flag is set.
                IsPopoverVisible = _isSectionMenuShown;
                OnPropertyChanged(nameof(IsSectionMenuShown));
            }
        }

        /// <summary>
        /// The popover counts as visible when the base class says so or when the section menu is
        /// open, so closing the screen can first dismiss the menu.
        /// </summary>
        public override bool IsPopoverVisible => base.IsPopoverVisible || IsSectionMenuShown;

        private ObservableCollection<BaseFieldVm> _fieldsList = new ObservableCollection<BaseFieldVm>();
        public ObservableCollection<BaseFieldVm> FieldsList
        {
            get => _fieldsList;
            set
            {
                _fieldsList = value;
                OnPropertyChanged(nameof(FieldsList));
            }
        }

        /// <summary>
        /// The view sets these two callbacks. ScrollToIndex receives a position in FieldsList, and
        /// OnRefreshView is called after rule changes or field updates. Dispose clears both.
        /// </summary>
        public Action<int> ScrollToIndex { get; set; }
        public Action OnRefreshView { get; set; }

        /// <summary>
        /// Each getter creates a new LockedCommand on every read. InitializeForm reads each command
        /// once per field, so fields do not share one command instance.
        /// </summary>
        public ICommand AttachmentsTapedCommand => new LockedCommand(OpenAttachmentsScreen);
        public ICommand AttachmentsLongPressedCommand => new LockedCommand(AttachmentsLongPressed);
        public ICommand PreviousAnswersTapedCommand => new LockedCommand(OpenPreviousAnswers);
        public ICommand CommentsTapedCommand => new LockedCommand(OpenComments);
        public ICommand TasksTapedCommand => new LockedCommand(OpenTasksScreen);
        public ICommand AddTaskYesNoRequireCommand => new LockedCommand(AddTaskYesNoRequire);
        public ICommand ToggleViewMenuCommand => new LockedCommand(ToggleViewMenu);
        public ICommand SelectSectionCommand => new LockedCommand(SelectSection);
        public ICommand OpenSopLinkCommand => new LockedCommand(OpenSopLink);
        public ICommand DoneCommand => new LockedCommand(DoneCommandExecute);

        /// <summary>
        /// Initialize sets this field from the navigation data. Most later methods read it without
        /// a null check, so Initialize must have received a CustomFormInitModel.
        /// </summary>
        private CustomFormInitModel _cfInitModel;
        /// <summary>
        /// Holds the domain form currently shown. Each load replaces it, and a non-silent
        /// store-visit submit replaces it with the state the service returns.
        /// </summary>
        private ZennoVex.Services.App.Models.CustomForms.CustomForm _customForm;

        /// <summary>
        /// Guards mapping to and from SectionsList and the loops in subscription callbacks. Those
        /// run on pool threads as well as on the main thread.
        /// </summary>
        private object sectionslocker = new object();

        public CustomFormsViewModel()
        {
            // Shows the loading message until the first LoadData fills the form.
            NoDataMessage = AppStrings.LoadingData;
            IsDataInitializing = false;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            _cfInitModel = navigationData as CustomFormInitModel;

            if (_cfInitModel == null)
            {
                return;
            }

            // Copies the flags that control editing and completion state before anything is
            // loaded.
            IsReadOnly = _cfInitModel.IsReadOnly;
            IsCompleted = _cfInitModel.IsCompleted;
            OnPropertyChanged(nameof(IsAlertVisible));
            Type = _cfInitModel.Type;

            // Registers CustomFormService with the base class's API state listener.
            AddApiStateListenerToService(CustomFormService);

            // Store-visit answers are submitted when the app goes to sleep. Dispose removes this
            // handler.
            ZennoVexApp.AppGoingToSleep += SaveStateWhenAppGoingToSleep;
        }

        /// <summary>
        /// Refreshes domain info first. A task form that has no response guid yet skips the base
        /// reload; OnDistributedTaskChanged reloads it once the guid arrives. Every other case
        /// waits 4 seconds before calling the base reload.
        /// </summary>
        protected override async void OnAutoReload()
        {
            await AccountService.GetDomainInfo();

            if (_cfInitModel.Type != CustomFormType.Tasks || _cfInitModel.CfResponseGuid != null)
            {
                await System.Threading.Tasks.Task.Delay(4000);
                base.OnAutoReload();
            }
        }

        public override async System.Threading.Tasks.Task LoadData()
        {
            await base.LoadData();

            ZennoVex.Services.App.Models.CustomForms.CustomForm customForm = null;
            // Each form type gets its form from a different source. Any path that leaves
            // customForm null ends in the local-store lookup below.
            switch (Type)
            {
                case CustomFormType.HelpTicket:
                    // Help ticket forms come from either the category-bound form or the support
                    // group form, and both are keyed by OwnerId.
                    if (_cfInitModel.IsBindToCategory)
                    {
                        customForm = await CustomFormService.SynchronizeSupportGroupCategoryCustomForm(_cfInitModel.OwnerId);
                    }
                    else
                    {
                        customForm = await CustomFormService.SynchronizeSupportGroupCustomForm(_cfInitModel.OwnerId);
                    }
                    break;
                case CustomFormType.TicketHistory:
                    // The ticket is synchronised first, and the form is then read from the local
                    // store for that ticket.
                    await TicketService.SynchronizeAsync(_cfInitModel.OwnerId);
                    customForm = await CustomFormService.Get(_cfInitModel.OwnerId, Type);
                    break;
                case CustomFormType.Tasks:
                    // The corporate task could be created on CF done. For the first time we should
                    // synchronize data and for other time will get from database.
                    customForm = await CustomFormService.SynchronizeAsync(_cfInitModel.OwnerId,  _cfInitModel.CfGuid, _cfInitModel.CfResponseGuid);
                    // If synchronisation gives nothing (for example, offline), the task form is
                    // read from the local store.
                    if (customForm == null)
                    {
                        customForm = await CustomFormService.Get(_cfInitModel.OwnerId, Type);
                    }

                    // Subscribes once, and only while there is no response guid. When the task
                    // later reports a guid, OnDistributedTaskChanged stores it and reloads, and
                    // the next synchronisation receives that guid.
                    if (taskSubscription == null && _cfInitModel.CfResponseGuid == null)
                        taskSubscription = this.Subscribe<DistributedTask, DistributedTaskVm>(DistributedTaskService,  OnDistributedTaskChanged, _cfInitModel.OwnerId);
                    break;
                case CustomFormType.StoreVisit:
                    // A scheduled visit is started on the server, and that call returns its form.
                    // The visit is then marked in progress locally, and isScheduled asks for one
                    // delayed reload after the first display.
                    if (_cfInitModel.StoreVisit.IsScheduled)
                    {
                        isScheduled = true;
                        customForm = await StoreVisitService.StartConduct(_cfInitModel.StoreVisit.Id);
                        if (customForm == null)
                        {
                            // If the visit failed to start, the error is only tracked. customForm
                            // stays null, so the local-store fallback below runs with OwnerId.
                            new ApplicationException().TrackError("SV didn't start to condusct");
                            break;
                        }

                        _cfInitModel.StoreVisit.Status = UiStoreVisitStatus.InProgress;
                        break;
                    }
                    else if (await StoreVisitService.SynchronizeAsync(_cfInitModel.StoreVisit.Id) == null)
                    {
                        new ApplicationException().TrackError("We got store visit null in CF view");
                        Device.BeginInvokeOnMainThread(async () => await NavigationService.GoToRoot(NavigationStack.Master));
                        return;
                    }
                    // Store-visit forms are keyed by the store visit Id rather than by OwnerId.
                    customForm = await CustomFormService.Get(_cfInitModel.StoreVisit.Id, CustomFormType.StoreVisit);
          
                    break;
            }

            // If network is disabled or any errors caused by synchronisation, we should review
            // data stored on database.
            if (customForm == null)
            {
                // The fallback uses OwnerId and Type for every form type.
                customForm = await CustomFormService.Get(_cfInitModel.OwnerId, Type);
            }

            if (customForm != null)
            {
                // Builds or refreshes the sections first. Response attachments are synced only if
                // at least one section exists.
                await OnCustomFormLoaded(customForm);

                if(SectionsList?.Count > 0)
                {
                    await LoadAttachmentAnswers();

                    // The flag is cleared before the delayed reload, so this step runs once per
                    // scheduled start. The reload after 4 seconds is started without being
                    // awaited.
                    if (isScheduled)
                    {
                        isScheduled = false;
                        await Task.Delay(4000);
                        LoadData();
                    }
                }
            }
            else
            {
                // With no form at all, an alert is shown only when there is no internet access,
                // and the screen is closed either way.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await UserDialogs.Instance.AlertAsync(
                        AppStrings.PleaseTryAgainWhenInternet,
                        AppStrings.NoDataFound,
                        AppStrings.OK);
                }

                await NavigationService.CloseAsync(this);
                return;
            }
        }
        /// <summary>
        /// Keeps the task-form subscription, so repeated LoadData calls do not subscribe twice.
        /// </summary>
        IDataChangeListener taskSubscription;
        /// <summary>
        /// Set when a scheduled visit is started, and used up after the first successful display.
        /// </summary>
        bool isScheduled;

        /// <summary>
        /// Acts only on the first change from no response guid to a guid. Once the guid is stored
        /// the condition is false, so later task updates do not trigger more reloads.
        /// </summary>
        private void OnDistributedTaskChanged(DistributedTaskVm newdata)
        {
            if (newdata?.CustomFormResponseGuid != null && _cfInitModel.CfResponseGuid == null)
            {
                _cfInitModel.CfResponseGuid = newdata?.CustomFormResponseGuid;
                LoadData();
            }

        }

        /// <summary>
        /// Detaches the sleep handler and drops the view's callbacks before the base class
        /// disposes.
        /// </summary>
        public override void Dispose()
        {
            ZennoVexApp.AppGoingToSleep -= SaveStateWhenAppGoingToSleep;

            ScrollToIndex = null;
            OnRefreshView = null;
            base.Dispose();
        }

        /// <summary>
        /// Returns true when it has handled the close itself and false otherwise. Read-only,
        /// unloaded or completed forms return false, as does an open section menu, which is hidden
        /// first. A store visit is submitted through DoneCf and returns true. Any other form asks
        /// the user: OK returns false, and Cancel returns true.
        /// </summary>
        public override async System.Threading.Tasks.Task<bool> HandleClose()
        {
            if (IsReadOnly || !IsDataAvailable || IsCompleted || IsSectionMenuShown)
            {
                if (IsSectionMenuShown)
                {
                    IsSectionMenuShown = false;
                }

                return false;
            }

            if (Type == CustomFormType.StoreVisit)
            {
                await DoneCf();
                return true;
            }
            
            return !await UserDialogs.Instance.ConfirmAsync(AppStrings.ClosingChangesLost, AppStrings.AreYouSure, AppStrings.OK, AppStrings.Cancel);
        }

        private async System.Threading.Tasks.Task OnCustomFormLoaded(ZennoVex.Services.App.Models.CustomForms.CustomForm newdata)
        {
            if (newdata == null)
            {
                return;
            }

            _customForm = newdata;
            // Copies Value and IsSubmitted from the earlier form into the fresh one, so answers
            // carried in the init model survive a reload.
            if (_cfInitModel.OldCustomForm != null)
            {
                _customForm.Sections.MergeSections(_cfInitModel.OldCustomForm.Sections, true,
                    nameof(CustomFormField.Value),
                    nameof(CustomFormField.IsSubmitted));
            }

            // Scores appear only on store-visit forms, when the visit is completed or HideScore is
            // not true. A null HideScore counts as false, so an open visit whose form has
            // HideScore null shows the score.
            IsScoreVisible = Type == CustomFormType.StoreVisit &&
                             (_cfInitModel.StoreVisit.IsCompleted || !(_customForm.HideScore ?? false));

            if (Type == CustomFormType.StoreVisit && !IsReadOnly && !IsCompleted)
            {
                // The tip is keyed by a fixed string, so the user profile service decides whether
                // it has been shown before.
                await UserProfileService.ShowSingleAlertForUser("FIRSTLY_OPEN_CF_SCREEN", AppStrings.StoreVisitTipRapidMode,
                    AppStrings.StoreVisitTip);
            }

            IList<CustomFormSectionVm> sections = null;

            // Mapping and building the form run on a pool thread, and this method awaits that
            // work before returning.
            await Task.Run(() =>
            {
                // Sections are sorted by SortOrder before mapping, and that sort order is the
                // display order and the index order UpdateForm relies on.
                lock (sectionslocker)
                { 
                    sections = Mapper.Map<IList<CustomFormSection>, IList<CustomFormSectionVm>>(
                        _customForm.Sections.OrderBy(x => x.SortOrder).ToList());
                }

                // The first load builds the sections. Later loads merge into the existing view
                // models, so bound controls keep their field instances.
                if (SectionsList.Count == 0)
                {
                    InitializeForm(sections);
                }
                else
                {
                    UpdateForm(sections);
                }
            });
        }

        /// <summary>
        /// Expects sections to have at least as many entries as SectionsList, in the same order,
        /// with each mapped Fields value being a List&lt;BaseFieldVm&gt;, because of the index
        /// access and the cast below.
        /// </summary>
        private void UpdateForm(IList<CustomFormSectionVm> sections)
        {
            // FieldValueChanged ignores changes while IsBusy is true.
            IsBusy = true;

            try
            {
                for (int i = 0; i < SectionsList.Count; i++)
                {
                    var fields = SectionsList[i].Fields;
                    var newFields = (List<BaseFieldVm>)sections[i].Fields;

                    // Named sections get a header at index 0, the same layout InitializeForm
                    // builds, so the merge pairs header with header.
                    if (sections[i].Name?.Length > 0)
                    {
                        HeaderFieldVm header = new HeaderFieldVm
                        {
                            CfTitle = sections[i].Name,
                            CfDescription = sections[i].Description,
                            SectionId = sections[i].Id,
                            IsScoreVisible = IsScoreVisible,
                            HasAverageScore = sections[i].HasAverageScore,
                            AverageScore = sections[i].AverageScore,
                        };

                        newFields.Insert(0, header);
                    }

                    // Field view models are bound to the UI, so each section's merge is queued to
                    // the main thread.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        fields.Merge(newFields, true, true, true, false, nameof(BaseFieldVm.FormGuid),
                            nameof(BaseFieldVm.IsEnabled),
                            nameof(BaseFieldVm.AttachmentCount),
                            nameof(BaseFieldVm.TaskCount),
                            nameof(BaseFieldVm.IsLoading),
                            nameof(CustomFormField.Value),
                            nameof(CustomFormField.Attachments),
                            nameof(SelectorFieldVm.SelectorItems),
                            nameof(CustomFormField.IsHidden),
                            nameof(CustomFormField.HasPreviousAnswers));

                        // After the merge, each field whose current value passes IsValid takes the
                        // value of the matching new field found by Equals. If no new field
                        // matches, the value becomes null.
                        fields.ForEach((field) =>
                        {
                            var oldValue = field.Value;

                            if (field.IsValid(field.Value))
                                field.SetValueInternal(newFields.FirstOrDefault(x => x.Equals(field))?.Value);

                            // An attachment field that had no value and now has one gets its
                            // attachments fetched on a pool thread.
                            if (field.FieldType == FieldTypeVm.Attachment && oldValue == null && field.Value != null)
                            {
                                Task.Run(async () => await InvalidateAttachmentsForField(field));
                            }

                            // Every field is stamped with the store visit Id, which is null for
                            // other form types.
                            field.StoreVisitId = _cfInitModel?.StoreVisit?.Id;
                        });
                    });
                }

                 // Queued after the per-section merges, so line breaks and rules are recomputed
                 // over the visible list once those merges have run.
                 Device.BeginInvokeOnMainThread(() => UpdateFields(FieldsList.ToList()));  
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// For an attachment field, Value holds the owning entity id of its attachments. The
        /// attachments are fetched and mapped, then pushed into the field, and non-attachment
        /// fields are ignored after the fetch.
        /// </summary>
        private async System.Threading.Tasks.Task InvalidateAttachmentsForField(BaseFieldVm owningField)
        {
            IList<Attachment> attachments = await AttachmentService.GetAllByOwningEntityIds(new[] { owningField.Value });

            if (owningField is AttachmentFieldVm attachmentField)
            {
                InitAttachmentsForField(attachmentField,
                    Mapper.Map<IList<Attachment>, IList<AttachmentVm>>(attachments));
            }
        }

        /// <summary>
        /// Ignores a null field. The attachments are assigned on the main thread because the field
        /// is bound to the UI.
        /// </summary>
        private void InitAttachmentsForField(AttachmentFieldVm attachmentField, IList<AttachmentVm> attachments)
        {
            if (attachmentField == null)
            {
                return;
            }

            Device.BeginInvokeOnMainThread(() =>
            {
                attachmentField.InitAttachments(attachments);
            });
        }

        /// <summary>
        /// Gives each named section a header row, then wires every field to the screen's commands,
        /// editability, FormGuid and SectionId. The header's FieldId equals the section Id, which
        /// SelectSection uses as a scroll target and SubmitCustomForm uses to update scores.
        /// </summary>
        private void InitializeForm(IList<CustomFormSectionVm> sections)
        {
            foreach (CustomFormSectionVm section in sections)
            {
                if (section.Name?.Length > 0)
                {
                    Console.WriteLine("Section Name: " + section.Name + "; Section Description: " + section.Description);
                    var header = new HeaderFieldVm
                    {
                        FieldId = section.Id,
                        CfTitle = section.Name,
                        CfDescription = section.Description,
                        SectionId = section.Id,
                        IsScoreVisible = IsScoreVisible,
                        HasAverageScore = section.HasAverageScore,
                        AverageScore = section.AverageScore,
                    };

                    section.Fields.Insert(0, header);
                }

                // The command handlers expect the field itself as their parameter and return at
                // once for anything else.
                foreach (BaseFieldVm field in section.Fields)
                {
                    field.AttachmentsTapedCommand = AttachmentsTapedCommand;
                    field.AttachmentsLongPressedCommand = AttachmentsLongPressedCommand;
                    field.PreviousAnswersTapedCommand = PreviousAnswersTapedCommand;
                    field.CommentsTapedCommand = CommentsTapedCommand;
                    field.TasksTapedCommand = TasksTapedCommand;
                    field.OpenSopLinkCommand = OpenSopLinkCommand;
                    // Read-only mode disables every field, headers included.
                    field.IsEnabled = !IsReadOnly;
                    field.FormGuid = _customForm.FormGuid;
                    field.SectionId = section.Id;
                }
            }

            // The sections are published on the main thread, the current section is chosen, and
            // the attachment and task subscriptions are set up there.
            Device.BeginInvokeOnMainThread(() =>
            {
                SectionsList = new ObservableCollection<CustomFormSectionVm>(sections);
                SetCurrentSection();
                // Response attachments are subscribed by a type id built from FormGuid, and
                // OnCustomFormResponseAttachmentsChanged hands them to attachment fields.
                this.SubscribeOnList<Attachment, AttachmentVm>(AttachmentService, OnCustomFormResponseAttachmentsChanged,
                    AttachmentExtension.GetTypeId(AttachmentType.CustomFormResponse, _customForm.FormGuid), AttachmentService.AttachmentsByEntityType);

                // Store visits also track question attachments (keyed by the visit's UniqueGuid)
                // and follow-up tasks (keyed by the form Id) for the per-field counters.
                if (Type == CustomFormType.StoreVisit)
                {
                    this.SubscribeOnList<Attachment, AttachmentVm>(AttachmentService, OnCustomFormQuestionAttachmentsChanged,
                        AttachmentExtension.GetTypeId(AttachmentType.CustomFormQuestion, _cfInitModel.StoreVisit.UniqueGuid), AttachmentService.AttachmentsByEntityType);
                    this.SubscribeOnList<DistributedTask, DistributedTaskVm>(DistributedTaskService, OnCustomFormTasksChanged, _customForm.Id, DistributedTaskService.DistributedTasksByStoreVisitId);
                }
                // The attachment answers are synced on a pool thread, so the UI thread is not
                // blocked.
                Task.Run(LoadAttachmentAnswers);
            });
        }

        /// <summary>
        /// Recounts tasks per field by matching QuestionId to FieldId. For example, three tasks on
        /// question A and one on B give field A 3, field B 1, and every other field 0. Each
        /// assignment is queued to the main thread on its own.
        /// </summary>
        private void OnCustomFormTasksChanged(IList<DistributedTaskVm> newData)
        {
            lock (sectionslocker)
            {
                foreach (var section in SectionsList)
                {
                    foreach (var field in section.Fields)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            field.TaskCount = newData.Count(x => Equals(x.QuestionId, field.FieldId));
                        });
                    }
                }
            }
        }

        /// <summary>
        /// Gathers the Value of every attachment field with a non-empty value across all sections,
        /// then asks the service to sync those response attachments. When there are none, an empty
        /// array is sent.
        /// </summary>
        private async Task LoadAttachmentAnswers()
        {
            var ids = SectionsList.SelectMany(section =>
                section.Fields
                    .Where(field => field.FieldType == FieldTypeVm.Attachment && !string.IsNullOrEmpty(field.Value))
                    .Select(x => x.Value)).ToArray();

            await AttachmentService.SynchronizeAllAsync(AttachmentType.CustomFormResponse, _customForm.FormGuid, ids);
        }

        /// <summary>
        /// Non-image attachments get their file extension and a gray icon for that extension before
        /// they are counted.
        /// </summary>
        private void OnCustomFormQuestionAttachmentsChanged(IList<AttachmentVm> attachments)
        {
            foreach (var attachment in attachments)
            {
                if (!attachment.IsImage)
                {
                    attachment.FileExtension = Path.GetExtension(attachment.FileName);
                    attachment.Source = AttachmentHelper.GetIconGrayForExt(attachment.FileExtension); 
                }
            }
            lock (sectionslocker)
            {
                // Counts distinct attachments whose OwningEntityId equals the field's FieldId. For
                // example, two attachments owned by field X set X's count to 2, and fields with no
                // match get 0.
                if (SectionsList?.Count > 0)
                {
                    foreach (var section in SectionsList)
                    {
                        if (section?.Fields?.Count > 0)
                        {
                            foreach (var field in section.Fields)
                            {
                                field.AttachmentCount =
                                    attachments.Where(x => Equals(x.OwningEntityId, field.FieldId)).Distinct().Count();
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The icon preparation is the same as for question attachments. Then each attachment field
        /// receives the attachments whose OwningEntityId equals its Value, and a field with no
        /// match receives an empty list.
        /// </summary>
        private void OnCustomFormResponseAttachmentsChanged(IList<AttachmentVm> attachments)
        {
            foreach (var attachment in attachments)
            {
                if (!attachment.IsImage)
                {
                    attachment.FileExtension = Path.GetExtension(attachment.FileName);
                    attachment.Source = AttachmentHelper.GetIconGrayForExt(attachment.FileExtension);
                }
            }
            lock (sectionslocker)
            {
                foreach (var section in SectionsList)
                {
                    foreach (var field in section.Fields)
                    {
                        if (field.FieldType == FieldTypeVm.Attachment && field is AttachmentFieldVm attachmentField)
                        {
                            InitAttachmentsForField(attachmentField,
                                attachments.Where(x => Equals(x.OwningEntityId, field.Value)).ToList());
                        }
                    }
                }
            }

        }

        //input-changed-event
        private void FieldValueChanged(string fieldGuid)
        {
            // Changes are ignored while the form is being rebuilt or submitted, when there is no
            // guid, and for any form type other than store visit.
            if (IsBusy)
                return;

            if (fieldGuid == null)
                return;

            if (Type == CustomFormType.StoreVisit)
            {
                // On the main thread, the rules of the changed field run against the visible
                // FieldsList. A field that is not shown there is not found, so no rules run. A
                // throttled non-silent submit is then scheduled.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Immediate rule apply
                    FieldRulesApplying(FieldsList.FirstOrDefault(x => x.Guid == fieldGuid), false);
                    SubmitCustomFormWithTrottle(isSilent: false);
                });
            }
        }

        /// <summary>
        /// Runs only when the form's rules flag is exactly true and the field has rules. Each rule
        /// is evaluated once. On pass its actions are applied to their target fields, and on fail
        /// they are reset. Targets missing from FieldsList are skipped, and the view is refreshed
        /// once if any target changed and refreshing was not suppressed.
        /// </summary>
        private void FieldRulesApplying(BaseFieldVm field, bool notRefreshView = false)
        {
            if (field == null)
            {
                return;
            }
            if (_customForm.FormFieldRulesSetEnabled != true)
            {
                return;
            }

            var rules = _customForm.RulesListV1.Where(x => x.FormFieldId == field.FieldId).ToList();
            if (rules.Any() != true)
            {
                return;
            }

            bool hasAnyChanged = false;
            foreach (var rule in rules)
            {
                var rulePassed = field.IsRuleSuccessed(rule);
                foreach (var action in rule.Actions)
                {
                    var fieldToChange = FieldsList.FirstOrDefault(x => x.FieldId == action.TargetFormFieldId);
                    if (fieldToChange == null)
                        continue;
                    if (rulePassed)
                    {
                        if (fieldToChange.RuleActionApply(action))
                        {
                            hasAnyChanged = true;
                        }
                    }
                    else
                    {
                        if (fieldToChange.RuleActionReset(action))
                        {
                            hasAnyChanged = true;
                        }
                    }
                }
            }

            if (hasAnyChanged && !notRefreshView)
            {
                OnRefreshView?.Invoke();
            }
        }

        /// <summary>
        /// Does nothing while busy. If any field in the current section cannot be submitted, the
        /// user is warned and nothing is saved.
        /// </summary>
        private async System.Threading.Tasks.Task DoneCf()
        {
            if(IsBusy)
            {
                return;
            }

            var canBeSubmitted = true;
            foreach (var field in CurrentSection.Fields)
            {
                if (!field.FieldCanBeSubmitted())
                {
                    canBeSubmitted = false;

                    await UserDialogs.Instance.AlertAsync(
                        AppStrings.SomeOfYourFormEntriesWereNotSaved,
                        AppStrings.Warning,
                        AppStrings.OK);

                    break;
                }
            }

            if (!canBeSubmitted)
            {
                return;
            }

            // Store visits skip the required-field check. For other types with missing answers,
            // the user confirms with a type-specific message: Yes submits when the form is
            // completed and otherwise closes without submitting, and No stays on the screen.
            if (Type != CustomFormType.StoreVisit && !IsValidatedRequiredFields())
            {
                var message = Type.ToMultilingualString();

                var result = await UserDialogs.Instance.ConfirmAsync(
                        message,
                        AppStrings.AreYouSure,
                        AppStrings.Yes,
                        AppStrings.No);

                if (result)
                {
                    if (IsCompleted)
                    {
                        await SubmitCustomForm(true);
                    }
                    else
                    {
                        await NavigationService.CloseAsync(this);                      
                    }
                }
            }
            else
            {
                // When there is nothing to confirm, the form is submitted and the screen is closed
                // with the form passed back as the close parameter.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await SubmitCustomForm(true);
                    await NavigationService.CloseAsync(this, param: _customForm);
                });
            }
        }
        /// <summary>
        /// This source is static, so every instance of this view model shares it. Each call swaps
        /// in a new source and cancels the old one, so only the last call within one second
        /// submits. For edits at 0, 400 and 900 ms, only the delay started at 900 ms completes, at
        /// 1900 ms.
        /// </summary>
        static CancellationTokenSource _throttleCts = new CancellationTokenSource();
        void SubmitCustomFormWithTrottle(bool isSilent = false)
        {
            // evict previous
            Interlocked.Exchange(
                ref _throttleCts, new CancellationTokenSource())
                .Cancel();
            // Cancelled delays do not run the continuation because of OnlyOnRanToCompletion. The
            // continuation uses the caller's synchronization context when there is one.
            Task.Delay(TimeSpan.FromMilliseconds(1000), _throttleCts.Token)
                .ContinueWith(delegate
                {
                    Console.WriteLine("CheckForSubmission");
                    // The submit is started on a pool thread and not awaited.
                    Task.Run(() => SubmitCustomForm(isSilent));
#pragma warning disable 4014
                }, CancellationToken.None,
#pragma warning restore 4014
                TaskContinuationOptions.OnlyOnRanToCompletion,
                SynchronizationContext.Current != null ?
                TaskScheduler.FromCurrentSynchronizationContext()
                : TaskScheduler.Current);
        }

        private async System.Threading.Tasks.Task SubmitCustomForm(bool isSilent = false)  {
            // Read-only forms and forms not yet loaded are never submitted.
            if (IsReadOnly || _customForm?.Sections == null || SectionsList == null)
            {
                return;
            }

            IsBusy = true;

            try
            {
                // We should set submit status for current section only.
                foreach (var field in CurrentSection.Fields)
                {
                    // Only the current section's fields have their submitted flag recomputed.
                    // Headers are always marked submitted, and other fields are marked by
                    // FieldCanBeSubmitted.
                    if (field != null)
                    {
                        if (field is HeaderFieldVm)
                        {
                            field.IsSubmitted = true;
                        }
                        else if (field.FieldCanBeSubmitted())
                        {
                            field.IsSubmitted = true;
                        }
                        else
                        {
                            field.IsSubmitted = false;
                        }
                    }
                }

                if (Type != CustomFormType.StoreVisit && !CurrentSection.Fields.Any(x => x.IsSubmitted))
                {
                    //if nothing new was submitted, dont try to submit cf in the CF/tasks only mode
                    return;
                }

                IList<CustomFormSection> updatedSections;
                // All sections are mapped back to domain models under the lock, and the listed
                // properties are merged into _customForm, so the form sent next holds the user's
                // edits.
                lock (sectionslocker)
                {
                    updatedSections = Mapper.Map<IList<CustomFormSectionVm>, IList<CustomFormSection>>(SectionsList.ToList());
                    _customForm.Sections.MergeSections(updatedSections, true,
                        nameof(CustomFormField.Value),
                        nameof(CustomFormField.UpdatedAt),
                        nameof(CustomFormField.IsSubmitted),
                        nameof(CustomFormField.Comments),
                        nameof(CustomFormField.Attachments),
                        nameof(CustomFormField.QuickTasks),
                        nameof(CustomFormField.IsHidden),
                        nameof(CustomFormField.HasPreviousAnswers));
                };

                switch (Type)
                {
                    // Task forms are saved with their parent and requirement ids, and then the
                    // owner callback receives the form.
                    case CustomFormType.Tasks:
                        
                        await CustomFormService.Update(_customForm, _cfInitModel.ParentId, _cfInitModel.RequirementId);
                        OnUpdateCallback?.Invoke(_customForm);
                        break;
                    case CustomFormType.StoreVisit:
                        //Task to resend SV CF in none blocking UI. We should unsubscribe any elements attached to view model.
                        if (isSilent)
                        {
                            Task.Run(async () =>
                            {
                                UnsubscribeAll();
                                if (CustomFormService == null ||_customForm == null)
                                {
                                    return;
                                }
                                
                                await CustomFormService.Update(_customForm, IsSingleSectionView ? CurrentSection.Id : null);
                            });
                        }
                        else
                        {
                            // A non-silent submit waits for the service, and the returned state
                            // replaces the local form so scores below can be read from it.
                            var result = await CustomFormService.Update(_customForm, IsSingleSectionView ? CurrentSection.Id : null);
                            _customForm = result.NewState;
                        }
                        break;
                    // Other form types make no service call here and only pass the form to the
                    // owner callback.
                    default:
                        OnUpdateCallback?.Invoke(_customForm);
                        break;
                }

                if (!isSilent)
                {
                    // Section scores are refreshed on the main thread. A header is found by a
                    // FieldId equal to the section Id, and its average score is copied from the
                    // updated section.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        //update scores
                        lock (sectionslocker)
                        {
                            foreach (var item in SectionsList)
                            {
                                var modifiedSection = _customForm?.Sections?.FirstOrDefault(x => x != null && x.Id == item?.Id);
                                if (modifiedSection != null)
                                {
                                    item?.Update(modifiedSection);
                                    var header = (HeaderFieldVm)FieldsList.FirstOrDefault(x => x is HeaderFieldVm && modifiedSection.Id == x.FieldId);
                                    if (header != null)
                                    {
                                        header.HasAverageScore = modifiedSection.HasAverageScore.GetValueOrDefault();
                                        header.AverageScore = modifiedSection.Score;
                                    }
                                }
                            }
                        }
                    });
                }
            }
            catch (Exception ex)
            {
                // Failures are tracked and shown as an error toast. The finally block clears
                // IsBusy on every path, including the early return inside the try block.
                ex.TrackError();
                AppStrings.SubmitSurveyError.ToToast(ToastNotifier.ToastType.Error);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Checks only the current section and stops at the first required field that is unanswered
        /// or invalid. In the all-sections layout the current section holds every field, so the
        /// whole form is checked.
        /// </summary>
        private bool IsValidatedRequiredFields()
        {
            var isValid = true;

            foreach (var field in CurrentSection.Fields)
            {
                if (field.IsRequired && (!field.IsAnswered() || !field.IsValid(field.Value)))
                {
                    isValid = false;
                    break;
                }
            }

            return isValid;
        }

        /// <summary>
        /// Opens comments when the field already has some or the form is editable. Comments are
        /// grouped by FieldId under the store visit. The count is saved only when it differs from
        /// the field's current count.
        /// </summary>
        private async System.Threading.Tasks.Task OpenComments(object param)
        {
            if (!(param is BaseFieldVm cfField))
            {
                return;
            }

            if (cfField.CommentsCount > 0 || !IsReadOnly)
            {
                await NavigationService.OpenChainedPage<CommentViewModel, NewCommentViewModel>(cfField.CommentsCount > 0, (initVm) =>
                {
                    initVm.CommentType = ZennoVex.Services.App.Models.Common.CommentType.StoreVisit;
                    initVm.Id = _cfInitModel.StoreVisit.Id;
                    initVm.GroupId = cfField.FieldId;
                    initVm.IsGalleryAvailable = false;
                    initVm.IsReadOnly = IsReadOnly;
                    initVm.OnCommentUpdated = async (count) =>
                    {
                        if (count == cfField.CommentsCount)
                        {
                            return;
                        }
                        cfField.CommentsCount = count;
                        await CustomFormService.UpdateCommentsCount(_customForm, cfField.Guid, count);
                    };
                });
            }
        }

        /// <summary>
        /// Opens previous answers for the tapped field, scoped to this store visit and form guid.
        /// </summary>
        private async System.Threading.Tasks.Task OpenPreviousAnswers(object param)
        {
            if (!(param is BaseFieldVm cfField))
            {
                return;
            }

            await NavigationService.OpenModalAsync<PreviousAnswersViewModel>(null, (vm) =>
            {
                vm.StoreVisitId = _cfInitModel.StoreVisit.Id;
                vm.CfField = cfField;
                vm.CustomFormGuid = _customForm.Guid;
            });
        }

        /// <summary>
        /// A read-only field with no attachments opens nothing. Otherwise the upload screen opens,
        /// and the flag passed to it tells whether attachments already exist.
        /// </summary>
        private async System.Threading.Tasks.Task OpenAttachmentsScreen(object param)
        {
            if (!(param is BaseFieldVm cfField))
                return;

            if (cfField.AttachmentCount > 0 || !IsReadOnly)
                await FileUploadViewModel.OpenFileUpload(cfField.AttachmentCount > 0, GetAttachmentsInitCallback(cfField));
        }

        /// <summary>
        /// A long press works only on editable forms. It opens the existing attachments, or goes
        /// straight to taking a photo in rapid mode when there are none.
        /// </summary>
        private async System.Threading.Tasks.Task AttachmentsLongPressed(object param)
        {
            if (!(param is BaseFieldVm cfField))
            {
                return;
            }

            if (IsReadOnly)
            {
                return;
            }

            if (cfField.AttachmentCount > 0)
            {
                await FileUploadViewModel.OpenFileUpload(true,
                    GetAttachmentsInitCallback(cfField));
            }
            else
            {
                await FileUploadViewModel.AddPhotoInRapidMode(GetAttachmentsInitCallback(cfField));
            }
        }

        /// <summary>
        /// The owner Id is the form Id, the UniqueGuid is the field id, and the container is the
        /// store visit. ParentEntityId is the visit's UniqueGuid, which is the key InitializeForm
        /// uses for the question-attachment subscription.
        /// </summary>
        private Action<FileUploadViewModel> GetAttachmentsInitCallback(BaseFieldVm cfField)
        {
            return (FileUploadViewModel initVm) =>
            {
                initVm.AttachmentType = AttachmentType.CustomFormQuestion;
                initVm.Owner = new AttachmentOwner()
                {
                    Title = cfField.Title,
                    Id = _customForm.Id,
                    UniqueGuid = cfField.FieldId,
                    ContainerEntityId = _cfInitModel.StoreVisit.Id
                };
                initVm.BarImage = "title_attachments.png";
                initVm.BarTitle = AppStrings.Attachments;
                initVm.IsEditable = !IsReadOnly;
                initVm.AddButtonEnabled = !IsReadOnly;
                initVm.ParentEntityId = _cfInitModel.StoreVisit.UniqueGuid;
            };
        }

        /// <summary>
        /// In read-only mode this subscribes to the tasks for this visit, section and question, and
        /// the callback shows them. Editable forms open the question task list or task creation
        /// instead.
        /// </summary>
        private async System.Threading.Tasks.Task OpenTasksScreen(object param)
        {
            if (!(param is BaseFieldVm cfField))
            {
                return;
            }

            if (IsReadOnly)
            {
                _followUpTaskSubscriber = this.SubscribeOnList<DistributedTask, CustomFormPreviousAnswerFieldTaskVm>(DistributedTaskService,
                    OnFollowUpTaskChanged, DistributedTaskService.DistributedTasksByStoreVisitIdAndSectionIdAndQuestionId, false,
                    _cfInitModel.StoreVisit.Id, 
                    cfField.SectionId,
                    cfField.FieldId);
            }
            else 
            {
                await NavigationService.OpenChainedPage<StoreVisitQuestionTasksViewModel, CreateTaskViewModel>(cfField.TaskCount > 0, (vm) =>
                {
                    vm.StoreVisit = _cfInitModel.StoreVisit;
                    vm.TaskTitle = cfField.Title;
                    vm.QuestionId = cfField.FieldId;
                    vm.SectionId = cfField.SectionId;
                    vm.IsEditMode = false;
                });
            }
        }

        /// <summary>
        /// Kept so the first callback can remove the subscription. A new tap overwrites this
        /// reference.
        /// </summary>
        private IDataChangeListener _followUpTaskSubscriber;

        /// <summary>
        /// Unsubscribes on the first delivery, so each tap shows the task list at most once. An
        /// empty result opens nothing.
        /// </summary>
        private async void OnFollowUpTaskChanged(IList<CustomFormPreviousAnswerFieldTaskVm> newdata)
        {
            if (_followUpTaskSubscriber != null)
            {
                Unsubscribe(DistributedTaskService, _followUpTaskSubscriber);
                _followUpTaskSubscriber = null;
            }

            if (newdata != null && newdata.Any())
            {
                await NavigationService.OpenModalAsync<FollowUpTaskListViewModel>(newdata);
            }
        }

        private async System.Threading.Tasks.Task AddTaskYesNoRequire(object param)
        {
            // The parameter pairs the selector field with an action that commits the chosen
            // answer.
            if (!(param is Tuple<SelectorFieldVm, Action> argument))
            {
                return;
            }

            var cfField = argument.Item1;
            Action applyAnswer = argument.Item2;

            // Non-store-visit forms, and fields where SpecifyTaskDetails is true, commit the
            // answer at once with no task.
            if (Type != CustomFormType.StoreVisit)
            {
                applyAnswer?.Invoke();
                return;
            }

            if (cfField == null)
            {
                return;
            }

            if (!cfField.SpecifyTaskDetails)
            {
                // Otherwise the user must agree to create a follow-up task. The answer is
                // committed only from the task screen's close callback, and declining leaves it
                // uncommitted.
                var answer = await UserDialogs.Instance.ConfirmAsync(
                                AppStrings.ThisAnswerRequiresFollowUpTask,
                                AppStrings.Required,
                                AppStrings.Yes,
                                AppStrings.No);

                if (answer)
                {
                    await NavigationService.OpenModalAsync<CreateTaskViewModel>(null, (vm) =>
                    {
                        vm.ActiveTaskType = CreationTaskTypes.QuickTask;
                        vm.IsSingleUserTask = true;
                        vm.IsNotificationsEnabled = false;
                        vm.CorporateTask.Title = cfField.Title;
                        vm.StoreVisitName = _cfInitModel.StoreVisit.CustomFormName;
                        vm.StoreVisitId = _cfInitModel.StoreVisit.Id;
                        vm.PredefinedLocationId = _cfInitModel.StoreVisit.LocationId;
                        vm.StoreVisitQuestionId = cfField.FieldId;
                        vm.StoreVisitSectionId = cfField.SectionId;
                        vm.IsNoDueDateAvailable = false;
                        vm.IsLevelAvailable = false;
                        vm.OnCloseCallback = (quickTask) =>
                        {
                            applyAnswer?.Invoke();
                        };

                        // The assignee comes from the visit's receiver. A user receiver is
                        // assigned directly, and otherwise the first receiver role is used, which
                        // is null if there are none.
                        if (_cfInitModel.StoreVisit.ReceiverType == Services.App.Models.StoreVisits.AssigneeType.User)
                        {
                            vm.CorporateTask.AssignedUser = _cfInitModel.StoreVisit.Receiver;
                        }
                        else
                        {
                            vm.InitAssignedRole(_cfInitModel.StoreVisit.ReceiverRoles.FirstOrDefault());
                        }

                        // The result of this confirmation is returned to the task screen as its
                        // cancel decision.
                        vm.OnCancel = async () =>
                        {
                            return await UserDialogs.Instance.ConfirmAsync(AppStrings.ThisAnswerRequiresFollowUpTaskCancel, AppStrings.Warning, AppStrings.OK, AppStrings.Cancel);
                        };
                    });
                }
            }
            else
            {
                applyAnswer?.Invoke();
            }
        }

        /// <summary>
        /// Chooses what is shown. With no selected section and not in single-section mode, every
        /// section's fields are shown in one list. Otherwise the selected section is shown, or the
        /// first one if the id is unknown.
        /// </summary>
        private void SetCurrentSection()
        {
            IsBusy = true;

            if (SectionsList == null || SectionsList.Count == 0)
            {
                return;
            }

            foreach (var item in SectionsList)
            {
                item.IsActived = false;
            }

            Device.BeginInvokeOnMainThread(
                async () =>
                {
                    try
                    {
                        lock (sectionslocker)
                        {
                            if (_cfInitModel.IdSelectedSection == null && !IsSingleSectionView)
                            {
                                // The first section is copied to act as the container, and the
                                // fields of every section are appended in order. For example,
                                // section A (header plus 2 fields) and section B (header plus 3
                                // fields) give 7 rows under A's name.
                                CurrentSection = SectionsList.First().Copy();
                                CurrentSection.IsActived = true;
                                CurrentSection.Fields = new List<BaseFieldVm>();

                                foreach (var item in SectionsList)
                                {
                                    CurrentSection.Fields?.AddRange(item.Fields);
                                }
                            }
                            else
                            {
                                var currentSection = SectionsList.FirstOrDefault(x => x.Id == _cfInitModel.IdSelectedSection);
                                if (currentSection == null)
                                {
                                    currentSection = SectionsList.FirstOrDefault();
                                }

                                if (currentSection != null)
                                {
                                    CurrentSection = currentSection.Copy();
                                    CurrentSection.IsActived = true;
                                    // The copy shares the original section's Fields list, so the
                                    // header inserted below also goes into that section.
                                    CurrentSection.Fields = currentSection.Fields;
                                }
                            }
                        }

                        if (CurrentSection != null)
                        {
                            if (CurrentSection.Name?.Length > 0)
                            {
                                // A header is added only when the list has none yet, so rebuilding
                                // the view never adds a second header.
                                if (CurrentSection.Fields.All(x => x.FieldType != FieldTypeVm.Header))
                                { //the permanent header
                                    var header = new HeaderFieldVm
                                    {
                                        FieldId = CurrentSection.Id,
                                        CfTitle = CurrentSection.Name,
                                        CfDescription = CurrentSection.Description,
                                        SectionId = CurrentSection.Id,
                                        IsScoreVisible = IsScoreVisible,
                                        HasAverageScore = CurrentSection.HasAverageScore,
                                        AverageScore = CurrentSection.AverageScore,
                                    };

                                    CurrentSection.Fields?.Insert(0, header);
                                }
                            }

                            // FieldsList is rebuilt from the current section, then line breaks and
                            // rules are computed, and the data is marked available.
                            FieldsList = new ObservableCollection<BaseFieldVm>(CurrentSection.Fields);
                            UpdateFields(CurrentSection.Fields);
                            IsDataAvailable = true;
                            if (Type == CustomFormType.StoreVisit)
                            {
                                SectionsList.ForEach(section => {
                                    section?.Fields?.ForEach((field) =>
                                    {
                                        // Change handlers are attached only after the form is
                                        // displayed, so the values set during loading do not
                                        // trigger rules or submits.
                                        field.ChangedValueForField = FieldValueChanged;
                                    });
                                });
                            }
                        }
                    }
                    finally
                    {
                        IsBusy = false;

                        // Store visits are submitted non-silently after each section change.
                        if (Type == CustomFormType.StoreVisit)
                        {
                            await SubmitCustomForm(false);
                        }
                    }
                });
        }

        //updates the IsBreak property for updating the line below the last item before the next header
        private void UpdateFields(List<BaseFieldVm> fields)
        {
            if (fields == null)
            {
                return;
            }

            // For [H1, a, b, H2, c], b gets IsBreak because H2 follows it, while H1 at index 0 has
            // no row before it. Non-header rows get the store-visit mode flag. Rules run for each
            // row without refreshing, and the view is refreshed once after the loop.
            for (int i = 0; i < fields.Count; i++)
            {
                var field = fields[i];
                if (field.FieldType == FieldTypeVm.Header)
                {
                    if (i > 0)
                    {
                        fields[i - 1].IsBreak = true;
                    }
                }
                else
                {
                    field.IsStoreVisitMode = Type == CustomFormType.StoreVisit;
                }

                FieldRulesApplying(field, true /*That's because we need to refresh the view only onece in the end of the loop, not in any update*/);
            }

            OnRefreshView?.Invoke();
        }

        void ToggleViewMenu()
        {
            // Opening the section menu on a store visit also submits the form non-silently.
            IsSectionMenuShown = !IsSectionMenuShown;

            if(IsSectionMenuShown && Type == CustomFormType.StoreVisit)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await SubmitCustomForm(false);
                });
            }
        }

        private void SelectSection(object param)
        {
            // The menu is closed first. A tap on something that is not a section, or on the
            // section already active, does nothing more.
            IsSectionMenuShown = false;

            if (!(param is CustomFormSectionVm section) || section.IsActived)
            {
                return;
            }

            foreach (var item in SectionsList)
            {
                item.IsActived = false;
            }

            section.IsActived = true;

            // In single-section mode the chosen id is stored and the shown section is rebuilt.
            // Otherwise the view scrolls to the header whose FieldId equals the section Id.
            if (IsSingleSectionView)
            {
                _cfInitModel.IdSelectedSection = section.Id;
                SetCurrentSection();
                return;
            }
            var cfField = FieldsList.FirstOrDefault(x => x.FieldId == section.Id);
            if (cfField != null)
            {
                var index = FieldsList.IndexOf(cfField);
                if (index >= 0)
                {
                    ScrollToIndex?.Invoke(index);
                }
            }
        }

        /// <summary>
        /// Opens the field's SOP link, if it has one, with a back title for returning to the store
        /// visit.
        /// </summary>
        private async System.Threading.Tasks.Task OpenSopLink(object param)
        {
            if (param is BaseFieldVm cfField && !string.IsNullOrWhiteSpace(cfField.SopLink))
            {
                await UrlHelper.OpenUrl(cfField.SopLink, backTitle: AppStrings.StoreVisit);
            }
        }

        void SaveStateWhenAppGoingToSleep(object sender, EventArgs e)
        {
            // Only store-visit forms are saved on sleep, through a non-silent submit queued on the
            // main thread.
            if (Type == CustomFormType.StoreVisit)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await SubmitCustomForm(false);
                });
            }
        }

        private async System.Threading.Tasks.Task DoneCommandExecute()
        {
            // Read-only, unloaded or completed forms just close. Any other form goes through
            // DoneCf's validation and submit.
            if (IsReadOnly || !IsDataAvailable || IsCompleted)
            {
                await NavigationService.CloseAsync(this);
                return;
            }

            await DoneCf();
        }
    }
}
