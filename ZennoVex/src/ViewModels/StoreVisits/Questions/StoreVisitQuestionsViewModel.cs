/*
 * Shows a store visit's custom form as a list of sections with completion progress, and offers
 * complete, reopen and open-section actions. Initialize must run before OnStarted, because the
 * subscriptions are keyed by the visit id it stores. One subscription follows visit changes by
 * that id; the other follows the custom form keyed by the id plus the store visit form type name.
 * Each form update rebuilds the sections on a background task and merges them into SectionsList on
 * the main thread. Each visit update recomputes the visibility flags through UpdateSvStatus.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using Syncfusion.ListView.XForms;
using ItemTappedEventArgs = Syncfusion.ListView.XForms.ItemTappedEventArgs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.StoreVisits.Questions;
using ZennoVex.Models.StoreVisits.SvQuestion;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Modules.StoreVisitModule;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.CustomForms;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.CustomForms;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.CustomForms.Viewer;
using ZennoVex.ViewModels.StoreVisits.Complete;
using Acr.UserDialogs;
using ZennoVex.Models.StoreVisits;
using Xamarin.Forms;
using ZennoVex.Resources;
using ZennoVex.Services.App.Subscriptions;

namespace ZennoVex.ViewModels.StoreVisits.Questions
{
    public class StoreVisitQuestionsViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Callback raised after the completion modal reports an update; Dispose clears it.
        /// </summary>
        public Func<Task> OnUpdated;

        private bool _isScoreVisible = true;

        public bool IsScoreVisible
        {
            get => _isScoreVisible;
            set
            {
                _isScoreVisible = value;
                OnPropertyChanged(nameof(IsScoreVisible));
            }
        }

        private ObservableCollection<StoreVisitSectionVm> _sectionsList = new ObservableCollection<StoreVisitSectionVm>();

        public ObservableCollection<StoreVisitSectionVm> SectionsList
        {
            get => _sectionsList;
            set
            {
                _sectionsList = value;
                OnPropertyChanged(nameof(SectionsList));
            }
        }

        private bool _isCompleteVisible;

        public bool IsCompleteVisible
        {
            get => _isCompleteVisible;
            set
            {
                _isCompleteVisible = value;
                OnPropertyChanged(nameof(IsCompleteVisible));
            }
        }

        private bool _isReopenVisible;

        public bool IsReopenVisible
        {
            get => _isReopenVisible;
            set
            {
                _isReopenVisible = value;
                OnPropertyChanged(nameof(IsReopenVisible));
            }
        }

        private bool _isConductorMode;

        public bool IsConductorMode
        {
            get => _isConductorMode;
            set
            {
                _isConductorMode = value;
                OnPropertyChanged(nameof(IsConductorMode));
            }
        }

        /// <summary>
        /// This is computed, so it has no setter; UpdateSvStatus raises its change notification
        /// explicitly.
        /// </summary>
        public bool IsActionsAvailable => IsConductorMode && IsDataAvailable;

        /// <summary>
        /// Starts as an empty StoreVisitVm so its members can be read before Initialize. Navigation
        /// data replaces it, and so do later non-null subscription updates.
        /// </summary>
        private StoreVisitVm _storeVisit = new StoreVisitVm();

        private CustomForm _customForm;
        /// <summary>
        /// The services are resolved from the Splat locator on every access, not cached.
        /// </summary>
        private IStoreVisitModule StoreVisitModule => Locator.Current.GetService<IStoreVisitModule>();
        private IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();
        private ICustomFormService CustomFormService => Locator.Current.GetService<ICustomFormService>();

        /// <summary>
        /// Each read of these properties creates a new LockedCommand.
        /// </summary>
        public ICommand OpenCfCommand => new LockedCommand(OpenCf);
        public ICommand CompleteStoreVisitCommand => new LockedCommand(CompleteStoreVisit);
        public ICommand ReopenStoreVisitCommand => new LockedCommand(ReopenStoreVisit);

        public StoreVisitQuestionsViewModel()
        {
            BackPageTitle = AppStrings.Summary;
        }

        public override void Dispose()
        {
            // Once the callback is cleared, later OnUpdated?.Invoke calls do nothing.
            OnUpdated = null;
            base.Dispose();
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // Navigation data of any other type is ignored, so the default empty visit is kept.
            if (navigationData is StoreVisitVm storeVisitVm)
            {
                _storeVisit = storeVisitVm;
            }
        }
        
        public override async Task OnStarted()
        {
            await base.OnStarted();

            AddApiStateListenerToService(StoreVisitService);

            // Computes the flags from the navigation data before any subscription update arrives.
            UpdateSvStatus();

            Subscribe<BaseStoreVisit, StoreVisitVm>(StoreVisitService, OnStoreVisitChanged, _storeVisit.Id);

            // The key joins the visit id with the enum name, so a visit id "42" gives
            // "42StoreVisit".
            Subscribe<CustomForm>(CustomFormService, OnCustomFormChanged,
                _storeVisit.Id + CustomFormType.StoreVisit.ToString());
        }

        private void OnCustomFormChanged(CustomForm newdata)
        {
            IsDataAvailable = true;
            _customForm = newdata;
            // The && binds tighter than ||, so a completed visit always shows the score. An
            // in-progress visit shows it unless the form sets HideScore to true, and a null form
            // counts as not hiding. For example, in progress with HideScore true gives false.
            IsScoreVisible = !_storeVisit.IsCompleted && _customForm?.HideScore != true || _storeVisit.IsCompleted;
            // UpdateSections runs off the UI thread, so UpdateSvStatus below may finish before the
            // sections are rebuilt.
            Task.Run(() =>
            {
                UpdateSections();
            });
            UpdateSvStatus();
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            // Without an id there is nothing to synchronize.
            if (_storeVisit.Id == null)
            {
                return;
            }

            var res = await StoreVisitService.SynchronizeAsync(_storeVisit.Id);
            // A null result is treated as the visit being unavailable. Navigation is posted to the
            // main thread because this code may run elsewhere.
            if (res == null)
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.GoToRoot(NavigationStack.Master);
                });

                return;
            }
        }

        private void OnStoreVisitChanged(StoreVisitVm newdata)
        {
            // Null updates are ignored, so the last known visit stays in use.
            if (newdata == null)
            {
                return;
            }

            _storeVisit = newdata;
            UpdateSvStatus();
        }

        private void UpdateSvStatus()
        {
            if (_storeVisit == null)
            {
                return;
            }

            // This is set first because IsCompleteVisible below reads it.
            IsConductorMode = _storeVisit.CanBeConductedByCurrentUser();
            IsScoreVisible = !_storeVisit.IsCompleted && _customForm?.HideScore != true || _storeVisit.IsCompleted;
            IsCompleteVisible = _storeVisit.IsInProgress && IsConductorMode;
            IsReopenVisible = _storeVisit.IsCompleted;
            OnPropertyChanged(nameof(IsActionsAvailable));
        }

        private void UpdateSections()
        {
            try
            {
                // While this is true, OnOpenCf ignores taps. The finally block resets it even on
                // the early return below.
                IsLoading = true;
                if (_customForm?.Sections == null)
                {
                    return;
                }
                var sectionList = new List<StoreVisitSectionVm>();
                foreach (var customFormSection in _customForm.Sections)
                {
                    // Missing counts are treated as zero.
                    var numberOfCompletedFields = customFormSection.NumberOfCompletedFields ?? 0;
                    var numberOfFields = customFormSection.NumberOfFields ?? 0;
                    // Status shows "done/total" unless every field is done and there is at least
                    // one. For example, 3 of 5 gives "3/5" and Progress 0.6, 0 of 0 gives "0/0"
                    // with Progress 1, and 5 of 5 gives Complete with Progress 1.
                    var storeVisitSection = new StoreVisitSectionVm()
                    {
                        Id = customFormSection.Id,
                        AverageScore = customFormSection.Score,
                        HasAverageScore = customFormSection.HasAverageScore ?? false,
                        Name = customFormSection.Name,
                        Status = numberOfFields != numberOfCompletedFields || numberOfFields == 0 ?  $"{numberOfCompletedFields}/{numberOfFields}" : AppStrings.Complete,
                        Progress = numberOfFields > 0 ? (double)numberOfCompletedFields / (double)numberOfFields : 1,
                        SortOrder = customFormSection.SortOrder,
                    };

                    // Each field becomes a question row with a checked or unchecked image. A null
                    // IsCompleted counts as not done.
                    foreach (var customFormField in customFormSection.Fields)
                    {
                        var storeVisitQuestionVm = new StoreVisitQuestionVm()
                        {
                            Name = customFormField.Name,
                            Source =  (ImageSource)((customFormField.IsCompleted ?? false) ? "store_visit_checked.png" : "store_visit_unchecked.png"),
                            IsCompleted = customFormField.IsCompleted ?? false,
                            QuestionId = customFormField.FormFieldId,
                            Section = customFormSection,
                            CustomFormGuid = _customForm.Guid,
                        };
                        
                        storeVisitSection.StoreVisitQuestionModelCollection.Add(storeVisitQuestionVm);
                    }
                    sectionList.Add(storeVisitSection);
                }

                // Sections are ordered by SortOrder before the merge, whatever their order in the
                // form.
                sectionList = sectionList.OrderBy(x => x.SortOrder).ToList();
                Device.BeginInvokeOnMainThread(() =>
                {
                    // The bound collection is changed only on the main thread. This call is
                    // queued, so IsLoading may already be false when it runs.
                    SectionsList.Merge(sectionList);
                });
            }
            finally
            {
                IsLoading = false;
            }
        }

        private async Task CompleteStoreVisit()
        {
            if (_storeVisit.IsInProgress)
            {
                // Only in-progress visits are validated and offered the completion modal.
                var validationResult = _customForm.ValidateCustomForm();
                if (validationResult.IsValid)
                {
                    var vm = await NavigationService
                        .OpenModalAsync<StoreVisitCompleteViewModel>(_storeVisit);
                    // When the completion modal reports an update, this view model forwards it to
                    // its own OnUpdated and closes itself. CloseAsync is not awaited, so the
                    // callback returns at once.
                    vm.OnUpdated = () =>
                    {
                        OnUpdated?.Invoke();
                        NavigationService.CloseAsync(this, true);
                        return Task.CompletedTask;
                    };
                }
                else
                {
                    // Only the first validation error is shown.
                    await UserDialogs.Instance.AlertAsync(validationResult.ValidationErrors.First().ToMultilingualString(), ZennoVex.Resources.AppStrings.Error, ZennoVex.Resources.AppStrings.OK);
                }
            }
            else
            {
                await UserDialogs.Instance.AlertAsync(ZennoVex.Resources.AppStrings.UnableToComplete,ZennoVex.Resources.AppStrings.UnableToCompleteMsg, ZennoVex.Resources.AppStrings.OK);
            }
        }

        private async Task ReopenStoreVisit()
        {
            if (_storeVisit.IsCompleted)
            {
                // Reopening sets the status back to InProgress, then closes this page.
                await StoreVisitService.ChangeStatus(_storeVisit.Id, StoreVisitStatus.InProgress);
                await NavigationService.CloseAsync(this, true);
            }
            else
            {
                await UserDialogs.Instance.AlertAsync(AppStrings.Error,AppStrings.Error, AppStrings.OK);
            }
        }

        private async Task OpenCf(object param)
        {
            // Taps are ignored while sections are being rebuilt or the view model is busy.
            if (IsLoading || IsBusy)
            {
                return;
            }

            StoreVisitSectionVm item = null;
            // The parameter must be a Syncfusion ItemTappedEventArgs whose ItemData is a section;
            // anything else returns without action.
            var itemTappedEventArgs = param as ItemTappedEventArgs;
            if (itemTappedEventArgs != null)
            {
                item = itemTappedEventArgs.ItemData as StoreVisitSectionVm;
            }

            if (item == null)
            {
                return;
            }

            if (item.IsProcessing)
            {
                return;
            }

            // Opens the form viewer on the tapped section. IsCompleted falls back to false when
            // there is no visit.
            var customFormInitModel = new CustomFormInitModel()
            {
                Type = CustomFormType.StoreVisit,
                IsCompleted = _storeVisit?.IsCompleted ?? false, 
                StoreVisit = _storeVisit, 
                OwnerId = _storeVisit?.Id,
                IdSelectedSection = item.Id 
            };

            await NavigationService.OpenModalAsync<CustomFormsViewModel>(customFormInitModel);
        }
    }
}
