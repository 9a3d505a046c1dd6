/*
 * Holds the editable recurrence settings of a corporate task and turns them into display strings
 * for the settings screen. Each stored property raises a change notification when it is set:
 * frequency, interval, occurrence days, next dates, distribution offset and stop rule. The
 * constructor pairs the computed text properties with the stored ones they are built from.
 * Occurrence days are kept in a collection of FrequencyOccurringItem, which the first AddOccuring
 * call creates; the AddOccuring calls also skip duplicates. FrequencyOccurringItem formats one
 * weekly, monthly or yearly occurrence and compares by its three fields, which Remove relies on.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    public class RecurringSettingsVm : BaseVm
    {
        private bool _isInitialized;
        private RecurringFrequenciesVm _frequency = RecurringFrequenciesVm.Daily;
        private int _frequencyEveryValue = 1;
        private ObservableCollection<FrequencyOccurringItem> _frequencyOccurringSource;
        private FrequencyOccurringItem _selectedFrequencyOccurringItem;
        private DateTime? _nextProcessingDate;
        /// <summary>
        /// DateTime.Today is the local date. SpecifyKind only relabels it as UTC without shifting
        /// the time, so the default is local midnight marked as UTC.
        /// </summary>
        private DateTime _nextTaskDueDate = DateTime.SpecifyKind(DateTime.Today, DateTimeKind.Utc);
        private int _startBeforeDueDateValue = 0;

        /// <summary>
        /// These fields hold the offset that DisrtibutionDateDetail shows: a number of units of
        /// this frequency before either the start date or the due date, as chosen by _isStartDate.
        /// </summary>
        private RecurringFrequenciesVm _disrtibutionDateFrequency = RecurringFrequenciesVm.Daily;
        private int _disrtibutionDateValue = 0;
        private bool _isStartDate = true;

        private DateTime? _stopDistributionDate;
        private int? _stopDistributionAfterTimes;
        private StopDistributionVm _stopDistributionType = StopDistributionVm.Never;
        private int _scheduleDistributionNumber = 1;

        public RecurringSettingsVm()
        {
            // Each call passes the name of a computed text property first, followed by the stored
            // properties that text is built from. For example, FrequencyDetail reads
            // FrequencyEveryValue and Frequency.
            this.RedeliverPropertyChanges("FrequencyDetail", nameof(FrequencyEveryValue), nameof(Frequency));
            this.RedeliverPropertyChanges("GetEveryFrequencyDetail", nameof(FrequencyEveryValue), nameof(Frequency));
            this.RedeliverPropertyChanges("StartBeforeDueDateDetail", nameof(StartBeforeDueDateValue));
            this.RedeliverPropertyChanges("GetNextCreated", nameof(NextProcessingDate));

            // DisrtibutionDateDetail reads three stored properties, and it is registered here once
            // for each of them rather than in a single call.
            this.RedeliverPropertyChanges("DisrtibutionDateDetail", nameof(DisrtibutionDateValue));
            this.RedeliverPropertyChanges("DisrtibutionDateDetail", nameof(DisrtibutionDateFrequency));
            this.RedeliverPropertyChanges("DisrtibutionDateDetail", nameof(IsStartDate));

            this.RedeliverPropertyChanges("StopDisrtibutionDetail", nameof(StopDistributionType), nameof(StopDistributionDate), nameof(StopDistributionAfterTimes));
        }

        public bool IsInitialized
        {
            get
            {
                return _isInitialized;
            }
            set
            {
                _isInitialized = value;
                OnPropertyChanged(nameof(IsInitialized));
            }
        }

        public RecurringFrequenciesVm Frequency
        {
            get
            {
                return _frequency;
            }
            set
            {
                _frequency = value;
                OnPropertyChanged(nameof(Frequency));
            }
        }

        public int FrequencyEveryValue
        {
            get
            {
                return _frequencyEveryValue;
            }
            set
            {
                _frequencyEveryValue = value;
                OnPropertyChanged(nameof(FrequencyEveryValue));
            }
        }

        public string FrequencyDetail
        {
            get
            {
                // Only a value of exactly 1 takes the singular unit; 0 and 2 both take the plural.
                // For example, 3 with Monthly gives the number, a space and AppStrings.months. A
                // Frequency outside the four cases leaves just the number and a space.
                bool isSingular = FrequencyEveryValue == 1;

                string text = string.Format("{0} ", FrequencyEveryValue);

                switch (Frequency)
                {
                    case RecurringFrequenciesVm.Daily:
                        text += isSingular ? AppStrings.day : AppStrings.days;
                        break;
                    case RecurringFrequenciesVm.Weekly:
                        text += isSingular ? AppStrings.week : AppStrings.weeks;
                        break;
                    case RecurringFrequenciesVm.Monthly:
                        text += isSingular ? AppStrings.month : AppStrings.months;
                        break;
                    case RecurringFrequenciesVm.Yearly:
                        text += isSingular ? AppStrings.year : AppStrings.years;
                        break;
                }

                return text;
            }
        }

        /// <summary>
        /// Prefixes the interval text with AppStrings.Every and a space. For example, 2 with Weekly
        /// gives AppStrings.Every followed by 2 and AppStrings.weeks.
        /// </summary>
        public string GetEveryFrequencyDetail => AppStrings.Every + " " + FrequencyDetail;

        /// <summary>
        /// Stays null until the first AddOccuring call or an explicit assignment. Replacing the
        /// collection raises a notification here, while adds and removes are reported by the
        /// ObservableCollection itself.
        /// </summary>
        public ObservableCollection<FrequencyOccurringItem> FrequencyOccurringSource
        {
            get
            {
                return _frequencyOccurringSource;
            }
            set
            {
                _frequencyOccurringSource = value;
                OnPropertyChanged(nameof(FrequencyOccurringSource));
            }
        }

        public FrequencyOccurringItem SelectedFrequencyOccurringItem
        {
            get
            {
                return _selectedFrequencyOccurringItem;
            }
            set
            {
                _selectedFrequencyOccurringItem = value;
                OnPropertyChanged(nameof(SelectedFrequencyOccurringItem));
            }

        }

        public string GetDistributedOnDetail
        {
            get
            {
                // Daily schedules have no occurrence days. FrequencyOccurringSource stays null
                // until one of the AddOccuring methods runs, so reading this before then gives empty text.
                if (Frequency == RecurringFrequenciesVm.Daily || FrequencyOccurringSource == null || !FrequencyOccurringSource.Any())
                {
                    return string.Empty;
                }

                // Uses NameNoUndefined, so an item whose WeekDay is -1 shows AppStrings.day or
                // AppStrings.dayOf in place of a week-day name. Items appear in the order they
                // were added.
                var texts = FrequencyOccurringSource.Select(x => x.NameNoUndefined).ToList();

                return string.Join(", ", texts);
            }
        }

        public DateTime? NextProcessingDate
        {
            get
            {
                return _nextProcessingDate;
            }
            set
            {
                _nextProcessingDate = value;
                OnPropertyChanged(nameof(NextProcessingDate));
            }
        }

        public string GetNextCreated
        {
            get
            {
                // A null date becomes DateTime.MinValue, which is before today, so an unset
                // NextProcessingDate reads as created immediately. A date of today or later shows
                // the formatted date.
                var dateTime = NextProcessingDate.GetValueOrDefault();

                if (dateTime.Date >= DateTime.Today)
                {
                    return AppStrings.NextCopyCreatedOn + " " + dateTime.ToDateTimeFormat(DateTimeFormatType.DateFormat);
                }

                return AppStrings.NextCopyCreatedImmediately;
            }
        }

        public string GetNextOccurence
        {
            get
            {
                // Follows the same rule as GetNextCreated but returns only the date text or
                // AppStrings.Immediately. If formatting yields null, it returns an empty string.
                var dateTime = NextProcessingDate.GetValueOrDefault();
                if (dateTime.Date >= DateTime.Today)
                {
                    return dateTime.ToDateTimeFormat(DateTimeFormatType.DateFormat) ?? "";
                }

                return AppStrings.Immediately;
            }
        }

        public DateTime NextTaskDueDate
        {
            get
            {
                return _nextTaskDueDate;
            }
            set
            {
                _nextTaskDueDate = value;
                OnPropertyChanged(nameof(NextTaskDueDate));
            }
        }

        public int StartBeforeDueDateValue
        {
            get
            {
                return _startBeforeDueDateValue;
            }
            set
            {
                _startBeforeDueDateValue = value;
                OnPropertyChanged(nameof(StartBeforeDueDateValue));
            }
        }

        public string StartBeforeDueDateDetail
        {
            get
            {
                // This value is always counted in days, whatever Frequency is. Only 1 is singular;
                // every other value, including 0, is plural. For example, 0 gives the number
                // followed by AppStrings.days.
                if (StartBeforeDueDateValue != 1)
                {
                    return $"{StartBeforeDueDateValue} {AppStrings.days}";
                }
                return $"{StartBeforeDueDateValue} {AppStrings.day}";
            }
        }

        public RecurringFrequenciesVm DisrtibutionDateFrequency
        {
            get
            {
                return _disrtibutionDateFrequency;
            }
            set
            {
                _disrtibutionDateFrequency = value;
                OnPropertyChanged(nameof(DisrtibutionDateFrequency));
            }
        }

        public int DisrtibutionDateValue
        {
            get
            {
                return _disrtibutionDateValue;
            }
            set
            {
                _disrtibutionDateValue = value;
                OnPropertyChanged(nameof(DisrtibutionDateValue));
            }
        }

        public bool IsStartDate
        {
            get
            {
                return _isStartDate;
            }
            set
            {
                _isStartDate = value;
                OnPropertyChanged(nameof(IsStartDate));
            }
        }

        public string DisrtibutionDateDetail
        {
            get
            {
                // Builds the amount and unit the same way FrequencyDetail does. It then fills the
                // AppStrings.DistributionDateBefore template with that text and with the
                // lowercased start-date or due-date label that IsStartDate picks. For example, 2
                // with Weekly and IsStartDate false passes the text for 2 weeks and the lowercased
                // due-date label.
                bool isSingular = DisrtibutionDateValue == 1;

                string text = $"{DisrtibutionDateValue} ";

                switch (DisrtibutionDateFrequency)
                {
                    case RecurringFrequenciesVm.Daily:
                        text += isSingular ? AppStrings.day : AppStrings.days;
                        break;
                    case RecurringFrequenciesVm.Weekly:
                        text += isSingular ? AppStrings.week : AppStrings.weeks;
                        break;
                    case RecurringFrequenciesVm.Monthly:
                        text += isSingular ? AppStrings.month : AppStrings.months;
                        break;
                    case RecurringFrequenciesVm.Yearly:
                        text += isSingular ? AppStrings.year : AppStrings.years;
                        break;
                }

                string type = IsStartDate ? AppStrings.StartDate.ToLower() : AppStrings.DueDate.ToLower();

                return StringHelper.Format(AppStrings.DistributionDateBefore, text, type);
            }
        }

        public DateTime? StopDistributionDate
        {
            get
            {
                return _stopDistributionDate;
            }
            set
            {
                _stopDistributionDate = value;
                OnPropertyChanged(nameof(StopDistributionDate));
            }
        }

        public int? StopDistributionAfterTimes
        {
            get
            {
                return _stopDistributionAfterTimes;
            }
            set
            {
                _stopDistributionAfterTimes = value;
                OnPropertyChanged(nameof(StopDistributionAfterTimes));
            }
        }

        public StopDistributionVm StopDistributionType
        {
            get
            {
                return _stopDistributionType;
            }
            set
            {
                _stopDistributionType = value;

                // Clearing the unused field leaves at most one stop condition set. Switching to
                // OnDate nulls StopDistributionAfterTimes, and switching to Never nulls both. The
                // cleared properties raise their own notifications before StopDistributionType
                // raises its own.
                if (value != StopDistributionVm.AfterTimes)
                {
                    StopDistributionAfterTimes = null;
                }

                if (value != StopDistributionVm.OnDate)
                {
                    StopDistributionDate = null;
                }

                OnPropertyChanged(nameof(StopDistributionType));
            }
        }

        public string StopDisrtibutionDetail
        {
            get
            {
                var type = StopDistributionType;

                switch (type)
                {
                    case StopDistributionVm.Never:
                        return AppStrings.Never;
                    case StopDistributionVm.AfterTimes:
                        // A count of exactly 1 uses the fixed one-time text. Any other value is
                        // passed to the AfterTimes template, and the result is lowercased.
                        return StopDistributionAfterTimes == 1 ? AppStrings.AfterOneTime : StringHelper.Format(AppStrings.AfterTimes, StopDistributionAfterTimes).ToLower() ?? "";
                    case StopDistributionVm.OnDate:
                        // Here the template is lowercased before it is filled, so the formatted
                        // date keeps its own case. This is unlike the AfterTimes case, where the
                        // filled result is lowercased.
                        return StringHelper.Format(AppStrings.OnDate.ToLower(), StopDistributionDate.ToDateTimeFormat(DateTimeFormatType.DateFormat)) ?? "";
                    default:
                        return "";
                }
            }
        }

        public int ScheduleDistributionNumber
        {
            get
            {
                return _scheduleDistributionNumber;
            }
            set
            {
                _scheduleDistributionNumber = value;
                OnPropertyChanged(nameof(ScheduleDistributionNumber));
            }
        }

        /// <summary>
        /// Creates the collection on first use. Only WeekDay is compared, so adding a day that is
        /// already present is ignored. MonthDay and Month stay null, which FrequencyOccurringItem
        /// reads as a weekly item.
        /// </summary>
        public void AddOccuringWeekly(WeekDaysVm weekDay)
        {
            if (FrequencyOccurringSource == null)
            {
                FrequencyOccurringSource = new ObservableCollection<FrequencyOccurringItem>();
            }

            var existing = FrequencyOccurringSource.FirstOrDefault(x => x.WeekDay == (int)weekDay);
            if (existing != null)
            {
                return;
            }

            FrequencyOccurringSource.Add(new FrequencyOccurringItem
            {
                WeekDay = (int)weekDay
            });
        }

        public void AddOccuringMonthly(DayOfMonthVm day, WeekDaysVm weekDay)
        {
            if (FrequencyOccurringSource == null)
            {
                FrequencyOccurringSource = new ObservableCollection<FrequencyOccurringItem>();
            }

            // When a week day is chosen, any day value above 5 is replaced with DayOfMonthVm.Last.
            // For example, a day whose value is 7 combined with Monday becomes Last with Monday.
            // Without a week day, the numeric day is kept.
            if (weekDay != WeekDaysVm.Undefined && (int)day > 5)
            {
                day = DayOfMonthVm.Last;
            }

            // The duplicate check runs after that replacement, so two requests that both map to
            // Last with the same week day add only one item.
            var existing = FrequencyOccurringSource.FirstOrDefault(x => x.MonthDay == (int)day && x.WeekDay == (int)weekDay);
            if (existing != null)
            {
                return;
            }

            FrequencyOccurringSource.Add(new FrequencyOccurringItem
            {
                MonthDay = (int)day,
                WeekDay = (int)weekDay
            });
        }

        /// <summary>
        /// This is the yearly variant of AddOccuringMonthly. It applies the same Last replacement
        /// and duplicate check, and includes Month both in the match and in the new item.
        /// </summary>
        public void AddOccuringYearly(DayOfMonthVm day, WeekDaysVm weekDay, MonthVm month)
        {
            if (FrequencyOccurringSource == null)
            {
                FrequencyOccurringSource = new ObservableCollection<FrequencyOccurringItem>();
            }

            if (weekDay != WeekDaysVm.Undefined && (int)day > 5)
            {
                day = DayOfMonthVm.Last;
            }

            var existing = FrequencyOccurringSource.FirstOrDefault(x => x.MonthDay == (int)day && x.WeekDay == (int)weekDay && x.Month == (int)month);
            if (existing != null)
            {
                return;
            }

            FrequencyOccurringSource.Add(new FrequencyOccurringItem
            {
                Month = (int)month,
                MonthDay = (int)day,
                WeekDay = (int)weekDay
            });
        }

        /// <summary>
        /// Assumes FrequencyOccurringSource already exists, which happens only after an AddOccuring
        /// call or an assignment. Collection.Remove matches items through the overridden Equals, so
        /// an item with the same three fields is removed even if it is a different instance; only
        /// the first match is removed.
        /// </summary>
        public void RemoveOccuringItem(FrequencyOccurringItem item)
        {
            FrequencyOccurringSource.Remove(item);
        }
    }

    /// <summary>
    /// Represents one occurrence, as written by the AddOccuring methods: WeekDay alone for weekly,
    /// MonthDay with WeekDay for monthly, and all three fields for yearly. Its name texts branch on
    /// which of these fields are null.
    /// </summary>
    public class FrequencyOccurringItem : BaseVm, INameDataVm
    {
        private int? _weekDay;
        private int? _monthDay;
        private int? _month;

        public int? WeekDay
        {
            get
            {
                return _weekDay;
            }
            set
            {
                _weekDay = value;
                OnPropertyChanged(nameof(WeekDay));
            }
        }

        public int? MonthDay
        {
            get
            {
                return _monthDay;
            }
            set
            {
                _monthDay = value;
                OnPropertyChanged(nameof(MonthDay));
            }
        }

        public int? Month
        {
            get
            {
                return _month;
            }
            set
            {
                _month = value;
                OnPropertyChanged(nameof(Month));
            }
        }

        public string Name
        {
            get
            {
                // The branch order matters. No MonthDay and no Month means weekly, and no Month
                // means monthly. Otherwise the item is yearly, where a MonthDay of 5 with a
                // WeekDay other than -1 uses AppStrings.Last instead of the day-of-month name.
                if (MonthDay == null && Month == null)
                {
                    return ((WeekDaysVm)WeekDay).ToMultilingualString();
                }

                if (Month == null)
                {
                    return ((DayOfMonthVm)MonthDay).ToMultilingualString() + " " + ((WeekDaysVm)WeekDay).ToMultilingualString();
                }

                // In yearly items the week day takes its of-form from WeekDayWithOf, so that the
                // month name can follow it.
                if (MonthDay == 5 && WeekDay != -1)
                {
                    return AppStrings.Last + " " + WeekDayWithOf((WeekDaysVm)WeekDay) + " " + ((MonthVm)Month).ToMultilingualString();
                }

                return ((DayOfMonthVm)MonthDay).ToMultilingualString() + " " + WeekDayWithOf((WeekDaysVm)WeekDay) + " " + ((MonthVm)Month).ToMultilingualString();
            }
        }

        public string NameNoUndefined
        {
            get
            {
                // Uses the same branches as Name, except that a WeekDay of -1 is shown as
                // AppStrings.day in the monthly case and as AppStrings.dayOf in the yearly case.
                // For example, a monthly item with WeekDay -1 reads as the day-of-month name
                // followed by the day word.
                if (MonthDay == null && Month == null)
                {
                    return ((WeekDaysVm)WeekDay).ToMultilingualString();
                }

                if (Month == null)
                {
                    return ((DayOfMonthVm)MonthDay).ToMultilingualString() + " " + (WeekDay == -1 ? AppStrings.day : ((WeekDaysVm)WeekDay).ToMultilingualString());
                }

                if (MonthDay == 5 && WeekDay != -1)
                {
                    return AppStrings.Last + " " + WeekDayWithOf((WeekDaysVm)WeekDay) + " " + ((MonthVm)Month).ToMultilingualString();
                }

                return ((DayOfMonthVm)MonthDay).ToMultilingualString() + " " + (WeekDay == -1 ? AppStrings.dayOf : WeekDayWithOf((WeekDaysVm)WeekDay)) + " " + ((MonthVm)Month).ToMultilingualString();
            }
        }

        /// <summary>
        /// Any value not among the seven listed days keeps AppStrings.Undefined.
        /// </summary>
        private string WeekDayWithOf(WeekDaysVm weekDay)
        {
            var text = AppStrings.Undefined;
            switch (weekDay)
            {
                case WeekDaysVm.Sunday:
                    text = AppStrings.SundayOf;
                    break;
                case WeekDaysVm.Monday:
                    text = AppStrings.MondayOf;
                    break;
                case WeekDaysVm.Tuesday:
                    text = AppStrings.TuesdayOf;
                    break;
                case WeekDaysVm.Wednesday:
                    text = AppStrings.WednesdayOf;
                    break;
                case WeekDaysVm.Thursday:
                    text = AppStrings.Thursday;
                    break;
                case WeekDaysVm.Friday:
                    text = AppStrings.FridayOf;
                    break;
                case WeekDaysVm.Saturday:
                    text = AppStrings.SaturdayOf;
                    break;
            }

            return text;
        }

        public override bool Equals(object obj)
        {
            if (obj is FrequencyOccurringItem item)
            {
                // Compares the three nullable fields, and two nulls count as equal, so weekly
                // items match on WeekDay alone. This is what lets RemoveOccuringItem remove an
                // equal item that was built separately.
                return item.WeekDay == WeekDay && item.MonthDay == MonthDay && item.Month == Month;
            }

            return false;
        }
    }
}
