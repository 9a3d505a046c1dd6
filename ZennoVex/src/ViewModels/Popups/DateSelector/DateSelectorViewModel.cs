/*
 * Backs a popup where the user picks a due date on a month calendar and, when IsTimeDueAvailable
 * is set, either end of day or a specific time chosen on a two- or three-wheel picker. Initialize
 * clamps SelectedDate into the MinDate to MaxDate range and picks 24-hour or 12-hour wheels from
 * the profile's time format. DueTimeToggled fills the wheels through FillTimePicker. After that,
 * any non-null wheel change made while the picker is shown refills them, so that for today the
 * hours and minutes already gone are dropped. MultiPickerDone reads the wheels back into
 * DueTimeValue through GetDueTimeValue, and the two date commands close the popup through
 * NavigationService with the result. The _isPickerFilling flag is shared state that stops the
 * wheel setters from starting a new fill while one is writing the wheels.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Tasks.CreateEdit.RecurringSettings;
using ZennoVex.Resources;

namespace ZennoVex.ViewModels.Popups.DateSelector
{
    public class DateSelectorViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Plain fields that override the MinDate and MaxDate month limits. They raise no change
        /// notification, so a new value shows only when DisplayDate next raises
        /// IsAvailiblePrevMonth and IsAvailibleNextMonth.
        /// </summary>
        public bool ForceAvailiblePrevMonth = false;
        public bool ForceAvailibleNextMonth = false;

        private DateTime _displayDate = DateTime.Today;
        private string _selectDateButtonTitle = AppStrings.SetDueDate;
        /// <summary>
        /// Starts at today and is clamped in Initialize; null means no due date, which
        /// OnNoDateSelected sets and InitSelectedDate may pass in.
        /// </summary>
        private DateTime? _selectedDate = DateTime.Today;
        private DateTime _moveToDate = DateTime.Today;
        private bool _isNoDueDateAvailible;
        private bool _isTimeDueAvailable;
        /// <summary>
        /// End of day is the default due-time mode; Initialize recomputes it from whether
        /// DueTimeValue holds a value.
        /// </summary>
        private bool _isDueTimeEndOfDay = true;
        private bool _isDueTimeValue;
        private TimeSpan? _timeDueValue;
        private bool _isTimeFormat24Mode;
        private bool _isMultiPickerVisible;

        private DateTime _minDate = DateTime.Today;
        /// <summary>
        /// This default skips the ToMidDay step that the MaxDate setter applies, so until the
        /// setter runs, the next-month limit is the last month DateTime can hold.
        /// </summary>
        private DateTime _maxDate = DateTime.MaxValue;
        /// <summary>
        /// Its count matches the number of picker wheels in use: two entries in 24-hour mode and
        /// three in 12-hour mode, as set in Initialize.
        /// </summary>
        private List<int> _multiPickerDifinitions = new List<int>();
        private ObservableCollection<object> _multiPickerFirstSource = new ObservableCollection<object>();
        private object _multiPickerFirstSelected;
        private ObservableCollection<object> _multiPickerSecondSource = new ObservableCollection<object>();
        private object _multiPickerSecondSelected;
        private ObservableCollection<object> _multiPickerThirdSource = new ObservableCollection<object>();
        private object _multiPickerThirdSelected;

        /// <summary>
        /// True while a posted fill writes sources and selections, so the selection setters it
        /// triggers return early from FillTimePicker instead of refilling again.
        /// </summary>
        private bool _isPickerFilling;
        /// <summary>
        /// Data values of the period wheel items. GetDueTimeValue compares against AM to choose the
        /// 24-hour conversion, while the shown titles come from AppStrings.
        /// </summary>
        private const string AM = "am";
        private const string PM = "pm";

        public string TitleDate => DisplayDate.ToMonthYear();

        public DateTime DisplayDate
        {
            get => _displayDate;
            set
            {
                // Also raises the month title and both month-availability flags, since all of them
                // are computed from DisplayDate.
                _displayDate = value;
                OnPropertyChanged(nameof(DisplayDate));
                OnPropertyChanged(nameof(TitleDate));
                OnPropertyChanged(nameof(IsAvailiblePrevMonth));
                OnPropertyChanged(nameof(IsAvailibleNextMonth));
            }
        }

        public string SelectDateButtonTitle
        {
            get => _selectDateButtonTitle;
            set
            {
                _selectDateButtonTitle = value;
                OnPropertyChanged(nameof(SelectDateButtonTitle));
            }
        }

        public DateTime? SelectedDate
        {
            get => _selectedDate;
            set
            {
                // After storing the date, UpdateDueTime moves a stored time that now lies in the
                // past forward, but only when a time can be chosen at all.
                _selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
                
                if (IsTimeDueAvailable)
                {
                    UpdateDueTime();
                }
            }
        }

        public DateTime MoveToDate
        {
            get => _moveToDate;
            set
            {
                _moveToDate = value;
                OnPropertyChanged(nameof(MoveToDate));
            }
        }

        /// <summary>
        /// Going back is allowed while the first day of the shown month is after MinDate's day. For
        /// MinDate 10 March, March gives 1 March &gt; 10 March, which is false, and April gives
        /// true.
        /// </summary>
        public bool IsAvailiblePrevMonth => ForceAvailiblePrevMonth || new DateTime(DisplayDate.Year, DisplayDate.Month, 1) > MinDate.Date;
        /// <summary>
        /// Going forward is allowed while the shown month starts before MaxDate's month, and
        /// MaxDate's day is ignored. A MaxDate of 5 June lets May move on to June, but June cannot
        /// move on to July.
        /// </summary>
        public bool IsAvailibleNextMonth => ForceAvailibleNextMonth || new DateTime(DisplayDate.Year, DisplayDate.Month, 1) < new DateTime(MaxDate.Year, MaxDate.Month, 1);
        public bool IsNoDueDateAvailible
        {
            get => _isNoDueDateAvailible;
            set
            {
                _isNoDueDateAvailible = value;
                OnPropertyChanged(nameof(IsNoDueDateAvailible));
            }
        }

        public bool IsTimeDueAvailable
        {
            get => _isTimeDueAvailable;
            set
            {
                _isTimeDueAvailable = value;
                OnPropertyChanged(nameof(IsTimeDueAvailable));
            }
        }

        public bool IsDueTimeEndOfDay
        {
            get => _isDueTimeEndOfDay;
            set
            {
                _isDueTimeEndOfDay = value;
                OnPropertyChanged(nameof(IsDueTimeEndOfDay));
            }
        }

        public bool IsDueTimeSelected
        {
            get => _isDueTimeValue;
            set
            {
                _isDueTimeValue = value;
                OnPropertyChanged(nameof(IsDueTimeSelected));
            }
        }

        public TimeSpan? DueTimeValue
        {
            get => _timeDueValue;
            set
            {
                _timeDueValue = value;
                OnPropertyChanged(nameof(DueTimeValue));
            }
        }

        public bool IsTimeFormat24Mode
        {
            get => _isTimeFormat24Mode;
            set
            {
                _isTimeFormat24Mode  = value;
                OnPropertyChanged(nameof(IsTimeFormat24Mode));
            }
        }

        // Duetime string value to display on button
        public string DueTimeValueString => IsDueTimeSelected 
            ? DueTimeValue.HasValue
                ? DueTimeToDateTime(DueTimeValue).Value.ToTimeFormat()
                : AppStrings.ChooseTime
            : AppStrings.ChooseTime;

        public DateTime MinDate
        {
            get => _minDate;
            set
            {
                // Both limits pass through ToMidDay on assignment, so Initialize's clamping and
                // the month checks compare against the normalized value.
                _minDate = value.ToMidDay();
                OnPropertyChanged(nameof(MinDate));
            }
        }

        public DateTime MaxDate
        {
            get => _maxDate;
            set
            {
                _maxDate = value.ToMidDay();
                OnPropertyChanged(nameof(MaxDate));
            }
        }

        public override bool IsDataAvailable => true;

        public bool IsMultiPickerVisible
        {
            get => _isMultiPickerVisible;
            set
            {
                _isMultiPickerVisible = value;
                
                // The wheels are shown as a popover, so IsPopoverVisible follows this flag on
                // every assignment.
                IsPopoverVisible = _isMultiPickerVisible;

                if (!_isMultiPickerVisible)
                {
                    // Null never counts as a change in the selection setters, so clearing the
                    // wheels here starts no refill.
                    MultiPickerFirstSelected = null;
                    MultiPickerSecondSelected = null;
                    MultiPickerThirdSelected = null;
                    
                    // If user close picker without choice, reset the flag to DueTimeEndOfDay state
                    if (!DueTimeValue.HasValue)
                    {
                        DueTimeEndOfDayToggled();
                    }
                }

                OnPropertyChanged(nameof(IsMultiPickerVisible));
            }
        }

        public List<int> MultiPickerDifinitions
        {
            get => _multiPickerDifinitions;
            set
            {
                _multiPickerDifinitions = value;
                OnPropertyChanged(nameof(MultiPickerDifinitions));
            }
        }

        public ObservableCollection<object> MultiPickerFirstSource
        {
            get => _multiPickerFirstSource;
            set
            {
                _multiPickerFirstSource = value;
                OnPropertyChanged(nameof(MultiPickerFirstSource));
            }
        }

        public object MultiPickerFirstSelected
        {
            get => _multiPickerFirstSelected;
            set
            {
                // A change counts only for a non-null value that differs by Equals from the
                // current one. Resetting to null or reassigning the same item does not refill the
                // wheels.
                var isChanged = value != null && !value.Equals(_multiPickerFirstSelected);
                
                _multiPickerFirstSelected = value;
                OnPropertyChanged(nameof(MultiPickerFirstSelected));
                
                // Refills only while the picker is shown, so the default selections made in
                // DueTimeToggled before it opens start no fill. During a fill, the
                // _isPickerFilling flag turns this call into a no-op.
                if(IsMultiPickerVisible & isChanged)
                {
                    FillTimePicker();
                }
            }
        }

        public ObservableCollection<object> MultiPickerSecondSource
        {
            get => _multiPickerSecondSource;
            set
            {
                _multiPickerSecondSource = value;
                OnPropertyChanged(nameof(MultiPickerSecondSource));
            }
        }

        public object MultiPickerSecondSelected
        {
            get => _multiPickerSecondSelected;
            set
            {
                // Uses the same change rule as the hour wheel; a new minute refills the wheels
                // too.
                var isChanged = value != null && !value.Equals(_multiPickerSecondSelected);
                
                _multiPickerSecondSelected = value;
                OnPropertyChanged(nameof(MultiPickerSecondSelected));
                
                if(IsMultiPickerVisible & isChanged)
                {
                    FillTimePicker();
                }
            }
        }

        public ObservableCollection<object> MultiPickerThirdSource
        {
            get => _multiPickerThirdSource;
            set
            {
                _multiPickerThirdSource = value;
                OnPropertyChanged(nameof(MultiPickerThirdSource));
            }
        }

        public object MultiPickerThirdSelected
        {
            get => _multiPickerThirdSelected;
            set
            {
                // A period change refills the wheels, because in 12-hour mode today's hours are
                // trimmed only when the chosen time is in the same half of the day as now.
                var isChanged = value != null && !value.Equals(_multiPickerThirdSelected);
                
                _multiPickerThirdSelected = value;
                OnPropertyChanged(nameof(MultiPickerThirdSelected));
                
                if(IsMultiPickerVisible & isChanged)
                {
                    FillTimePicker();
                }
            }
        }

        /// <summary>
        /// Each read of these properties builds a new command object.
        /// </summary>
        public ICommand SetNoDueDateCommand => new Xamarin.Forms.Command(async () => { await OnNoDateSelected(); });
        public ICommand SetDueDateCommand => new Xamarin.Forms.Command(async () => { await OnDateSelected(); });
        public ICommand DueTimeEndOfDayToggledCommand => new LockedCommand(DueTimeEndOfDayToggled);
        public ICommand DueTimeToggledCommand => new LockedCommand(DueTimeToggled);
        public ICommand MultiPickerDoneCommand => new LockedCommand(MultiPickerDone);
        
        public DateSelectorViewModel()
        {
            BarTitle = AppStrings.SetDueDate;
            IsSaveBtnVisible = false;
        }

        /// <summary>
        /// Reads SelectedDate, MinDate, MaxDate and DueTimeValue as they stand at this point, so
        /// values set afterwards are neither clamped nor reflected in the due-time toggles.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Clamps the date into the allowed range. A null SelectedDate compares false with both
            // limits and stays null.
            if(SelectedDate < MinDate)
            {
                SelectedDate = MinDate;
            }
            if(SelectedDate > MaxDate)
            {
                SelectedDate = MaxDate;
            }

            // A time passed in beforehand starts the popup in specific-time mode; without one it
            // starts at end of day.
            IsDueTimeSelected = DueTimeValue.HasValue;
            IsDueTimeEndOfDay = !IsDueTimeSelected;
            // In .NET custom formats, "H" is the 24-hour hour specifier. A format like HH:mm gives
            // hour and minute wheels, while one like h:mm tt adds a period wheel.
            IsTimeFormat24Mode = UserProfileService.Profile.TimeFormat.Contains("H");
            
            if (IsTimeFormat24Mode)
            {
                MultiPickerDifinitions = new List<int> { 1,1 };
            }
            else
            {
                MultiPickerDifinitions = new List<int> { 1,1,1 };
            }

            // DueTimeValueString is computed and has no setter, so it relies on these links to be
            // re-announced when DueTimeValue or IsTimeFormat24Mode change. The first line links
            // IsPopoverVisible with IsMultiPickerVisible in the same way.
            this.RedeliverPropertyChanges(nameof(IsPopoverVisible), nameof(IsMultiPickerVisible));
            this.RedeliverPropertyChanges(nameof(DueTimeValueString), nameof(DueTimeValue));
            this.RedeliverPropertyChanges(nameof(DueTimeValueString), nameof(IsTimeFormat24Mode));
        }

        private async System.Threading.Tasks.Task OnNoDateSelected()
        {
            // Clearing the date makes UpdateDueTime return early, and the caller receives true
            // instead of a date.
            SelectedDate = null;

            await NavigationService.CloseAsync(this, param: true);
        }

        private async System.Threading.Tasks.Task OnDateSelected()
        {
            // If we have to set time, we create combined response for back navigation
            if (IsTimeDueAvailable)
            {
                // The result is a two-item list: the date (or DateTime.Now if none), then the time
                // from DueTimeToDateTime, or null when end of day is chosen.
                await NavigationService.CloseAsync(
                    this,
                    param: new List<DateTime?>
                    {
                        SelectedDate ?? DateTime.Now,
                        IsDueTimeSelected ? DueTimeToDateTime(DueTimeValue) : null
                    });
                return;
            }

            // Without time support the caller gets a single DateTime, again DateTime.Now when no
            // date is set.
            await NavigationService.CloseAsync(this, param: SelectedDate ?? DateTime.Now);
        }

        public void InitSelectedDate(DateTime? selectedDate)
        {
            SelectedDate = selectedDate;

            if (selectedDate != null)
            {
                // Points the calendar at the month of the given date, so 17 May gives 1 May. A
                // null date leaves MoveToDate as it was.
                MoveToDate = new DateTime(selectedDate.Value.Year, selectedDate.Value.Month, 1);
            }
        }

        private void DueTimeEndOfDayToggled()
        {
            // Leaves DueTimeValue untouched; OnDateSelected still sends null as the time because
            // IsDueTimeSelected is false.
            IsDueTimeSelected = false;
            IsDueTimeEndOfDay = true;
        }

        private void DueTimeToggled()
        {
            // Switches to specific-time mode before the picker opens; the time itself is stored
            // only when MultiPickerDone runs.
            IsDueTimeEndOfDay = false;
            IsDueTimeSelected = true;
            
            FillTimePicker();
            
            // After filling, any wheel still empty starts at its first entry. This is posted as
            // well, so it runs after the posted fill.
            Device.BeginInvokeOnMainThread(() =>
            {
                // Defaults are set while IsMultiPickerVisible is still false, so these assignments
                // start no refill. Opening the picker last lets later user changes refill it.
                if (MultiPickerFirstSelected == null)
                    MultiPickerFirstSelected = MultiPickerFirstSource.FirstOrDefault();
                
                if (MultiPickerSecondSelected == null)
                    MultiPickerSecondSelected = MultiPickerSecondSource.FirstOrDefault();
                
                if (MultiPickerThirdSelected == null)
                    MultiPickerThirdSelected = MultiPickerThirdSource.FirstOrDefault();

                IsMultiPickerVisible = true;
            });
        }

        private void FillTimePicker()
        {
            // A fill needs a date, since today's trimming depends on it; a fill already running
            // blocks nested calls from the selection setters.
            if (_isPickerFilling || !SelectedDate.HasValue)
                return;
            
            Device.BeginInvokeOnMainThread(() =>
            {
                try
                {
                    // The flag is set inside the posted action, so calls made before it runs each
                    // queue their own fill. Errors go to TrackError and are swallowed, and finally
                    // always clears the flag so later fills are not blocked.
                    _isPickerFilling = true;
                    if (IsTimeFormat24Mode)
                    {
                        FillTimePicker24Mode();
                    }
                    else
                    {
                        FillTimePicker12Mode();
                    }
                }
                catch (Exception ex)
                {
                    ex.TrackError();
                }
                finally
                {
                    _isPickerFilling = false;
                }
            });
        }

        private void FillTimePicker24Mode()
        {
            var isToday = SelectedDate.Value.Date == DateTime.Today.Date;
            // The starting time is the wheels as they stand, else the stored DueTimeValue, else
            // the current time to the minute.
            var currentTimeValue = GetDueTimeValue();
            var now = DateTime.Now;
            if (!currentTimeValue.HasValue)
                currentTimeValue = DueTimeValue.HasValue ? DueTimeValue.Value : new TimeSpan(now.Hour, now.Minute, 0);
            
            var hoursInDay = new List<int>();
            var minutesInDay = new List<int>();
            
            // Hours
            hoursInDay = Enumerable.Range(0, 24).ToList();
            // For today, hours before the current one are dropped, so at 14:20 the wheel runs from
            // 14 to 23.
            if (isToday)
                hoursInDay = hoursInDay.Skip(now.Hour).ToList();

            // Minutes
            minutesInDay = new List<int> { 0, 15, 30, 45 };
            if (isToday)
            {
                // Minutes are trimmed only when the chosen hour is the current one. At 14:20 with
                // 14 chosen, the wheel keeps 30 and 45; with 16 chosen, all four stay.
                if(currentTimeValue.Value.Hours == now.Hour)
                    while (minutesInDay.Count > 0 && minutesInDay[0] < DateTime.Now.Minute)
                        minutesInDay.RemoveAt(0);
            }
            // No quarters left means the current hour has no slot. At 14:50 with 14 chosen, the
            // quarters are restored and 14 is dropped, so the wheel starts at 15.
            if (minutesInDay.Count == 0)
            {
                minutesInDay = new List<int> { 0, 15, 30, 45 };
                hoursInDay.RemoveAt(0);
            }
            
            // From 45 minutes past the hour, the current hour is dropped even when another hour is
            // chosen. At 14:45 with 16 chosen, the hours start at 15.
            if (hoursInDay.Count > 0 && hoursInDay[0] == now.Hour && now.Minute >= 45)
                hoursInDay.RemoveAt(0);
            // Reached for today from 23:45 on, when no hour remains; the wheels then offer only
            // 23:59.
            if (hoursInDay.Count == 0)
            {
                hoursInDay = new List<int> { 23 };
                minutesInDay = new List<int> { 59 };
            }
            
            // PickerItem selected index
            int selectedHourIndex = 0;
            int selectedMinuteIndex = 0;
            
            // An hour no longer offered falls back to the first entry.
            if (hoursInDay.Contains(currentTimeValue.Value.Hours))
                selectedHourIndex = hoursInDay.IndexOf(currentTimeValue.Value.Hours);
            if (selectedHourIndex < 0)
                selectedHourIndex = 0;
            
            
            // Selects the first quarter at or after the current minutes, so 20 selects 30. Past 45
            // no quarter qualifies, and the index stays 0.
            for (int i = 0; i < minutesInDay.Count; i++)
            {
                if (minutesInDay[i] < currentTimeValue.Value.Minutes) continue;
                
                selectedMinuteIndex = i;
                break;
            }
                
            if (selectedMinuteIndex < 0)
                selectedMinuteIndex = 0;

            if (hoursInDay.Count == 0 || minutesInDay.Count == 0)
            {
                return;
            }
            
            // 1. Reset selection
            // First
            MultiPickerFirstSelected = null;
            // Second
            MultiPickerSecondSelected = null;
            
            // 2. Set source and selected by index
            // First
            MultiPickerFirstSource = new ObservableCollection<object>(hoursInDay.Select(x => new RecurringSettingsViewModel.PickerObject<string>(x.ToString("00"))));
            // Items show two-digit text, so 5 shows as 05, and GetDueTimeValue reads numbers back
            // from the selected items' Data. The selections were cleared before the sources were
            // replaced, so no wheel holds an item from its old source.
            MultiPickerFirstSelected = MultiPickerFirstSource[selectedHourIndex];

            // Second
            MultiPickerSecondSource = new ObservableCollection<object>(minutesInDay.Select(x => new RecurringSettingsViewModel.PickerObject<string>(x.ToString("00"))));
            MultiPickerSecondSelected = MultiPickerSecondSource[selectedMinuteIndex];
        }

        private void FillTimePicker12Mode()
        {
            var isToday = SelectedDate.Value.Date == DateTime.Today.Date;
            var currentTimeValue = GetDueTimeValue();
            var now = DateTime.Now;
            
            // Unlike 24-hour mode, a day other than today with no stored time starts at midnight
            // rather than the current time.
            if (!currentTimeValue.HasValue)
                currentTimeValue = DueTimeValue.HasValue 
                    ? DueTimeValue.Value 
                    : isToday 
                        ? new TimeSpan(now.Hour, now.Minute, 0)
                        : new TimeSpan(0,0,0);
            
            var hoursInDay = new List<int>();
            var minutesInDay = new List<int>();
            var pickerObjects = new List<RecurringSettingsViewModel.PickerObject<string>>();
            
            // Hours
            hoursInDay = Enumerable.Range(1, 11).ToList();
            hoursInDay.Insert(0, 12); // To make 12 to display first, not second
           
            // Minutes
            minutesInDay = new List<int> { 0, 15, 30, 45 };
            
            // AM/PM
            pickerObjects = new List<RecurringSettingsViewModel.PickerObject<string>>
            {
                new RecurringSettingsViewModel.PickerObject<string> { Data = AM, Title = AppStrings.TimeAM },
                new RecurringSettingsViewModel.PickerObject<string> { Data = PM, Title = AppStrings.TimePM },
            };
            
            if (isToday)
            {
                var hourValue = now.Hour;
                // Hours are trimmed only when the chosen time lies in the same half of the day as
                // now, so choosing PM during the morning keeps all twelve hours.
                if (hourValue < 12 == currentTimeValue.Value.Hours < 12)
                {
                    hoursInDay = hoursInDay.Skip(hoursInDay.IndexOf(hourValue.To12HourMode())).ToList();
                    // Here the current hour is dropped only after 45 minutes past, not at 45 as in
                    // 24-hour mode.
                    if(hourValue.To12HourMode() == hoursInDay[0])
                        if(now.Minute > 45)
                            hoursInDay.RemoveAt(0);
                
                    // AM/PM picker will have only one value in this case
                    if (!now.IsTimeAM())
                        pickerObjects.RemoveAt(0);
                }
            }
            if (isToday)
            {
                // This compares in 24-hour form, so minutes are trimmed only when both the chosen
                // hour and the half of the day match the current hour.
                if(currentTimeValue.Value.Hours == now.Hour)
                    while (minutesInDay.Count > 0 && minutesInDay[0] < DateTime.Now.Minute)
                        minutesInDay.RemoveAt(0);
            }
            // With both periods still offered, no hours left means the morning has no slot, as at
            // 11:50 with 11 AM chosen. The full hour list returns with only PM offered.
            if (hoursInDay.Count == 0 && pickerObjects.Count == 2)
            {
                hoursInDay = Enumerable.Range(1, 11).ToList();
                hoursInDay.Insert(0, 12); 
                pickerObjects.RemoveAt(0);
            }
            // Unlike 24-hour mode, restoring the quarters here does not drop the current hour.
            if (minutesInDay.Count == 0)
            {
                minutesInDay = new List<int> { 0, 15, 30, 45 };
            }

            // One period and no hours arises late in the evening, as at 23:50 with 11 PM chosen.
            // The wheels then offer only 11:59 PM.
            if (hoursInDay.Count == 0 && pickerObjects.Count == 1)
            {
                hoursInDay = new List<int> { 11 };
                minutesInDay = new List<int> { 59 };
            }
            
            // PickerItem selected index
            int selectedHourIndex = 0;
            int selectedMinuteIndex = 0;
            int selectedObjectIndex = 0;
            
            // Hours are matched in 12-hour form; a missing hour falls back to the first entry.
            if (hoursInDay.Contains(currentTimeValue.Value.Hours.To12HourMode()))
                selectedHourIndex = hoursInDay.IndexOf(currentTimeValue.Value.Hours.To12HourMode());
            if (selectedHourIndex < 0)
                selectedHourIndex = 0;

            for (int i = 0; i < minutesInDay.Count; i++)
            {
                if (minutesInDay[i] < currentTimeValue.Value.Minutes) continue;

                selectedMinuteIndex = i;
                break;
            }
                
            if (selectedMinuteIndex < 0)
                selectedMinuteIndex = 0;
            
            // The period index is 1 only when both periods are offered; with one period left it
            // stays 0.
            if (currentTimeValue.Value.Hours >= 12 && pickerObjects.Count > 1)
                selectedObjectIndex = 1;
            if (selectedObjectIndex < 0)
                selectedObjectIndex = 0;

            if (hoursInDay.Count == 0 || minutesInDay.Count == 0 || pickerObjects.Count == 0)
            {
                return;
            }
            
            // 1. Reset selection
            // First
            MultiPickerFirstSelected = null;
            // Second
            MultiPickerSecondSelected = null;
            // Third
            MultiPickerThirdSelected = null;
            
            // 2. Set source and selected by index
            // First
            MultiPickerFirstSource = new ObservableCollection<object>(hoursInDay.Select(x => new RecurringSettingsViewModel.PickerObject<string>(x.ToString("00"))));
            // Follows the same order as 24-hour mode: all three selections were cleared before the
            // new sources and index-based selections are set, while the flag blocks refills.
            MultiPickerFirstSelected = MultiPickerFirstSource[selectedHourIndex];

            // Second
            MultiPickerSecondSource = new ObservableCollection<object>(minutesInDay.Select(x => new RecurringSettingsViewModel.PickerObject<string>(x.ToString("00"))));
            MultiPickerSecondSelected = MultiPickerSecondSource[selectedMinuteIndex];

            // Third
            MultiPickerThirdSource = new ObservableCollection<object>(pickerObjects);
            MultiPickerThirdSelected = MultiPickerThirdSource[selectedObjectIndex];
        }

        private void UpdateDueTime()
        {
            // Only a stored time on an existing date, with time support on, is checked. A time
            // still in the future is kept as it is.
            if (DueTimeValue == null) return;
            if (!IsTimeDueAvailable) return; // isTimeDue available updates at PageAppearing
            if (SelectedDate == null) return;
            if (!new DateTime(SelectedDate.Value.Year, SelectedDate.Value.Month, SelectedDate.Value.Day, DueTimeValue.Value.Hours, DueTimeValue.Value.Minutes, 0)
                .IsPassed()) return;

            // Rounds up to the next quarter hour after now. At 10:07 this gives 15, so 10:15; at
            // 10:50 it gives 60, which the TimeSpan constructor carries into 11:00.
            var minutes = (DateTime.Now.Minute / 15 + 1) * 15;
            DueTimeValue = new TimeSpan(DateTime.Now.Hour, minutes, 0);
        }

        private void MultiPickerDone()
        {
            // Incomplete wheels give null, which clears any stored time.
            DueTimeValue = GetDueTimeValue();
        }

        private DateTime? DueTimeToDateTime(TimeSpan? value)
        {
            if (!value.HasValue)
                return null;
            
            // The span's ticks become a DateTime on the first calendar day, so 14:30 becomes 1 Jan
            // 0001 14:30 and only the time of day carries meaning. The value is read from
            // DueTimeValue; the argument only decides whether the result is null.
            return new DateTime(DueTimeValue.Value.Ticks);
        }

        private TimeSpan? GetDueTimeValue()
        {
            // Needs a date and every wheel in use; 24-hour mode ignores the third wheel.
            if (!SelectedDate.HasValue)
            {
                return null;
            }

            if (IsTimeFormat24Mode)
            {
                if (MultiPickerFirstSelected == null
                    || MultiPickerSecondSelected == null)
                {
                    return null;
                }
            }
            else if (   MultiPickerFirstSelected == null
                     || MultiPickerSecondSelected == null
                     || MultiPickerThirdSelected == null)
            {
                return null;
            }

            if (!IsTimeFormat24Mode)
            {
                // The hour text is converted with To24HourMode, told by the period's Data whether
                // it is AM. Minutes are used as shown, and seconds are 0.
                return new TimeSpan(
                    (MultiPickerThirdSelected as RecurringSettingsViewModel.PickerObject<string>).Data == AM
                        ? ((MultiPickerFirstSelected as RecurringSettingsViewModel.PickerObject<string>).Data).ToInt()
                            .To24HourMode(true)
                        : ((MultiPickerFirstSelected as RecurringSettingsViewModel.PickerObject<string>).Data).ToInt()
                            .To24HourMode(false),
                    ((MultiPickerSecondSelected as RecurringSettingsViewModel.PickerObject<string>).Data).ToInt(),
                    0);
            }
            else
            {
                // The 24-hour wheels map straight to hours and minutes.
                return new TimeSpan(
                    ((MultiPickerFirstSelected as RecurringSettingsViewModel.PickerObject<string>).Data).ToInt(),
                    ((MultiPickerSecondSelected as RecurringSettingsViewModel.PickerObject<string>).Data).ToInt(),
                    0);
            }
        }
    }
}
