/*
 * Drives a month calendar screen: it loads the calendar items for the displayed month and derives
 * per-day markers for the month grid, plus a list for either the selected day or the whole month.
 * Reload requests from LoadData, Search, MonthChanged and closing the options or new-event pages
 * all go through RefreshData to the throttled LoadingData. LoadingData clears the views, saves the
 * month range into the calendar options, fetches and maps the items into _calendarItemList, and
 * then builds both views from that list. A single task change goes through OnTaskUpdated to the
 * throttled TaskUpdate, which patches or removes just that item. IsLoading and IsEventsLoading
 * block toolbar actions and split-page updates until a load has been published.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Acr.UserDialogs;
using AutoMapper;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Calendar;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Calendar;
using ZennoVex.Services.App.Services.Calendar;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Calendar.Options;
using ZennoVex.ViewModels.Calendar.EventCreate;
using ZennoVex.ViewModels.Calendar.EventDetail;
using ZennoVex.ViewModels.MainPage.StubPages;
using ZennoVex.ViewModels.StoreVisits.Summary;
using ZennoVex.ViewModels.TaskViews;
using Syncfusion.ListView.XForms;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Calendar
{
    public class CalendarViewModel : BaseTasksListViewModel
    {
        #region Fields

        /// <summary>
        /// Markers for the month grid, rebuilt by InitAppointmentSource with at most one inline
        /// event per day and colour.
        /// </summary>
        private CalendarEventCollection _appointmentSource = new CalendarEventCollection();

        /// <summary>
        /// List shown under the calendar: all loaded items, or only those whose span covers
        /// SelectedDate.
        /// </summary>
        private ObservableCollection<CalendarItemVm> _calendarEventSource = new ObservableCollection<CalendarItemVm>();

        private bool _isEventsLoading;

        private bool _isEventsEmpty;

        private DateTime _displayDate = DateTime.Today;

        private DateTime _moveToDate = DateTime.Today;

        /// <summary>
        /// Null means no day is selected, so the list shows the whole month.
        /// </summary>
        private DateTime? _selectedDate;

        private CalendarItemVm _selectedCalendarItem;

        /// <summary>
        /// Every item loaded for the displayed month; both views are derived from this list. Its
        /// instances are shared with CalendarEventSource.
        /// </summary>
        private List<CalendarItemVm> _calendarItemList = new List<CalendarItemVm>();

        /// <summary>
        /// Fires TaskUpdate for the id stored in _updatedTaskId.
        /// </summary>
        private readonly ThrottleActionHelper _throttleTaskUpdate = new ThrottleActionHelper();

        /// <summary>
        /// Fires LoadingData; every reload request funnels through here.
        /// </summary>
        private readonly ThrottleActionHelper _throttleLoadData = new ThrottleActionHelper();
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        /// <summary>
        /// Only the latest id passed to OnTaskUpdated is kept, and TaskUpdate reads whatever value
        /// is stored when it runs.
        /// </summary>
        private string _updatedTaskId = string.Empty;

        #endregion

        #region Properties

        /// <summary>
        /// Resolved from the Splat locator on every access rather than held in a field.
        /// </summary>
        protected ICalendarService CalendarService => Locator.Current.GetService<ICalendarService>();

        public CalendarEventCollection AppointmentSource
        {
            get => _appointmentSource;
            set
            {
                _appointmentSource = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<CalendarItemVm> CalendarEventSource
        {
            get => _calendarEventSource;
            set
            {
                _calendarEventSource = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Computed from the two flags below and has no setter that raises its own change notice.
        /// </summary>
        public bool IsEventsVisible => !IsEventsLoading && !IsEventsEmpty;

        public bool IsEventsLoading
        {
            get => _isEventsLoading;
            set
            {
                _isEventsLoading = value;
                OnPropertyChanged();
            }
        }

        public bool IsEventsEmpty
        {
            get => _isEventsEmpty;
            set
            {
                _isEventsEmpty = value;
                OnPropertyChanged();
            }
        }

        public DateTime DisplayDate
        {
            get => _displayDate;
            set
            {
                _displayDate = value;
                OnPropertyChanged();
            }
        }

        public DateTime MoveToDate
        {
            get => _moveToDate;
            set
            {
                _moveToDate = value;
                OnPropertyChanged();
            }
        }

        public DateTime? SelectedDate
        {
            get => _selectedDate;
            set
            {
                _selectedDate = value;
                OnPropertyChanged();
                // During a load, LoadingData rebuilds the list itself, so a date set then is
                // picked up by that rebuild.
                if (!IsLoading)
                {
                    InitCalendarEventSource();
                }
            }
        }

        public CalendarItemVm SelectedCalendarItem
        {
            get => _selectedCalendarItem;
            set
            {
                _selectedCalendarItem = value;
                OnPropertyChanged();
            }
        }

        protected override string TaskDetailsBackPageTitle => AppStrings.Calendar;

        /// <summary>
        /// Each get returns a new LockedCommand instance.
        /// </summary>
        public ICommand CalendarItemTapCommand => new LockedCommand(CalendarItemTap);

        public ICommand MoveToPrevDateCommand => new LockedCommand(MoveToPrevDate);

        public ICommand MoveToNextDateCommand => new LockedCommand(MoveToNextDate);

        public ICommand MonthChangedCommand => new LockedCommand(MonthChanged);

        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public CalendarViewModel()
        {
            // Both throttles use the same 2000 value that MonthChanged and CreateNewEvent pass to
            // RefreshData.
            _throttleTaskUpdate.Delay = 2000;
            _throttleTaskUpdate.OnThrottle = async () => await TaskUpdate();

            _throttleLoadData.Delay = 2000;
            _throttleLoadData.OnThrottle = async () => await LoadingData();

            // Starting in the loading state keeps OpenCalendarOptions, CreateNewEvent and
            // UpdateSplitPage inert until the first load is published.
            IsLoading = true;
            IsEventsLoading = true;

            // IsEventsVisible has no setter, so its name is passed to RedeliverPropertyChanges
            // together with the two flags it is computed from.
            this.RedeliverPropertyChanges(nameof(IsEventsVisible), nameof(IsEventsLoading), nameof(IsEventsEmpty));
        }

        public override void Dispose()
        {
            _throttleTaskUpdate.Dispose();

            base.Dispose();
        }

        /// <summary>
        /// Initialize view model. Called once by navigation service after constructor called
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            AddApiStateListenerToService(CalendarService);

            IsDataAvailable = true;
            
            // The title starts as today's month because DisplayDate defaults to DateTime.Today.
            BarTitle = DisplayDate.ToMonthYear();
        }

        public override Task SetupToolBar()
        {
            ToolbarItems.Clear();

            ObservableCollection<ToolbarButtonItem> toolbarItems = new ObservableCollection<ToolbarButtonItem>();
            ToolbarButtonItem filterToolbarItem = new ToolbarButtonItem
            {
                Source = "bar_filter.png",
                OnTap = OpenCalendarOptions,
                ItemAutomationId = "ToolbarButtonItemFilter",
                ItemAutomationName = AppStrings.Filter
            };
            toolbarItems.Add(filterToolbarItem);

            // The add button is shown only when both permission checks pass; the filter button is
            // always shown.
            if (PermissionService.HasUT700Permission() && PermissionService.HasP701Permission())
            {
                ToolbarButtonItem addEventToolbarItem = new ToolbarButtonItem
                {
                    Source = "bar_icon_add.png",
                    OnTap = CreateNewEvent,
                    ItemAutomationId = "ToolbarButtonItemAdd",
                    ItemAutomationName = AppStrings.NewEvent
                };
                toolbarItems.Add(addEventToolbarItem);
            }

            foreach (ToolbarButtonItem toolbarItem in toolbarItems)
            {
                ToolbarItems.Add(toolbarItem);
            }

            return Task.CompletedTask;
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            // The load itself runs later in LoadingData, through the throttle.
            RefreshData(-1);
        }

        private async Task LoadingData()
        {
            IsLoading = true;
            IsEventsLoading = true;

            ClearData();

            try
            {
                await CalendarService.InitializeOptions();

                // The range covers the whole displayed month. For example, a DisplayDate of 15 Feb
                // 2024 gives a start of 1 Feb 00:00 and an end of 29 Feb 00:00.
                DateTime startDate = new DateTime(DisplayDate.Year, DisplayDate.Month, 1);
                DateTime endDate = new DateTime(DisplayDate.Year, DisplayDate.Month, DateTime.DaysInMonth(DisplayDate.Year, DisplayDate.Month));

                CalendarOptions options = await CalendarService.GetOptions();
                options.SearchText = SearchTerm;
                options.StartDate = startDate;
                // The end is widened to the last minute of the final day, 29 Feb 23:59 in the
                // example above.
                options.EndDate = endDate.AddDays(1).AddMinutes(-1);
                options.Take = -1;

                // The options are saved before GetCalendarItems, which is called with no
                // parameters.
                await CalendarService.SaveOptions(options);

                var list = await CalendarService.GetCalendarItems();

                _calendarItemList = Mapper.Map<IList<CalendarItem>, IList<CalendarItemVm>>(list).ToList();

                // Drops open-ended items (EndDate of DateTime.MaxValue) that began before this
                // month. One starting on 10 Jan is removed from February, while one starting on 3
                // Feb stays.
                _calendarItemList.RemoveAll(x => x.EndDate == DateTime.MaxValue && x.StartDate.GetValueOrDefault().Date < startDate.Date);

                InitAppointmentSource();
                InitCalendarEventSource();
            }
            catch (Exception ex)
            {
                ex.TrackError();

                // Clearing both flags on failure lets the toolbar actions work again; the views
                // stay as ClearData left them.
                IsLoading = false;
                IsEventsLoading = false;
            }
        }

        private void RefreshData(int delay = -1)
        {
            _throttleLoadData.Run(delay);
        }

        /// <summary>
        /// The backing list is cleared at once on the calling thread. The bound collections are
        /// replaced and the detail pane gets a loading stub on the main thread.
        /// </summary>
        private void ClearData()
        {
            _calendarItemList.Clear();
            Device.BeginInvokeOnMainThread(async () =>
            {
                TaskItemSource = new ObservableList<TaskViewTaskVm>();
                AppointmentSource = new CalendarEventCollection();
                CalendarEventSource = new ObservableCollection<CalendarItemVm>();

                await NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
            });
        }

        /// <summary>
        /// Expands each dated item into one marker per day inside the displayed month. An item
        /// running from 28 Jan to 2 Feb, viewed in February, is clamped to start on 1 Feb and
        /// yields markers for 1 and 2 Feb.
        /// </summary>
        private void InitAppointmentSource()
        {
            List<CalendarItemAppointment> appointmentList = new List<CalendarItemAppointment>();

            DateTime startRangeDate = new DateTime(DisplayDate.Year, DisplayDate.Month, 1);
            DateTime endRangeDate = new DateTime(DisplayDate.Year, DisplayDate.Month, DateTime.DaysInMonth(DisplayDate.Year, DisplayDate.Month));
            foreach (CalendarItemVm calendarItem in _calendarItemList)
            {
                // Open-ended items produce no markers at all.
                if (calendarItem.EndDate != DateTime.MaxValue)
                {
                    // A null StartDate passes this check, and GetValueOrDefault then clamps it to
                    // the first of the month.
                    if (calendarItem.StartDate != DateTime.MinValue)
                    {
                        var startDate = calendarItem.StartDate.GetValueOrDefault().Date < startRangeDate.Date ? startRangeDate.Date : calendarItem.StartDate.GetValueOrDefault().Date;

                        // The walk stops at the item's end date or at the last day of the month,
                        // whichever comes first.
                        while (startDate.Date <= calendarItem.EndDate.Date && startDate <= endRangeDate)
                        {
                            var newAppointment = new CalendarItemAppointment(calendarItem)
                            {
                                StartTime = startDate,
                                EndTime = startDate
                            };

                            //Avoid adding duplications
                            var duplication = appointmentList.FirstOrDefault(x => x.StartTime.Date == newAppointment.StartTime.Date && x.Color == newAppointment.Color);
                            // Markers are deduplicated by day and colour, so two items of the same
                            // colour on one day show a single marker.
                            if (duplication == null)
                            {
                                appointmentList.Add(newAppointment);
                            }

                            startDate = startDate.AddDays(1);
                        }
                    }
                }
            }

            // Markers are appended to the current AppointmentSource, which ClearData or TaskUpdate
            // has replaced beforehand.
            if (appointmentList.Count > 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    AppointmentSource.AddNewRange(
                        new ObservableCollection<CalendarInlineEvent>(appointmentList));
                    IsLoading = false;
                });
            }
        }

        /// <summary>
        /// Shows the items for the selected day, or all loaded items when no day is selected, and
        /// mirrors the task items into TaskItemSource.
        /// </summary>
        private void InitCalendarEventSource()
        {
            List<CalendarItemVm> eventList;

            IsEventsLoading = true;
            IsEventsEmpty = false;

            if (SelectedDate.HasValue)
            {
                // An item is kept when StartDate is on or before the selected day and EndDate on
                // or after it. A null StartDate counts as DateTime.MinValue, so such an item
                // matches any day up to its end.
                eventList = _calendarItemList.Where(x => x.StartDate.GetValueOrDefault().Date <= SelectedDate.Value.Date && SelectedDate.Value.Date <= x.EndDate.Date).ToList();
            }
            else
            {
                eventList = _calendarItemList.ToList();
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                CalendarEventSource = new ObservableCollection<CalendarItemVm>(eventList);

                // Only task entries go to TaskItemSource; the list accepts CalendarItemVm
                // elements, so CalendarItemVm is a TaskViewTaskVm.
                List<TaskViewTaskVm> taskList = new List<TaskViewTaskVm>(eventList.Where(x => x.EntityType == CalendarEntityTypes.Task));
                TaskItemSource = new ObservableList<TaskViewTaskVm>(taskList);

                IsLoading = false;
                IsEventsLoading = false;
                IsEventsEmpty = CalendarEventSource?.Count == 0;

                // Runs after both flags are cleared, because UpdateSplitPage returns early while
                // either flag is set.
                await UpdateSplitPage();
            });
        }
        
        protected override Task Search()
        {
            Console.WriteLine("Search");
            // A new search term reaches the service through LoadingData, which copies SearchTerm
            // into the options.
            RefreshData();

            return Task.CompletedTask;
        }

        protected override Task OnTaskUpdated(string updatedTaskId, TaskViewTaskVm taskState = null)
        {
            // A blank id is ignored and does not start the throttle.
            if (string.IsNullOrWhiteSpace(updatedTaskId))
            {
                return Task.CompletedTask;
            }

            _updatedTaskId = updatedTaskId;
            _throttleTaskUpdate.Run(-1);

            return Task.CompletedTask;
        }

        /// <summary>
        /// Fetches the items again with the saved options and looks for the stored id. If it is
        /// missing, the item is removed from the list; if present, its new values are copied into
        /// the shown instance.
        /// </summary>
        protected async Task TaskUpdate()
        {
            if (string.IsNullOrWhiteSpace(_updatedTaskId))
            {
                return;
            }
            
            TaskViewTaskVm newTaskState = null;

            var list = await CalendarService.GetCalendarItems();
            if (list != null && list.Count > 0)
            {
                newTaskState = Mapper.Map<CalendarItem, CalendarItemVm>(list.FirstOrDefault(x => Equals(x.Id, _updatedTaskId)));
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    // The shown item is the same object held in _calendarItemList, so a property
                    // copy also reaches the markers rebuilt below.
                    var task = CalendarEventSource?.FirstOrDefault(x => Equals(x.Id, _updatedTaskId));

                    if (task != null)
                    {
                        if (newTaskState == null)
                        {
                            // The item is removed only from the shown list, not from
                            // _calendarItemList.
                            CalendarEventSource.Remove(task);
                            // Clears the selection when it was the removed item, so
                            // UpdateSplitPage falls back to the first remaining item or the empty
                            // stub.
                            if (SelectedCalendarItem != null && Equals(SelectedCalendarItem.Id, task.Id))
                            {
                                SelectedCalendarItem = null;
                            }
                            await UpdateSplitPage();
                        }
                        else
                        {
                            ((TaskViewTaskVm)task).CopyPropertiesFrom(newTaskState);
                            task.OnAllPropertiesChanged();
                        }
                    }

                    TaskItemSource.Clear();

                    if (CalendarEventSource != null)
                    {
                        List<TaskViewTaskVm> taskList = new List<TaskViewTaskVm>(CalendarEventSource.Where(x => x.EntityType == CalendarEntityTypes.Task));
                        TaskItemSource = new ObservableList<TaskViewTaskVm>(taskList);
                    }

                    // The markers are rebuilt from _calendarItemList into a new collection.
                    AppointmentSource = new CalendarEventCollection();
                    InitAppointmentSource();
                }
                catch (Exception ex)
                {
                    ex.TrackError();
                }

                IsEventsEmpty = CalendarEventSource?.Count == 0;
            });
        }

        /// <summary>
        /// A title tap first clears the selected day, which brings back the whole month's list; the
        /// base action runs only when no day is selected.
        /// </summary>
        public override async Task TitleTap()
        {
            if (SelectedDate != null)
            {
                SelectedDate = null;
            }
            else
            {
                await base.TitleTap();
            }
        }

        /// <summary>
        /// Accepts either Syncfusion list-view tap arguments or a CalendarItemVm passed directly,
        /// which is how UpdateSplitPage calls it.
        /// </summary>
        private async Task CalendarItemTap(object param)
        {
            if (param == null)
            {
                return;
            }

            CalendarItemVm calendarItemVm;
            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs args)
            {
                //only things that are intended to be tappable
                if (args.ItemType != ItemType.Record)
                {
                    return;
                }

                calendarItemVm = (CalendarItemVm)args.ItemData;
            }
            else
            {
                calendarItemVm = param as CalendarItemVm;
            }

            if (calendarItemVm == null)
            {
                return;
            }

            // In landscape tablet mode the tapped item is kept as the selection shown in the split
            // view.
            if (DeviceService.IsLandscapeTabletMode)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    SelectedCalendarItem = calendarItemVm;
                });
            }

            // Opens the details page for the entity type; any other type does nothing here.
            switch (calendarItemVm.EntityType)
            {
                case CalendarEntityTypes.Task:
                    await OpenTask(calendarItemVm);
                    break;

                case CalendarEntityTypes.Event:
                    await NavigationService.OpenAsync<EventDetailViewModel>(calendarItemVm.Id, (initVm) =>
                    {
                        initVm.BackPageTitle = AppStrings.Calendar;
                        initVm.AlwaysNotifyClose = true;
                    }, true);
                    break;

                case CalendarEntityTypes.StoreVisit:
                    await NavigationService.OpenAsync<StoreVisitSummaryViewModel>(calendarItemVm.Id, (initVm) =>
                    {
                        initVm.BackPageTitle = AppStrings.Calendar;
                        initVm.AlwaysNotifyClose = true;
                    }, true);
                    break;
            }
        }

        /// <summary>
        /// With no day selected, it steps back a month by changing MoveToDate only. With a day
        /// selected, it moves one day back and also moves the grid when the month changes.
        /// </summary>
        private void MoveToPrevDate()
        {
            if (SelectedDate == null)
            {
                ClearData();
                MoveToDate = DisplayDate.AddMonths(-1);
                return;
            }

            DateTime prevDate = SelectedDate.Value.Subtract(TimeSpan.FromDays(1));
            SelectedDate = prevDate;

            // Only the month numbers are compared. For example, stepping from 1 Mar 2024 gives 29
            // Feb, and because February differs from March the grid is moved there.
            if (DisplayDate.Month != prevDate.Month)
            {
                MoveToDate = prevDate;
            }
        }

        /// <summary>
        /// Mirror of MoveToPrevDate, going forward a month or a day.
        /// </summary>
        private void MoveToNextDate()
        {
            if (SelectedDate == null)
            {
                ClearData();
                MoveToDate = DisplayDate.AddMonths(1);
                return;
            }

            DateTime nextDate = SelectedDate.Value.AddDays(1);
            SelectedDate = nextDate;

            if (DisplayDate.Month != nextDate.Month)
            {
                MoveToDate = nextDate;
            }
        }

        /// <summary>
        /// Updates the title, then schedules a reload for the new DisplayDate unless the view is
        /// still initializing.
        /// </summary>
        private void MonthChanged()
        {
            BarTitle = DisplayDate.ToMonthYear(); 

            if (!IsInitializing)
            {
                if (SelectedDate != null && SelectedDate.GetValueOrDefault().Month != DisplayDate.Month)
                {
                    // The field is written directly so the setter does not rebuild the list from
                    // the previous month's items.
                    _selectedDate = null;
                }

                // Empties the list and marks events as loading at once, so the old month's items
                // are not shown while waiting.
                if (!IsEventsLoading)
                {
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        CalendarEventSource = new ObservableCollection<CalendarItemVm>();
                    });
                    IsEventsLoading = true;
                }

                // Passes 2000, whereas the other reload paths pass -1.
                RefreshData(2000);
            }
        }

        private async void OpenCalendarOptions()
        {
            // Ignored while a load is in progress.
            if (IsLoading || IsEventsLoading)
            {
                return;
            }

            var state = await NavigationService.OpenModalAsync<CalendarOptionsViewModel>();
            state.OnCloseCallback = (_) =>
            {
                // Closing the options page always reloads, since filters may have changed.
                RefreshData();
            };
        }

        public async void CreateNewEvent()
        {
            // Ignored while a load is in progress.
            if (IsLoading || IsEventsLoading)
            {
                return;
            }

            await NavigationService.OpenModalAsync<EventCreateViewModel>(null, (initVm) =>
            {
                initVm.PageBar = PageBarType.NavigationBar;
                initVm.OnCloseCallback = state =>
                {
                    // Reloads with the same 2000 value that MonthChanged passes, after the
                    // new-event page closes.
                    RefreshData(2000);
                };
            });
        }

        #region Split page

        /// <summary>
        /// Keeps the detail pane in step with the list on landscape tablets by opening the selected
        /// item, or else the first listed item. It shows an empty stub when the list is empty.
        /// </summary>
        protected override async Task UpdateSplitPage()
        {
            if (IsLoading || IsEventsLoading)
            {
                return;
            }

            // When not in landscape tablet mode, or when another menu is active, the selection is
            // dropped and nothing is opened.
            if (!DeviceService.IsLandscapeTabletMode || NavigationService.ActiveMenuType != GetType())
            {
                SelectedCalendarItem = null;
                return;
            }

            CalendarItemVm taskView = SelectedCalendarItem ?? CalendarEventSource?.FirstOrDefault();
            if (taskView != null)
            {
                await CalendarItemTap(taskView);
            }
            else
            {
                await NavigationService.AddStubEmptyToDetail(StubEmptyDetailTypes.Empty, PageBarType.None);
            }
        }

        #endregion
    }
}
