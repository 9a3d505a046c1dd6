/*
 * Backs a screen that edits a task's recurrence settings: Initialize fills the view model's own
 * RecurringSettingsVm from the navigation data, Save hands that object back through
 * NavigationService, and HandleClose closes with no result. Most values are edited through one
 * shared picker with up to three columns. A selector method fills the column sources and their
 * preselected items, records itself in _multiPickerConsumers and shows the picker. MultiPickerDone
 * then routes to the matching Apply method, which writes the chosen items into RecurringSettings.
 * Dates come from a DateSelectorViewModel modal whose close callback writes the result, and all
 * command handlers except occurring-item removal do nothing while IsSettingsDeactivated is true.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Threading.Tasks;
using Xamarin.Forms;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Helpers;
using Acr.UserDialogs;
using ZennoVex.Resources;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.DateSelector;

namespace ZennoVex.ViewModels.Tasks.CreateEdit.RecurringSettings
{
    public class RecurringSettingsViewModel : BaseViewModel
    {
        /// <summary>
        /// Backing field for the shared popover flag, which both the multi-picker and the
        /// occurring-item remove popup drive.
        /// </summary>
        bool _isPopoverVisible;
        public override bool IsPopoverVisible
        {
            get 
            { 
                return _isPopoverVisible; 
            }
            set
            {
                // Skips the change notification when the value is unchanged, so repeated sets from
                // the picker and popup paths do not raise redundant events.
                if (_isPopoverVisible == value)
                    return;
                _isPopoverVisible = value;
                OnPropertyChanged();
            }
        }

        public RecurringSettingsVm RecurringSettings { get; set; } = new RecurringSettingsVm();

        /// <summary>
        /// Showing or hiding the multi-picker also sets IsPopoverVisible to the same value, so the
        /// two flags move together.
        /// </summary>
        bool _isMultiPickerVisible = false;
        public bool IsMultiPickerVisible
        {
            get => _isMultiPickerVisible;
            set
            {
                _isMultiPickerVisible = value;
                IsPopoverVisible = _isMultiPickerVisible;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// One entry per picker column the current selector fills: {1} for one column, {1, 1} for
        /// two and {2, 5, 5} for three.
        /// </summary>
        List<int> _multiPickerDifinitions = new List<int>();
        public List<int> MultiPickerDifinitions
        {
            get => _multiPickerDifinitions;
            set
            {
                _multiPickerDifinitions = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The three picker columns hold PickerObject&lt;T&gt; items typed as object, because each
        /// selector puts a different T into them (int, RecurringFrequenciesVm, bool, WeekDaysVm,
        /// DayOfMonthVm, MonthVm).
        /// </summary>
        ObservableCollection<object> _multiPickerFirstSource = new ObservableCollection<object>();
        public ObservableCollection<object> MultiPickerFirstSource
        {
            get => _multiPickerFirstSource;
            set
            {
                // If raising the change notification throws, the assignment and notification are
                // retried on the main thread through Device.BeginInvokeOnMainThread.
                try
                {
                    _multiPickerFirstSource = value;
                    OnPropertyChanged();
                }
                catch(Exception ex)
                {
                    Device.BeginInvokeOnMainThread(() => {
                        _multiPickerFirstSource = value;
                        OnPropertyChanged();
                    });
                }

            }
        }

        /// <summary>
        /// Selected item of the first column; the Apply methods cast it back to the
        /// PickerObject&lt;T&gt; type that the active selector put in.
        /// </summary>
        object _multiPickerFirstSelected;
        public object MultiPickerFirstSelected
        {
            get => _multiPickerFirstSelected;
            set
            {
                _multiPickerFirstSelected = value;
                OnPropertyChanged();
            }
        }

        ObservableCollection<object> _multiPickerSecondSource = new ObservableCollection<object>();
        public ObservableCollection<object> MultiPickerSecondSource
        {
            get => _multiPickerSecondSource;
            set
            {
                // Same main-thread retry as the first column's setter.
                try
                {
                    _multiPickerSecondSource = value;
                    OnPropertyChanged();
                }
                catch(Exception ex)
                {
                    Device.BeginInvokeOnMainThread(() => {
                        _multiPickerSecondSource = value;
                        OnPropertyChanged();
                    });
                }
            }
        }

        object _multiPickerSecondSelected;
        public object MultiPickerSecondSelected
        {
            get => _multiPickerSecondSelected;
            set
            {
                _multiPickerSecondSelected = value;
                OnPropertyChanged();
            }
        }

        ObservableCollection<object> _multiPickerThirdSource = new ObservableCollection<object>();
        public ObservableCollection<object> MultiPickerThirdSource
        {
            get => _multiPickerThirdSource;
            set
            {
                // Same main-thread retry as the other two column setters.
                try
                {
                    _multiPickerThirdSource = value;
                    OnPropertyChanged();
                }
                catch(Exception ex)
                {
                    Device.BeginInvokeOnMainThread(() => {
                        _multiPickerThirdSource = value;
                        OnPropertyChanged();
                    });
                }
            }
        }

        object _multiPickerThirdSelected;
        public object MultiPickerThirdSelected
        {
            get => _multiPickerThirdSelected;
            set
            {
                _multiPickerThirdSelected = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// The occurring list only applies to Weekly, Monthly and Yearly, so this flag is false for
        /// Daily; Initialize and FrequencyApply keep it in step with Frequency.
        /// </summary>
        bool _isFrequencyOccurringVisible;
        public bool IsFrequencyOccurringVisible
        {
            get => _isFrequencyOccurringVisible;
            set
            {
                _isFrequencyOccurringVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Item of the occurring list the user tapped; a non-null value is what makes the remove
        /// popup visible.
        /// </summary>
        private FrequencyOccurringItem _selectedFrequencyOccurringItem;
        public FrequencyOccurringItem SelectedFrequencyOccurringItem
        {
            get => _selectedFrequencyOccurringItem;
            set
            {
                // With exactly one item in the list, any selection is forced to null, so the
                // remove popup never opens and the last item cannot be removed. For example, with
                // items Mon and Wed, tapping Mon selects it; with only Mon left, the tap is
                // discarded.
                if (RecurringSettings.FrequencyOccurringSource.Count == 1)
                {
                    _selectedFrequencyOccurringItem = null;
                    OnPropertyChanged();
                    return;
                }

                _selectedFrequencyOccurringItem = value;
                OnPropertyChanged();
                // IsOccuringRemovePopupVisible is computed from the selection, so it only gets a
                // change event when removal is possible; with an empty list the selection is
                // stored without that event.
                if (RecurringSettings.FrequencyOccurringSource.Count > 1)
                    OnPropertyChanged("IsOccuringRemovePopupVisible");
            }
        }

        /// <summary>
        /// Derived from SelectedFrequencyOccurringItem rather than stored. Setting it to false
        /// clears the selection, which is how dismissing the popup resets the state.
        /// </summary>
        public bool IsOccuringRemovePopupVisible
        {
            get => SelectedFrequencyOccurringItem != null;
            set
            {
                if (!value)
                {
                    SelectedFrequencyOccurringItem = null;
                }
                IsPopoverVisible = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Records which selector last opened the shared picker, so MultiPickerDone knows which
        /// Apply method owns the current column contents. Each selector must set it before showing
        /// the picker.
        /// </summary>
        private MultiPickerConsumers _multiPickerConsumers;
        private enum MultiPickerConsumers
        {
            Frequency,
            StartBefore,
            DistributionDate,
            ScheduleInstance,
            StopDistributionTimes,
            FrequencyOccurring
        }

        bool _isSettingsDeactivated;
        public bool IsSettingsDeactivated
        {
            get => _isSettingsDeactivated;
            set
            {
                _isSettingsDeactivated = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each getter builds a new LockedCommand around one handler. The selectors open a picker,
        /// modal or action sheet, MultiPickerDoneCommand applies the picker, and
        /// FrequencyOccurringRemoveCommand deletes the selected occurring item.
        /// </summary>
        public ICommand FrequencySelectorCommand => new LockedCommand(FrequencySelector);
        public ICommand NextTaskDueDateCommand => new LockedCommand(NextTaskDueDate);
        public ICommand StartBeforeSelectorCommand => new LockedCommand(StartBeforeSelector);
        public ICommand DistributionDateSelectorCommand => new LockedCommand(DistributionDateSelector);
        public ICommand StopDistributionSelectorCommand => new LockedCommand(StopDistributionSelector);
        public ICommand MultiPickerDoneCommand => new LockedCommand(MultiPickerDone);
        public ICommand ScheduleInstanceSelectorCommand => new LockedCommand(ScheduleInstanceSelector);
        public ICommand FrequencyOccurringSelectorCommand => new LockedCommand(FrequencyOccurringSelector);
        public ICommand FrequencyOccurringRemoveCommand => new LockedCommand(FrequencyOccurringRemove);

        /// <summary>
        /// The RecurringSettingsVm passed in as navigation data, kept apart from the
        /// RecurringSettings instance that the screen edits.
        /// </summary>
        RecurringSettingsVm _initRecurringSettings;

        public override bool AllowOfflineExecution => true;

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Navigation data of any other type, or null, leaves RecurringSettings at its
            // default-constructed values and IsFrequencyOccurringVisible false.
            if(navigationData is RecurringSettingsVm initSettings)
            {
                _initRecurringSettings = initSettings;
                RecurringSettings.CopyPropertiesFrom(_initRecurringSettings);
                IsFrequencyOccurringVisible = (RecurringSettings.Frequency != RecurringFrequenciesVm.Daily);
            }

            this.RedeliverPropertyChanges("IsPopoverVisible", "IsMultiPickerVisible");
        }

        public override async Task Save()
        {
            // Sets IsInitialized before closing, then returns the edited RecurringSettings as the
            // close result with the true flag.
            RecurringSettings.IsInitialized = true;
            await NavigationService.CloseAsync(this, true, RecurringSettings, null, true);
        }

        public override async Task<bool> HandleClose()
        {
            // Closes with false and a null result, so the caller gets no settings back; returning
            // true reports the close as handled.
            await NavigationService.CloseAsync(this, false, null, null, true);
            return true;
        }

        #region Multiple Difinitions Picker
        /// <summary>
        /// Called when the user confirms the shared picker. It dispatches on _multiPickerConsumers,
        /// so the Apply that runs always matches the selector that last filled the columns.
        /// </summary>
        private void MultiPickerDone()
        {
            if (IsSettingsDeactivated) return;
            switch (_multiPickerConsumers)
            {
                case MultiPickerConsumers.Frequency:
                    FrequencyApply();
                    break;

                case MultiPickerConsumers.StartBefore:
                    StartBeforeApply();
                    break;

                case MultiPickerConsumers.DistributionDate:
                    DistributionDateApply();
                    break;

                case MultiPickerConsumers.ScheduleInstance:
                    ScheduleInstanceApply();
                    break;

                case MultiPickerConsumers.StopDistributionTimes:
                    StopDistributionTimesApply();
                    break;

                case MultiPickerConsumers.FrequencyOccurring:
                    FrequencyOccurringApply();
                    break;
            }
        }
        #endregion

        #region Frequency
        /// <summary>
        /// Two columns: an "every N" count from 1 to 99 and a unit of Day, Week, Month or Year. The
        /// current FrequencyEveryValue and Frequency are preselected.
        /// </summary>
        private void FrequencySelector()
        {
            if (IsSettingsDeactivated) return;
            _multiPickerConsumers = MultiPickerConsumers.Frequency;
            MultiPickerDifinitions = new List<int> { 1, 1 };
            // Enumerable.Range(1, 99) yields 1 through 99, so zero is not offered here.
            MultiPickerFirstSource = new ObservableCollection<object>(System.Linq.Enumerable.Range(1, 99).Select(x => new PickerObject<int>(x)));
            MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault(x => (x as PickerObject<int>).Data == RecurringSettings.FrequencyEveryValue);

            MultiPickerSecondSource = new ObservableCollection<object>{
                    new PickerObject<RecurringFrequenciesVm>
                    {
                        Data = RecurringFrequenciesVm.Daily,
                        Title = AppStrings.Day_s
                    },
                    new PickerObject<RecurringFrequenciesVm>
                    {
                        Data = RecurringFrequenciesVm.Weekly,
                        Title = AppStrings.Week_s
                    },
                    new PickerObject<RecurringFrequenciesVm>
                    {
                        Data = RecurringFrequenciesVm.Monthly,
                        Title = AppStrings.Month_s
                    },
                    new PickerObject<RecurringFrequenciesVm>
                    {
                        Data = RecurringFrequenciesVm.Yearly,
                        Title = AppStrings.Year_s
                    },
                };
            MultiPickerSecondSelected = MultiPickerSecondSource.FirstOrDefault(x => (x as PickerObject<RecurringFrequenciesVm>).Data == RecurringSettings.Frequency);

            // A stored value outside the offered range, such as 0 or 150, finds no match, so the
            // first item (1, or Day) is preselected instead.
            if (MultiPickerFirstSelected == null)
                MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault();
            if (MultiPickerSecondSelected == null)
                MultiPickerSecondSelected = MultiPickerSecondSource.FirstOrDefault();
            IsMultiPickerVisible = true;
        }

        /// <summary>
        /// Writes the count and unit, then rebuilds the occurring list only when the unit actually
        /// changed.
        /// </summary>
        private void FrequencyApply()
        {
            var oldFrequecy = RecurringSettings.Frequency;

            RecurringSettings.FrequencyEveryValue = (MultiPickerFirstSelected as PickerObject<int>).Data;
            RecurringSettings.Frequency = (MultiPickerSecondSelected as PickerObject<RecurringFrequenciesVm>).Data;

            // Visibility is updated before the early return, so it is correct even when only the
            // count changed.
            IsFrequencyOccurringVisible = (RecurringSettings.Frequency != RecurringFrequenciesVm.Daily);

            // Changing only the count keeps the existing list; for example, going from every 2
            // weeks to every 3 weeks keeps Mon and Wed.
            if (oldFrequecy == RecurringSettings.Frequency)
            {
                return;
            }

            // A new unit replaces the list with one default entry: the user's first weekday for
            // Weekly, Day1 with an Undefined weekday for Monthly, and Day1, Undefined and January
            // for Yearly. Daily gets an empty list. Switching from Weekly with Mon and Wed to
            // Monthly therefore leaves only the Day1 entry.
            RecurringSettings.FrequencyOccurringSource = new ObservableCollection<FrequencyOccurringItem>();
            switch (RecurringSettings.Frequency)
            {
                case RecurringFrequenciesVm.Weekly:
                    RecurringSettings.AddOccuringWeekly(GetFirstWeekDayBySetting());
                    break;

                case RecurringFrequenciesVm.Monthly:
                    RecurringSettings.AddOccuringMonthly(DayOfMonthVm.Day1, WeekDaysVm.Undefined);
                    break;

                case RecurringFrequenciesVm.Yearly:
                    RecurringSettings.AddOccuringYearly(DayOfMonthVm.Day1, WeekDaysVm.Undefined, MonthVm.January);
                    break;
            }
        }
        #endregion

        #region Next Task Due Date
        /// <summary>
        /// Opens the date modal with the current NextTaskDueDate, limited to today through
        /// DateTime.MaxValue. Nothing is written unless the modal's close callback receives a
        /// DateTime.
        /// </summary>
        private async Task NextTaskDueDate()
        {
            if (IsSettingsDeactivated) return;
            var maxDate = DateTime.MaxValue;

            var vm = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, (initVm) =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.InitSelectedDate(RecurringSettings.NextTaskDueDate);
                initVm.MinDate = DateTime.Today;
                initVm.MaxDate = maxDate;

                initVm.BarTitle = AppStrings.SetNextDistribution;
                initVm.SelectDateButtonTitle = AppStrings.SetDate;
            }, null);

            if (vm != null)
            {
                vm.OnCloseCallback = (param) =>
                {
                    if (param is DateTime newDate)
                    {
                        // SpecifyKind labels the picked date as UTC without shifting its clock
                        // value.
                        RecurringSettings.NextTaskDueDate = DateTime.SpecifyKind(newDate, DateTimeKind.Utc);

                        // Keeps an on-date stop from falling before the due date. For example,
                        // moving the due date to the 10th while the stop date is the 5th raises
                        // the stop date to the 10th. Stop types other than OnDate are left alone.
                        if (RecurringSettings.StopDistributionType == StopDistributionVm.OnDate)
                        {
                            if (RecurringSettings.StopDistributionDate < RecurringSettings.NextTaskDueDate)
                                RecurringSettings.StopDistributionDate = RecurringSettings.NextTaskDueDate;
                        }
                    }
                };
            }
        }
        #endregion

        #region Start Before
        /// <summary>
        /// Two columns: a lead count from 0 to 99 and a fixed "days" label. Only the count is
        /// written back.
        /// </summary>
        private void StartBeforeSelector()
        {
            if (IsSettingsDeactivated) return;
            _multiPickerConsumers = MultiPickerConsumers.StartBefore;
            MultiPickerDifinitions = new List<int> { 1, 1 };
            // Range(0, 100) yields 0 through 99, so a zero lead is selectable here, unlike the
            // frequency count.
            MultiPickerFirstSource = new ObservableCollection<object>(System.Linq.Enumerable.Range(0, 100).Select(x => new PickerObject<int>(x)));
            MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault(x => (x as PickerObject<int>).Data == RecurringSettings.StartBeforeDueDateValue);

            MultiPickerSecondSource = new ObservableCollection<object>{
                    new PickerObject<string>(AppStrings.Day_s)
                };

            if (MultiPickerFirstSelected == null)
                MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault();
            if (MultiPickerSecondSelected == null)
                MultiPickerSecondSelected = MultiPickerSecondSource.FirstOrDefault();
            IsMultiPickerVisible = true;
        }

        /// <summary>
        /// Reads only the first column; the single-label second column carries no data.
        /// </summary>
        private void StartBeforeApply()
        {
            RecurringSettings.StartBeforeDueDateValue = (MultiPickerFirstSelected as PickerObject<int>).Data;
        }
        #endregion

        #region Distribution Date
        /// <summary>
        /// Three columns: a count from 0 to 99, a unit labelled "days/weeks/months/years before",
        /// and whether the count is measured from the start date or the due date.
        /// </summary>
        private void DistributionDateSelector()
        {
            if (IsSettingsDeactivated) return;
            _multiPickerConsumers = MultiPickerConsumers.DistributionDate;
            MultiPickerDifinitions = new List<int> { 2, 5, 5 };
            MultiPickerFirstSource = new ObservableCollection<object>(System.Linq.Enumerable.Range(0, 100).Select(x => new PickerObject<int>(x)));
            MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault(x => (x as PickerObject<int>).Data == RecurringSettings.DisrtibutionDateValue);

            MultiPickerSecondSource = new ObservableCollection<object>{
                    new PickerObject<RecurringFrequenciesVm>
                    {
                        Data = RecurringFrequenciesVm.Daily,
                        Title = AppStrings.DaysBefore
                    },
                    new PickerObject<RecurringFrequenciesVm>
                    {
                        Data = RecurringFrequenciesVm.Weekly,
                        Title = AppStrings.WeeksBefore
                    },
                    new PickerObject<RecurringFrequenciesVm>
                    {
                        Data = RecurringFrequenciesVm.Monthly,
                        Title = AppStrings.MonthsBefore
                    },
                    new PickerObject<RecurringFrequenciesVm>
                    {
                        Data = RecurringFrequenciesVm.Yearly,
                        Title = AppStrings.YearsBefore
                    }
                };

            MultiPickerSecondSelected = MultiPickerSecondSource.FirstOrDefault(x => (x as PickerObject<RecurringFrequenciesVm>).Data == RecurringSettings.DisrtibutionDateFrequency);

            // The third column maps to IsStartDate: true means the start date and false means the
            // due date.
            MultiPickerThirdSource = new ObservableCollection<object>
            {
                new PickerObject<bool>
                    {
                        Data = true,
                        Title = AppStrings.StartDate.ToLower()
                    },
                    new PickerObject<bool>
                    {
                        Data = false,
                        Title = AppStrings.DueDate.ToLower()
                    }
            };
            MultiPickerThirdSelected = MultiPickerThirdSource.FirstOrDefault(x => (x as PickerObject<bool>).Data == RecurringSettings.IsStartDate);

            if (MultiPickerFirstSelected == null)
                MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault();
            if (MultiPickerSecondSelected == null)
                MultiPickerSecondSelected = MultiPickerSecondSource.FirstOrDefault();
            if (MultiPickerThirdSelected == null)
                MultiPickerThirdSelected = MultiPickerThirdSource.FirstOrDefault();

            IsMultiPickerVisible = true;
        }

        /// <summary>
        /// Writes all three columns, so each selection must be a non-null item of the type
        /// DistributionDateSelector put in its column.
        /// </summary>
        private void DistributionDateApply()
        {
            RecurringSettings.DisrtibutionDateValue = (MultiPickerFirstSelected as PickerObject<int>).Data;
            RecurringSettings.DisrtibutionDateFrequency = (MultiPickerSecondSelected as PickerObject<RecurringFrequenciesVm>).Data;
            RecurringSettings.IsStartDate = (MultiPickerThirdSelected as PickerObject<bool>).Data;
        }
        #endregion

        #region Instance Schedule
        /// <summary>
        /// Single column with a count from 1 to 99, preselected from ScheduleDistributionNumber and
        /// falling back to 1.
        /// </summary>
        private void ScheduleInstanceSelector()
        {
            if (IsSettingsDeactivated) return;
            _multiPickerConsumers = MultiPickerConsumers.ScheduleInstance;
            MultiPickerDifinitions = new List<int> { 1 };
            MultiPickerFirstSource = new ObservableCollection<object>(System.Linq.Enumerable.Range(1, 99).Select(x => new PickerObject<int>(x)));
            MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault(x => (x as PickerObject<int>).Data == RecurringSettings.ScheduleDistributionNumber);

            if (MultiPickerFirstSelected == null)
                MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault();
            IsMultiPickerVisible = true;
        }

        private void ScheduleInstanceApply()
        {
            RecurringSettings.ScheduleDistributionNumber = (MultiPickerFirstSelected as PickerObject<int>).Data;
        }
        #endregion

        #region Stop Distribution
        /// <summary>
        /// Offers Never, After N times or On a date. The returned text is compared against the same
        /// localized strings, so Cancel or any other result leaves the settings unchanged.
        /// </summary>
        private async Task StopDistributionSelector()
        {
            if (IsSettingsDeactivated) return;
            var userInput = await UserDialogs.Instance.ActionSheetAsync(title: AppStrings.StopDistributionMessage,
                                                                cancel: AppStrings.Cancel,
                                                                destructive: null,
                                                                buttons: new string[] { AppStrings.Never,
                                                                                        AppStrings.AfterNumberOfTimes,
                                                                                        AppStrings.OnADate
                                                                                       });
            if (userInput == AppStrings.Never)
            {
                // Never is stored immediately. The other two choices set StopDistributionType only
                // after the picker is confirmed or a date is returned, so backing out keeps the
                // previous type.
                RecurringSettings.StopDistributionType = StopDistributionVm.Never;
            }
            else if (userInput == AppStrings.AfterNumberOfTimes)
            {
                StopDistributionTimesSelector();
            }
            else if (userInput == AppStrings.OnADate)
            {
                await StopDistributionDateSelector();
            }
        }

        /// <summary>
        /// Reached only from StopDistributionSelector, which has already checked
        /// IsSettingsDeactivated. It offers a count from 1 to 99 next to a fixed "times" label.
        /// </summary>
        private void StopDistributionTimesSelector()
        {
            _multiPickerConsumers = MultiPickerConsumers.StopDistributionTimes;
            MultiPickerDifinitions = new List<int> { 1, 1 };
            MultiPickerFirstSource = new ObservableCollection<object>(System.Linq.Enumerable.Range(1, 99).Select(x => new PickerObject<int>(x)));
            MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault(x => (x as PickerObject<int>).Data == RecurringSettings.StopDistributionAfterTimes);

            MultiPickerSecondSource = new ObservableCollection<object>{
                    new PickerObject<string>(AppStrings.Time_s)
                };

            if (MultiPickerFirstSelected == null)
                MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault();
            if (MultiPickerSecondSelected == null)
                MultiPickerSecondSelected = MultiPickerSecondSource.FirstOrDefault();
            IsMultiPickerVisible = true;
        }

        /// <summary>
        /// Writes the count and switches the type to AfterTimes together, so the type always has a
        /// matching count.
        /// </summary>
        private void StopDistributionTimesApply()
        {
            RecurringSettings.StopDistributionAfterTimes = (MultiPickerFirstSelected as PickerObject<int>).Data;
            RecurringSettings.StopDistributionType = StopDistributionVm.AfterTimes;
        }

        /// <summary>
        /// The earliest selectable date is NextTaskDueDate, so a stop date picked here is never
        /// before the next due date.
        /// </summary>
        private async Task StopDistributionDateSelector()
        {
            var maxDate = DateTime.MaxValue;
            var vm = await NavigationService.OpenModalAsync<DateSelectorViewModel>(null, (initVm) =>
            {
                initVm.AllowOfflineExecution = true;
                initVm.InitSelectedDate(RecurringSettings.StopDistributionDate);
                initVm.MinDate = RecurringSettings.NextTaskDueDate;
                initVm.MaxDate = maxDate;

                initVm.BarTitle = AppStrings.StopDistribution;
                initVm.SelectDateButtonTitle = AppStrings.SetEndDate;
            }, null);

            if (vm != null)
            {
                vm.OnCloseCallback = (param) =>
                {
                    if (param is DateTime newDate)
                    {
                        // Writes the date as UTC and only then switches the type to OnDate, so
                        // closing the modal without a date keeps the old stop rule.
                        RecurringSettings.StopDistributionDate = DateTime.SpecifyKind(newDate, DateTimeKind.Utc);
                        RecurringSettings.StopDistributionType = StopDistributionVm.OnDate;
                    }
                };
            }
        }
        #endregion

        #region Frequency Occurring
        /// <summary>
        /// Fills the columns according to the current frequency and then points MultiPickerDone at
        /// FrequencyOccurringApply. Daily has no case here; IsFrequencyOccurringVisible hides the
        /// entry for it.
        /// </summary>
        private void FrequencyOccurringSelector()
        {
            if (IsSettingsDeactivated) return;
            switch (RecurringSettings.Frequency)
            {
                case RecurringFrequenciesVm.Weekly:
                    FrequencyWeeklyOccurringSelector();
                    break;

                case RecurringFrequenciesVm.Monthly:
                    FrequencyMonthlyOccurringSelector();
                    break;

                case RecurringFrequenciesVm.Yearly:
                    FrequencyYearlyOccurringSelector();
                    break;
            }
            _multiPickerConsumers = MultiPickerConsumers.FrequencyOccurring;
            IsMultiPickerVisible = true;
        }

        /// <summary>
        /// Offers only the weekdays not already in the occurring list, in the user's week order.
        /// For example, with the week starting Monday and Mon and Wed present, it offers Tue, Thu,
        /// Fri, Sat and Sun.
        /// </summary>
        private void FrequencyWeeklyOccurringSelector()
        {
            MultiPickerDifinitions = new List<int> { 1 };
            MultiPickerFirstSource = new ObservableCollection<object>();
            var allDaysSource = GetWeekDaysBySetting();
            var occurringWeekDaysSource = RecurringSettings.FrequencyOccurringSource.Select(x => (WeekDaysVm)x.WeekDay).ToList();
            foreach (var day in allDaysSource.Except(occurringWeekDaysSource).ToList())
            {
                MultiPickerFirstSource.Add(new PickerObject<WeekDaysVm>
                {
                    Data = day,
                    Title = day.ToMultilingualString()
                });
            }
            // With all seven days present the column is empty and nothing is selected;
            // FrequencyOccurringApply then adds nothing.
            MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault();
        }

        /// <summary>
        /// Two columns: a day of the month and an optional weekday. Both default to their first
        /// items rather than to any existing entry, because each confirmation adds a new entry.
        /// </summary>
        private void FrequencyMonthlyOccurringSelector()
        {
            MultiPickerDifinitions = new List<int> { 1, 1 };
            MultiPickerFirstSource = new ObservableCollection<object>();

            foreach (DayOfMonthVm day in Enum.GetValues(typeof(DayOfMonthVm)))
            {
                // Last is skipped in the enum loop and appended afterwards, so it is always the
                // final choice wherever it sits in DayOfMonthVm.
                if (day == DayOfMonthVm.Last)
                    continue;

                MultiPickerFirstSource.Add(new PickerObject<DayOfMonthVm>
                {
                    Data = day,
                    Title = day.ToMultilingualString()
                });
            }
            MultiPickerFirstSource.Add(new PickerObject<DayOfMonthVm>
            {
                Data = DayOfMonthVm.Last,
                Title = DayOfMonthVm.Last.ToMultilingualString()
            });

            MultiPickerSecondSource = new ObservableCollection<object>();
            foreach (WeekDaysVm day in GetWeekDaysBySetting())
            {
                MultiPickerSecondSource.Add(new PickerObject<WeekDaysVm>
                {
                    Data = day,
                    Title = day.ToMultilingualString()
                });
            }
            // Undefined is inserted ahead of the user-ordered weekdays, so the default choice is
            // "no weekday".
            MultiPickerSecondSource.Insert(0, new PickerObject<WeekDaysVm>
            {
                Data = WeekDaysVm.Undefined,
                Title = WeekDaysVm.Undefined.ToMultilingualString()
            });

            MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault();
            MultiPickerSecondSelected = MultiPickerSecondSource.FirstOrDefault();
        }

        /// <summary>
        /// Same day and weekday columns as the monthly picker, plus a third column with every
        /// MonthVm value in enum order.
        /// </summary>
        private void FrequencyYearlyOccurringSelector()
        {
            MultiPickerDifinitions = new List<int> { 2, 5, 5 };
            MultiPickerFirstSource = new ObservableCollection<object>();
            foreach (DayOfMonthVm day in Enum.GetValues(typeof(DayOfMonthVm)))
            {
                if (day == DayOfMonthVm.Last)
                    continue;

                MultiPickerFirstSource.Add(new PickerObject<DayOfMonthVm>
                {
                    Data = day,
                    Title = day.ToMultilingualString()
                });
            }
            MultiPickerFirstSource.Add(new PickerObject<DayOfMonthVm>
            {
                Data = DayOfMonthVm.Last,
                Title = DayOfMonthVm.Last.ToMultilingualString()
            });

            MultiPickerSecondSource = new ObservableCollection<object>();
            foreach (WeekDaysVm day in GetWeekDaysBySetting())
            {
                MultiPickerSecondSource.Add(new PickerObject<WeekDaysVm>
                {
                    Data = day,
                    Title = day.ToMultilingualString()
                });
            }
            // Unlike the monthly picker, this Undefined entry takes its title from
            // AppStrings.Undefined.
            MultiPickerSecondSource.Insert(0, new PickerObject<WeekDaysVm>
            {
                Data = WeekDaysVm.Undefined,
                Title = AppStrings.Undefined
            });

            MultiPickerThirdSource = new ObservableCollection<object>();
            foreach (MonthVm month in Enum.GetValues(typeof(MonthVm)))
            {
                MultiPickerThirdSource.Add(new PickerObject<MonthVm>
                {
                    Data = month,
                    Title = month.ToMultilingualString()
                });
            }

            MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault();
            MultiPickerSecondSelected = MultiPickerSecondSource.FirstOrDefault();
            MultiPickerThirdSelected = MultiPickerThirdSource.FirstOrDefault();
        }

        /// <summary>
        /// Adds one occurring entry from the current selections. The weekly case uses a type test,
        /// so an empty weekday column adds nothing. The monthly and yearly cases cast each column
        /// directly and need every column to hold the type their selectors put there.
        /// </summary>
        private void FrequencyOccurringApply()
        {
            switch (RecurringSettings.Frequency)
            {
                case RecurringFrequenciesVm.Weekly:
                    if (MultiPickerFirstSelected is PickerObject<WeekDaysVm> weekDayItem)
                        RecurringSettings.AddOccuringWeekly(weekDayItem.Data);
                    break;

                case RecurringFrequenciesVm.Monthly:
                    RecurringSettings.AddOccuringMonthly((MultiPickerFirstSelected as PickerObject<DayOfMonthVm>).Data,
                        (MultiPickerSecondSelected as PickerObject<WeekDaysVm>).Data);
                    break;

                case RecurringFrequenciesVm.Yearly:
                    RecurringSettings.AddOccuringYearly((MultiPickerFirstSelected as PickerObject<DayOfMonthVm>).Data,
                        (MultiPickerSecondSelected as PickerObject<WeekDaysVm>).Data,
                        (MultiPickerThirdSelected as PickerObject<MonthVm>).Data);
                    break;

            }
        }

        /// <summary>
        /// Unlike the other handlers, this does not check IsSettingsDeactivated; it passes the
        /// selected item, which may be null, to RemoveOccuringItem.
        /// </summary>
        private void FrequencyOccurringRemove()
        {
            RecurringSettings.RemoveOccuringItem(SelectedFrequencyOccurringItem);
        }
        #endregion

        #region Helpers
        /// <summary>
        /// Wraps a value for the pickers. Data is what the Apply methods read back, and Title is
        /// what is shown, because ToString returns it.
        /// </summary>
        public class PickerObject<T>
        {
            public T Data { get; set; }
            public string Title { get; set; }

            public override string ToString()
            {
                return Title;
            }

            public PickerObject()
            {

            }

            public PickerObject(T data, string title = null)
            {
                Data = data;
                // A null or empty title falls back to the value's own ToString, so new
                // PickerObject<int>(7) is shown as "7".
                Title = !string.IsNullOrEmpty(title) ? title : data.ToString();
            }

            /// <summary>
            /// Int pickers compare Data numerically, other PickerObject&lt;T&gt; values compare by
            /// the text of Data, and any other object compares by display text.
            /// </summary>
            public override bool Equals(object obj)
            {
                if (obj == null)
                    return false;

                if (obj is PickerObject<int> pickerInt)
                    return pickerInt.Data == (int)(object)Data; 

                if (obj is PickerObject<T> pickerT)
                    return pickerT.Data.ToString() == Data.ToString();

                return obj.ToString() == ToString();
            }
        }

        /// <summary>
        /// Casts the profile's StartingDayOfWeek number directly to WeekDaysVm. FrequencyApply uses
        /// it for the default weekly entry.
        /// </summary>
        private WeekDaysVm GetFirstWeekDayBySetting()
        {
            var uProfile = UserProfileService.Profile;
            return (WeekDaysVm)uProfile.StartingDayOfWeek;
        }

        /// <summary>
        /// Returns all seven weekdays, rotated to begin on the profile's starting day and wrapping
        /// past Saturday. For example, a start of 1 gives 1 through 6 (Monday to Saturday) and then
        /// 0 (Sunday); a start of 0 gives Sunday through Saturday.
        /// </summary>
        private List<WeekDaysVm> GetWeekDaysBySetting()
        {
            var weekDaysList = new List<WeekDaysVm>();
            var uProfile = UserProfileService.Profile;
            for (int i = uProfile.StartingDayOfWeek; i <= (int)DayOfWeek.Saturday; i++)
            {
                weekDaysList.Add((WeekDaysVm)i);
            }
            for (int i = (int)DayOfWeek.Sunday; i < uProfile.StartingDayOfWeek; i++)
            {
                weekDaysList.Add((WeekDaysVm)i);
            }
            return weekDaysList;
        }
        #endregion
    }
}
