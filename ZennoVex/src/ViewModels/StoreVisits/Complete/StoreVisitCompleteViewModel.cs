/*
 * Lets the user pick a completion date for a store visit and marks the visit completed on that
 * date. Initialize takes the visit from navigation data and builds the description. When the visit
 * has a linked task, it limits the calendar to the task's start and due dates. If the task has a
 * start date and today falls outside that window, the selection moves to the start date.
 * Completing checks the selected date against the window, asks the store visit service to change
 * the status, and on a non-null result runs OnUpdated and closes the page.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.StoreVisits;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.ViewModels.BaseViewModels;
using Splat;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.StoreVisits.Complete
{
    public class StoreVisitCompleteViewModel : CachingBaseViewModel
    {
        public IStoreVisitService StoreVisitService => Locator.Current.GetService<IStoreVisitService>();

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
        /// Recomputed from DisplayDate, whose setter raises the change for this property too.
        /// </summary>
        public string TitleDate => DisplayDate.ToMonthYear();

        private DateTime _displayDate = DateTime.Today;

        public DateTime DisplayDate
        {
            get => _displayDate;

            set
            {
                _displayDate = value;
                OnPropertyChanged(nameof(DisplayDate));
                OnPropertyChanged(nameof(TitleDate));
            }
        }

        private DateTime? _selectedDate;
        public DateTime? SelectedDate
        {
            get => _selectedDate;

            set
            {
                _selectedDate = value;
                OnPropertyChanged(nameof(SelectedDate));
            }
        }

        /// <summary>
        /// Stays open until a linked task's start date narrows it.
        /// </summary>
        private DateTime _minDate = DateTime.MinValue;
        public DateTime MinDate
        {
            get => _minDate;

            set
            {
                _minDate = value;
                OnPropertyChanged(nameof(MinDate));
            }
        }

        /// <summary>
        /// Stays open until a linked task's due date narrows it.
        /// </summary>
        private DateTime _maxDate = DateTime.MaxValue;
        public DateTime MaxDate
        {
            get => _maxDate;

            set
            {
                _maxDate = value;
                OnPropertyChanged(nameof(MaxDate));
            }
        }

        public override bool IsDataAvailable => true;
        public Func<Task> OnUpdated;

        /// <summary>
        /// A new LockedCommand is built on every read of this property.
        /// </summary>
        public ICommand CompleteStoreVisitCommand => new LockedCommand(CompleteStoreVisit);

        /// <summary>
        /// Replaced when the navigation data is a StoreVisitVm; otherwise this default is kept.
        /// </summary>
        StoreVisitVm _storeVisit = new StoreVisitVm();
        public StoreVisitCompleteViewModel()
        {
            IsSaveBtnVisible = false;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            if (navigationData is StoreVisitVm storeVisit)
            {
                _storeVisit = storeVisit;
                Description = StringHelper.Format(AppStrings.StoreVisitWasConductedOn, _storeVisit.CustomFormName, _storeVisit.LocationName);
                SetupTaskDates();
            }

            // InitDueDate's selection is posted to the main thread, so when Initialize runs on
            // that thread, the posted date lands after this assignment to today.
            SelectedDate = DateTime.Today;
        }

        private async Task CompleteStoreVisit()
        {
            // Returns at once while a completion is in flight.
            if (IsBusy)
            {
                return;
            }

            try
            {
                IsBusy = true;
                IsLoading = true;
                // An out-of-window date just returns; the finally block still clears the busy and
                // loading flags.
                if (!CurrentSVCanBeFinished())
                {
                    return;
                }
                // ConfigureAwait(true) resumes on the captured context, so OnUpdated and the close
                // run back on it.
                var complete = await StoreVisitService.ChangeStatus(_storeVisit.Id, StoreVisitStatus.Completed, SelectedDate.GetValueOrDefault()).ConfigureAwait(true);
                // A null result leaves the page open with no message.
                if (complete != null)
                {
                    OnUpdated?.Invoke();
                    await NavigationService.CloseAsync(this, true);
                }
            }
            finally
            {
                IsLoading = false;
                IsBusy = false;
            }
        }

        void SetupTaskDates()
        {
            if (!IsStoreVisitHaveLinkedTask())
            {
                return;
            }
            MinDate = _storeVisit.Task.StartDate ?? DateTime.MinValue;
            MaxDate = _storeVisit.Task.DueDate ?? DateTime.MaxValue;

            // When the start is on or after the due date on Android, MinDate is set to the due
            // date and MaxDate one millisecond past it. For example, a start equal to the due date
            // leaves a range of one millisecond.
            if (MinDate >= MaxDate && Device.RuntimePlatform == Device.Android)
            {
                MinDate = MaxDate;
                MaxDate = MaxDate.AddMilliseconds(1);
            }

            // For example, a task running from the 10th to the 20th and opened on the 25th starts
            // on the 10th. A task with no start date, or one whose window contains today, keeps
            // today.
            if (MinDate != DateTime.MinValue && !(MinDate <= DateTime.Today && MaxDate >= DateTime.Today))
            {
                InitDueDate(MinDate);
            }
        }

        /// <summary>
        /// With no linked task any date is accepted, and a null date is always rejected. A missing
        /// task start date becomes DateTime.MinValue and a missing due date DateTime.MaxValue, so
        /// that side stays open.
        /// </summary>
        private bool CurrentSVCanBeFinished()
        {
            if (!IsStoreVisitHaveLinkedTask())
            {
                return true;
            }

            return SelectedDate.HasValue ? SelectedDate.InRange(_storeVisit.Task.StartDate.GetValueOrDefault(), _storeVisit.Task.DueDate ?? DateTime.MaxValue) : false;
        }

        private bool IsStoreVisitHaveLinkedTask()
        {
            return _storeVisit?.Task != null;
        }

        void InitDueDate(DateTime? dueDate)
        {
            //reset Syncfusion calendar to prevent visualization bugs
            SelectedDate = null;
            // The new date is applied in a later main-thread step, after the null has been set.
            Device.BeginInvokeOnMainThread(() =>
            {
                SelectedDate = dueDate;
            });

            var workingDate = DateTime.Today;
            // Past dates and today keep today as the working date; only a future date moves it.
            if (dueDate != null && dueDate > DateTime.Today)
            {
                workingDate = dueDate.Value;
            }

            // Snapped to the first of the month, so a working date on the 18th shows that month
            // from the 1st.
            DisplayDate = new DateTime(workingDate.Year, workingDate.Month, 1);
        }
    }
}
