/*
 * Drives the summary screen for a single store visit, identified by an id string passed as
 * navigation data. On start it subscribes to service streams for the visit, its custom form, and
 * the task and comment counts, and copies each update into bindable properties. LoadData asks the
 * store visit service to synchronize the visit, and the screen closes when that yields null.
 * Commands open the questions, tasks, comments, export and complete or reopen flows. Child screens
 * report back through their OnUpdated callbacks, which reload the data and pass the visit on to
 * this model's own OnUpdated. Initialize must run before OnStarted, because every subscription is
 * keyed by the id it stores.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Modules.ExportModule;
using ZennoVex.Modules.ExportModule.Models;
using ZennoVex.Modules.StoreVisitModule;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Providers;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Comments;
using ZennoVex.ViewModels.Comments.NewComment;
using ZennoVex.ViewModels.CustomForms.Viewer;
using ZennoVex.ViewModels.StoreVisits.Complete;
using ZennoVex.ViewModels.StoreVisits.Questions;
using ZennoVex.ViewModels.StoreVisits.Tasks;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using Acr.UserDialogs;
using Splat;
using Xamarin.Forms;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Export;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.StoreVisits.Summary
{
    public class StoreVisitSummaryViewModel : CachingBaseViewModel
    {
        public const int MAX_SINGLE_PAGE_QUESTIONS = 75;

        private StoreVisitVm _storeVisit;
        private bool _isCompleted;
        private bool _isConductorMode;
        private bool _isEditMode;
        private string _title = string.Empty;
        /// <summary>
        /// Backing field for ShouldReload; when false, the next LoadData skips synchronization once
        /// and sets it back to true.
        /// </summary>
        private bool _shouldRealod = true;
        private int _tasksCount;
        private int _commentsCount;
        private bool _isScoreVisible = true;
        /// <summary>
        /// Callback for the owner of this screen: called with the current visit after a child
        /// screen reports an update, and with null after the visit is deleted; Dispose clears it.
        /// </summary>
        public Func<StoreVisitVm, Task> OnUpdated;

        /// <summary>
        /// Set only when Initialize receives a string; it keys the subscriptions in OnStarted and
        /// the synchronize call in LoadData.
        /// </summary>
        private string _storeVisitId;
        /// <summary>
        /// Latest custom form from the subscription; score visibility reads it, and so does
        /// CompleteStoreVisit, which validates it before opening the completion screen.
        /// </summary>
        private CustomForm _customForm;
        private string _sectionsCompleted = string.Empty;

        /// <summary>
        /// Each of these properties asks Splat's locator for the service on every access rather
        /// than caching it.
        /// </summary>
        private IStoreVisitModule StoreVisitModule => Locator.Current.GetService<IStoreVisitModule>();
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();
        private ICommentService CommentService => Locator.Current.GetService<ICommentService>();
        private IDistributedTaskService DistributedTaskService => Locator.Current.GetService<IDistributedTaskService>();
        private ICustomFormService CustomFormService => Locator.Current.GetService<ICustomFormService>();
        private ILocationService LocationService => Locator.Current.GetService<ILocationService>();

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged();
            }
        }

        public StoreVisitVm StoreVisit
        {
            get => _storeVisit;
            set
            {
                _storeVisit = value;
                OnPropertyChanged();
            }
        }

        public bool ShouldReload
        {
            get => _shouldRealod;
            set
            {
                _shouldRealod = value;
                OnPropertyChanged();
            }
        }

        public bool IsCompleted
        {
            get => _isCompleted;
            set
            {
                _isCompleted = value;
                OnPropertyChanged();
            }
        }

        public bool IsConductorMode
        {
            get => _isConductorMode;
            set
            {
                _isConductorMode = value;
                OnPropertyChanged();
            }
        }

        public bool IsEditMode
        {
            get => _isEditMode;
            set
            {
                _isEditMode = value;
                OnPropertyChanged();
            }
        }

        public bool IsScoreVisible
        {
            get => _isScoreVisible;
            set
            {
                _isScoreVisible = value;
                OnPropertyChanged();
            }
        }

        public string SectionsCompleted
        {
            get => _sectionsCompleted;
            set
            {
                _sectionsCompleted = value;
                OnPropertyChanged();
            }
        }

        public int TasksCount
        {
            get => _tasksCount;
            set
            {
                _tasksCount = value;
                OnPropertyChanged();
            }
        }

        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                _commentsCount = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Computed with no setter, so nothing raises change notifications for it automatically;
        /// OnStoreVisitChanged raises one by name after updating IsEditMode.
        /// </summary>
        public bool IsActionsAvailable => IsDataAvailable && IsEditMode;

        public override bool CanBeReused => false;

        /// <summary>
        /// Each read of a command property builds a new LockedCommand around the target method.
        /// </summary>
        public ICommand OpenQuestionsResultCommand => new LockedCommand(OpenQuestionsResult);

        public ICommand OpenTasksViewCommand => new LockedCommand(OpenTasksView);

        public ICommand OpenCommentsViewCommand => new LockedCommand(OpenCommentsView);

        public ICommand CompleteOrReopenStoreVisitCommand => new LockedCommand(CompleteOrReopenStoreVisit);

        public ICommand ConductOrViewResultsCommand => new LockedCommand(ConductOrViewResults);

        public StoreVisitSummaryViewModel()
        {
            BackPageTitle = AppStrings.StoreVisits;
            IsLoading = false;
        }

        public override void Dispose()
        {
            // Dropping the callback here means no further updates reach the caller after disposal.
            OnUpdated = null;
            base.Dispose();
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // Any other type of navigation data leaves _storeVisitId unchanged.
            if (navigationData is string storeVisitId)
            {
                _storeVisitId = storeVisitId;
            }
        }

        public override async Task OnStarted()
        {
            await base.OnStarted();
            AddApiStateListenerToService(StoreVisitService);

            // Visit updates for this id arrive as StoreVisitVm instances in OnStoreVisitChanged.
            Subscribe<BaseStoreVisit, StoreVisitVm>(StoreVisitService, OnStoreVisitChanged, _storeVisitId);
            // The key is the id followed by the enum name, so id "a1" gives the key
            // "a1StoreVisit".
            Subscribe<CustomForm>(CustomFormService, OnCustomFormChanged, $"{_storeVisitId}{CustomFormType.StoreVisit}");

            // Keeps TasksCount in step with the number of tasks the service lists for this visit
            // id.
            SubscribeOnCount(
                DistributedTaskService,
                OnTasksChanged,
                DistributedTaskService.DistributedTasksByStoreVisitId,
                _storeVisitId);

            // The comment count is keyed by the visit id plus the ordinal of
            // CommentType.StoreVisit, converted to a string.
            SubscribeOnCount(
                CommentService,
                OnCommentsChanged,
                CommentService.CommentsByOwningEntityIdAndType,
                _storeVisitId, CommentType.StoreVisit.Ordinal().ToString());
        }

        private void OnCommentsChanged(int count)
        {
            CommentsCount = count;
        }

        private void OnTasksChanged(int count)
        {
            TasksCount = count;
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            // One-shot skip: setting ShouldReload to false suppresses exactly one synchronization,
            // and the flag then resets.
            if (!ShouldReload)
            {
                ShouldReload = true;
                return;
            }

            BaseStoreVisit synchronizeResult = await StoreVisitService.SynchronizeAsync(_storeVisitId);
            // On a null synchronize result the screen closes itself, marshalled to the main thread
            // because LoadData can run on a worker thread through UpdateDate's Task.Run.
            if (synchronizeResult == null)
            {
                Device.BeginInvokeOnMainThread(async () => await NavigationService.CloseAsync(this));
            }
        }

        private void OnCustomFormChanged(CustomForm newdata)
        {
            _customForm = newdata;
            // A null form is stored but changes nothing else, so the score and section text keep
            // their previous values.
            if (_customForm == null)
            {
                return;
            }
            // The score is hidden only while the visit is not completed and the form has HideScore
            // set to true; IsCompleted may not be set yet here, and OnStoreVisitChanged recomputes
            // this value.
            IsScoreVisible = IsCompleted || _customForm.HideScore != true;
            // A section counts as incomplete when it is below 100 percent and has at least one
            // field; sections without fields are ignored. With three sections at 100, at 40 and
            // empty, only the one at 40 counts.
            List<CustomFormSection> incompleteSections = _customForm?.Sections?
                .Where(x => x.PercentComplete != 100 && x.Fields.Any())
                .ToList();

            if (incompleteSections != null)
            {
                if (incompleteSections.Count == 0)
                {
                    SectionsCompleted = AppStrings.AllSectionsComplete;
                }
                else if (incompleteSections.Count > 0 && _customForm?.Sections?.Count > 1)
                {
                    SectionsCompleted = StringHelper.Format(AppStrings.SVSectionsLeftToComplete, incompleteSections.Count, _customForm?.Sections?.Count);
                }
                else
                {
                    SectionsCompleted = $"1 {AppStrings.SectionLeftToComplete}";
                }
            }
        }

        private void OnStoreVisitChanged(StoreVisitVm newData)
        {
            // The whole update runs on the main thread because it sets bound properties and
            // rebuilds the toolbar.
            Device.BeginInvokeOnMainThread(async () =>
            {
                if (newData == null)
                {
                    // A null update closes the screen only if a visit was already shown; a null
                    // arriving before the first load is ignored.
                    if (StoreVisit != null)
                    {
                        await NavigationService.CloseAsync(this);
                    }
                    return;
                }

                StoreVisit = newData;
                StoreVisit.Conductor.Placeholder = "label_icon_user.png";
                StoreVisit.Receiver.Placeholder = "label_icon_user.png";

                IsConductorMode = StoreVisit.CanBeConductedByCurrentUser();
                IsEditMode = StoreVisit.CanBeEditedByCurrentUser();
                IsCompleted = StoreVisit.IsCompleted;
                IsScoreVisible = IsCompleted || _customForm?.HideScore != true;
                // The location lookup passes false as its second argument; if no location comes
                // back, the title ends after the colon, as in "Form: ".
                Location location = await LocationService.Get(StoreVisit.LocationId.ToString(), false);
                Title = $"{StoreVisit.CustomFormName}: {location?.ShortName}";
                IsCachedDataAvailable = true;
                // The toolbar is rebuilt on each update because the menu button depends on the
                // current user's edit permission.
                await SetupToolBar();
                OnPropertyChanged(nameof(IsActionsAvailable));
            });
        }

        public override Task SetupToolBar()
        {
            // Cleared first so that repeated calls do not stack duplicate buttons; the export
            // button is always added, and the menu button only for editable visits.
            ToolbarItems.Clear();

            ToolbarButtonItem exportAction = new ToolbarButtonItem
            {
                Source = "bar_icon_export.png",
                OnTap = OpenExportOptions,
                ItemAutomationId = "ToolbarButtonItemExport",
                ItemAutomationName = AppStrings.Export,
            };
            ToolbarItems.Add(exportAction);

            if (_storeVisit?.CanBeEditedByCurrentUser() == true)
            {
                ToolbarButtonItem menuAction = new ToolbarButtonItem
                {
                    Source = "bar_icon_menu.png",
                    OnTap = async () =>
                    {
                        // The action sheet returns the label of the chosen button, so deletion
                        // runs only when that label equals DeleteStoreVisit.
                        if (await UserDialogs.Instance.ActionSheetAsync(AppStrings.StoreVisitOptions, AppStrings.Cancel, null, null, AppStrings.DeleteStoreVisit) == AppStrings.DeleteStoreVisit)
                        {
                            await DeleteStoreVisit();
                        }
                    },
                    ItemAutomationId = "ToolbarButtonItemMore",
                    ItemAutomationName = AppStrings.More,
                };
                ToolbarItems.Add(menuAction);
            }
            return Task.CompletedTask;
        }

        private async Task DeleteStoreVisit()
        {
            if (await UserDialogs.Instance.ConfirmAsync(AppStrings.StoreVisitDeleteConfirmation, AppStrings.AreYouSure, AppStrings.OK, AppStrings.Cancel))
            {
                // After a confirmed delete, the owner receives null through OnUpdated, and then
                // this screen closes.
                await StoreVisitService.Delete(StoreVisit?.Id);
                OnUpdated?.Invoke(null);
                await NavigationService.CloseAsync(this);
            }
        }

        private async void OpenExportOptions()
        {
            if (StoreVisit != null)
            {
                ExportData exportData = new ExportData
                {
                    StoreVisitId = StoreVisit.Id,
                    Module = ModuleEnum.StoreVisitModule
                };

                // Scheduled visits are exported without a form response; for any other status the
                // form is fetched and its Guid is attached when present.
                if (StoreVisit.Status != UiStoreVisitStatus.Scheduled)
                {
                    CustomForm form = await CustomFormService.Get(StoreVisit.Id, CustomFormType.StoreVisit);
                    if (form?.Guid != null)
                    {
                        exportData.CustomFormResponseGuid = form.Guid;
                    }
                }

                await NavigationService.OpenModalAsync<ExportOptionsViewModel>(exportData);
            }
        }

        private async Task OpenQuestionsResult()
        {
            // The opened questions screen's callback reloads this summary. On a phone, or a tablet
            // not in landscape mode, it also closes this summary.
            StoreVisitQuestionsViewModel vm = await NavigationService.OpenAsync<StoreVisitQuestionsViewModel>(StoreVisit);
            if (vm != null)
            {
                vm.OnUpdated = async () =>
                {
                    await UpdateDate();
                    
                    if (DeviceService.IsLandscapeTabletMode == false)
                    {
                        await NavigationService.CloseAsync(this);
                    }
                };
            }
        }

        async Task UpdateDate()
        {
            // LoadData runs on the thread pool and is awaited before the owner is notified with
            // the visit held at that moment.
            await Task.Run(LoadData);
            OnUpdated?.Invoke(_storeVisit);
        }


        public async Task ConductOrViewResults()
        {
            // Completed visits open the results page; otherwise every question opens in a modal
            // custom form viewer.
            if (IsCompleted)
            {
                await OpenQuestionsResult();
            }
            else
            {
                await ViewAllQuestions();
            }
        }

        private async Task ViewAllQuestions()
        {
            CustomFormInitModel model = new CustomFormInitModel
            {
                Type = CustomFormType.StoreVisit,
                IsCompleted = _storeVisit?.IsCompleted ?? false,
                StoreVisit = _storeVisit,
                OwnerId = _storeVisit?.Id,
                ShouldToShowAllQuestions = true
            };
            await NavigationService.OpenModalAsync<CustomFormsViewModel>(model);
        }

        private async Task OpenTasksView()
        {
            // The boolean tells OpenChainedPage whether any tasks exist; the initializer passes
            // the visit to the page that gets opened.
            await NavigationService.OpenChainedPage<StoreVisitTasksViewModel, CreateTaskViewModel>(TasksCount > 0, async (initVm) =>
            {
                initVm.StoreVisit = StoreVisit;
            });
        }

        private async Task OpenCommentsView()
        {
            if (_storeVisit != null)
            {
                // The comment screen is set up with the visit's Guid and Id; its OnCommentUpdated
                // callback writes the count straight into CommentsCount, and the subscription also
                // updates that count.
                await NavigationService.OpenChainedPage<CommentViewModel, NewCommentViewModel>(CommentsCount > 0, (initVm) =>
                {
                    initVm.CommentType = CommentType.StoreVisit;
                    initVm.OwningEntityGuid = _storeVisit?.UniqueGuid;
                    initVm.IsCreateNewAvailable = true;
                    initVm.Id = StoreVisit.Id;
                    initVm.OnCommentUpdated = (count) =>
                    {
                        CommentsCount = count;
                    };
                }, true);
            }
        }

        private async Task CompleteOrReopenStoreVisit()
        {
            if (StoreVisit == null)
            {
                return;
            }

            // The branch follows StoreVisit.IsCompleted, not the IsCompleted property, although
            // OnStoreVisitChanged sets both from the same visit.
            if (StoreVisit.IsCompleted)
            {
                await ReopenStoreVisit();
            }
            else
            {
                await CompleteStoreVisit();
            }
        }

        private async Task CompleteStoreVisit()
        {
            // Only an in-progress visit can be completed. A visit that fails form validation shows
            // only its first validation error in an alert.
            if (StoreVisit.IsInProgress)
            {
                var validationResult = _customForm.ValidateCustomForm();
                if (validationResult.IsValid)
                {
                    var vm = await NavigationService.OpenModalAsync<StoreVisitCompleteViewModel>(_storeVisit);
                    if (vm != null)
                    {
                        // Same pattern as OpenQuestionsResult: reload, notify the owner, and close
                        // unless the device is a tablet in landscape mode.
                        vm.OnUpdated = async () =>
                        {
                            await UpdateDate();
                            
                            if (DeviceService.IsLandscapeTabletMode == false)
                            {
                                await NavigationService.CloseAsync(this);
                            }
                        };
                    }
                }
                else
                {
                    await UserDialogs.Instance.AlertAsync(validationResult.ValidationErrors.First().ToMultilingualString(), AppStrings.Error, AppStrings.OK);
                }
            }
            else
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.UnableToComplete, AppStrings.UnableToCompleteMsg, AppStrings.OK);
            }
        }

        private async Task ReopenStoreVisit()
        {
            // A non-null result shows a success toast; this method does not change IsCompleted or
            // StoreVisit itself.
            var result = await StoreVisitService.ChangeStatus(_storeVisit.Id, StoreVisitStatus.InProgress);
            if (result != null)
            {
                AppStrings.Successful.ToToast(ToastNotifier.ToastType.Info);
            }
        }
    }
}
