// Stand-in for Syncfusion's SfCalendar: a plain Xamarin.Forms view holding the dates and settings its callers use,
// showing the displayed month's days (or the year's months) as labels that a tap selects.
using System;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows.Input;
using Xamarin.Forms;

namespace Syncfusion.SfCalendar.XForms
{
    public class SfCalendar : ContentView
    {
        public static readonly BindableProperty DataSourceProperty = BindableProperty.Create(nameof(DataSource), typeof(CalendarEventCollection), typeof(SfCalendar), null);
        public static readonly BindableProperty DisplayDateProperty = BindableProperty.Create(nameof(DisplayDate), typeof(DateTime), typeof(SfCalendar), DateTime.Today, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfCalendar)b).OnDisplayDateChanged((DateTime)o, (DateTime)n));
        public static readonly BindableProperty MoveToDateProperty = BindableProperty.Create(nameof(MoveToDate), typeof(DateTime), typeof(SfCalendar), DateTime.Today, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfCalendar)b).DisplayDate = (DateTime)n);
        public static readonly BindableProperty SelectedDateProperty = BindableProperty.Create(nameof(SelectedDate), typeof(DateTime?), typeof(SfCalendar), null, BindingMode.TwoWay);
        public static readonly BindableProperty MinDateProperty = BindableProperty.Create(nameof(MinDate), typeof(DateTime), typeof(SfCalendar), DateTime.MinValue);
        public static readonly BindableProperty MaxDateProperty = BindableProperty.Create(nameof(MaxDate), typeof(DateTime), typeof(SfCalendar), DateTime.MaxValue);
        public static readonly BindableProperty EnableDatesInPastProperty = BindableProperty.Create(nameof(EnableDatesInPast), typeof(bool), typeof(SfCalendar), true);
        public static readonly BindableProperty ViewModeProperty = BindableProperty.Create(nameof(ViewMode), typeof(ViewMode), typeof(SfCalendar), ViewMode.MonthView, BindingMode.TwoWay, propertyChanged: (b, o, n) => ((SfCalendar)b).OnViewModeChanged?.Invoke(b, new ViewModeChangedEventArgs((ViewMode)o, (ViewMode)n)));
        public static readonly BindableProperty InlineViewModeProperty = BindableProperty.Create(nameof(InlineViewMode), typeof(InlineViewMode), typeof(SfCalendar), InlineViewMode.Inline);
        /// <summary>
        /// SelectionMode is stored but never read: a tap always replaces the one SelectedDate,
        /// whereas the Syncfusion control in MultiSelection or RangeSelection mode collects several
        /// dates.
        /// </summary>
        public static readonly BindableProperty SelectionModeProperty = BindableProperty.Create(nameof(SelectionMode), typeof(SelectionMode), typeof(SfCalendar), SelectionMode.SingleSelection);
        public static readonly BindableProperty ShowHeaderProperty = BindableProperty.Create(nameof(ShowHeader), typeof(bool), typeof(SfCalendar), true);
        /// <summary>
        /// ShowInlineEvents and InlineViewMode are only stored. Here a day's events show only as a
        /// count beside each day in the month view, whereas the Syncfusion control lists the tapped
        /// day's events inline or as an agenda.
        /// </summary>
        public static readonly BindableProperty ShowInlineEventsProperty = BindableProperty.Create(nameof(ShowInlineEvents), typeof(bool), typeof(SfCalendar), false);
        public static readonly BindableProperty TapCommandProperty = BindableProperty.Create(nameof(TapCommand), typeof(ICommand), typeof(SfCalendar), null);
        public static readonly BindableProperty MonthChangedCommandProperty = BindableProperty.Create(nameof(MonthChangedCommand), typeof(ICommand), typeof(SfCalendar), null);
        public static readonly BindableProperty LocaleProperty = BindableProperty.Create(nameof(Locale), typeof(CultureInfo), typeof(SfCalendar), null);
        public static readonly BindableProperty FirstDayofWeekProperty = BindableProperty.Create(nameof(FirstDayofWeek), typeof(int), typeof(SfCalendar), 0);
        /// <summary>
        /// MonthViewSettings and YearViewSettings get fresh instances in the constructor but are
        /// never read when the view is built. Their colours, fonts, alignments and header format
        /// have no effect here, unlike in the Syncfusion control.
        /// </summary>
        public static readonly BindableProperty MonthViewSettingsProperty = BindableProperty.Create(nameof(MonthViewSettings), typeof(MonthViewSettings), typeof(SfCalendar), null);
        public static readonly BindableProperty YearViewSettingsProperty = BindableProperty.Create(nameof(YearViewSettings), typeof(YearViewSettings), typeof(SfCalendar), null);

        public SfCalendar()
        {
            MonthViewSettings = new MonthViewSettings();
            YearViewSettings = new YearViewSettings();
            Build();
        }

        protected override void OnPropertyChanged(string propertyName = null)
        {
            base.OnPropertyChanged(propertyName);
            if (propertyName == nameof(DataSource) && _events != DataSource)
            {
                if (_events != null)
                {
                    _events.CollectionChanged -= OnEventsChanged;
                }
                _events = DataSource;
                if (_events != null)
                {
                    _events.CollectionChanged += OnEventsChanged;
                }
            }
            if (propertyName == nameof(DisplayDate) || propertyName == nameof(SelectedDate) || propertyName == nameof(MinDate) || propertyName == nameof(MaxDate)
                || propertyName == nameof(EnableDatesInPast) || propertyName == nameof(ViewMode) || propertyName == nameof(ShowHeader)
                || propertyName == nameof(FirstDayofWeek) || propertyName == nameof(DataSource) || propertyName == nameof(Locale))
            {
                Build();
            }
        }

        private CalendarEventCollection _events;

        private void OnEventsChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e) => Build();

        /// <summary>
        /// The month view: a header with the month (when shown), the day names from FirstDayofWeek, then a
        /// row for each week with a label for each day (named by its date, yyyy-MM-dd); a day that can be
        /// picked is tapped, one outside MinDate/MaxDate (or past, without EnableDatesInPast) shows as disabled.
        /// The year view: the year's months, a tap opens that month.
        /// </summary>
        private void Build()
        {
            var culture = Locale ?? CultureInfo.CurrentCulture;
            var display = DisplayDate;
            var rows = new StackLayout { Spacing = 0 };
            if (ShowHeader)
            {
                rows.Children.Add(new Label { Text = ViewMode == ViewMode.MonthView ? display.ToString("MMMM yyyy", culture) : display.Year.ToString(culture) });
            }
            if (ViewMode == ViewMode.YearView)
            {
                for (var month = 1; month <= 12; month++)
                {
                    var first = new DateTime(display.Year, month, 1);
                    var label = new Label { Text = culture.DateTimeFormat.GetAbbreviatedMonthName(month), AutomationId = first.ToString("yyyy-MM", CultureInfo.InvariantCulture) };
                    label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => { DisplayDate = first; ViewMode = ViewMode.MonthView; }) });
                    rows.Children.Add(label);
                }
                Content = rows;
                return;
            }
            var firstDay = ((FirstDayofWeek % 7) + 7) % 7;
            rows.Children.Add(new Label { Text = string.Join(" ", Enumerable.Range(0, 7).Select(i => culture.DateTimeFormat.GetAbbreviatedDayName((DayOfWeek)((firstDay + i) % 7)))) });
            StackLayout week = null;
            var days = DateTime.DaysInMonth(display.Year, display.Month);
            // Only the displayed month's own days get labels. The leading and trailing days of the
            // neighbouring months, which the Syncfusion control shows in its month grid, are not
            // drawn.
            for (var day = 1; day <= days; day++)
            {
                var date = new DateTime(display.Year, display.Month, day);
                if (week == null || (int)date.DayOfWeek == firstDay)
                {
                    week = new StackLayout { Orientation = StackOrientation.Horizontal, Spacing = 0 };
                    rows.Children.Add(week);
                }
                var enabled = date >= MinDate.Date && date <= MaxDate && (EnableDatesInPast || date >= DateTime.Today);
                var events = DataSource?.Count(e => e.StartTime.Date <= date && e.EndTime.Date >= date) ?? 0;
                var text = day.ToString(culture) + (events > 0 ? $" ({events})" : string.Empty)
                    + (SelectedDate?.Date == date ? " (selected)" : string.Empty) + (enabled ? string.Empty : " (disabled)");
                var label = new Label { Text = text, AutomationId = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture), HorizontalOptions = LayoutOptions.FillAndExpand };
                if (enabled)
                {
                    label.GestureRecognizers.Add(new TapGestureRecognizer { Command = new Command(() => Tap(date)) });
                }
                week.Children.Add(label);
            }
            Content = rows;
        }

        public event EventHandler<ViewModeChangedEventArgs> OnViewModeChanged;

        public CalendarEventCollection DataSource { get => (CalendarEventCollection)GetValue(DataSourceProperty); set => SetValue(DataSourceProperty, value); }
        public DateTime DisplayDate { get => (DateTime)GetValue(DisplayDateProperty); set => SetValue(DisplayDateProperty, value); }
        public DateTime MoveToDate { get => (DateTime)GetValue(MoveToDateProperty); set => SetValue(MoveToDateProperty, value); }
        public DateTime? SelectedDate { get => (DateTime?)GetValue(SelectedDateProperty); set => SetValue(SelectedDateProperty, value); }
        public DateTime MinDate { get => (DateTime)GetValue(MinDateProperty); set => SetValue(MinDateProperty, value); }
        public DateTime MaxDate { get => (DateTime)GetValue(MaxDateProperty); set => SetValue(MaxDateProperty, value); }
        public bool EnableDatesInPast { get => (bool)GetValue(EnableDatesInPastProperty); set => SetValue(EnableDatesInPastProperty, value); }
        public ViewMode ViewMode { get => (ViewMode)GetValue(ViewModeProperty); set => SetValue(ViewModeProperty, value); }
        public InlineViewMode InlineViewMode { get => (InlineViewMode)GetValue(InlineViewModeProperty); set => SetValue(InlineViewModeProperty, value); }
        public SelectionMode SelectionMode { get => (SelectionMode)GetValue(SelectionModeProperty); set => SetValue(SelectionModeProperty, value); }
        public bool ShowHeader { get => (bool)GetValue(ShowHeaderProperty); set => SetValue(ShowHeaderProperty, value); }
        public bool ShowInlineEvents { get => (bool)GetValue(ShowInlineEventsProperty); set => SetValue(ShowInlineEventsProperty, value); }
        public ICommand TapCommand { get => (ICommand)GetValue(TapCommandProperty); set => SetValue(TapCommandProperty, value); }
        public ICommand MonthChangedCommand { get => (ICommand)GetValue(MonthChangedCommandProperty); set => SetValue(MonthChangedCommandProperty, value); }
        public CultureInfo Locale { get => (CultureInfo)GetValue(LocaleProperty); set => SetValue(LocaleProperty, value); }
        public int FirstDayofWeek { get => (int)GetValue(FirstDayofWeekProperty); set => SetValue(FirstDayofWeekProperty, value); }
        public MonthViewSettings MonthViewSettings { get => (MonthViewSettings)GetValue(MonthViewSettingsProperty); set => SetValue(MonthViewSettingsProperty, value); }
        public YearViewSettings YearViewSettings { get => (YearViewSettings)GetValue(YearViewSettingsProperty); set => SetValue(YearViewSettingsProperty, value); }

        /// <summary>Pages back: a month in the month view; the year view pages its own years.</summary>
        public void Backward()
        {
            if (ViewMode == ViewMode.MonthView)
            {
                DisplayDate = DisplayDate.AddMonths(-1);
            }
        }

        /// <summary>Pages forward: a month in the month view; the year view pages its own years.</summary>
        public void Forward()
        {
            if (ViewMode == ViewMode.MonthView)
            {
                DisplayDate = DisplayDate.AddMonths(1);
            }
        }

        /// <summary>A tap on a day (the device stand-in's entry): selects it within MinDate/MaxDate and runs TapCommand.</summary>
        public void Tap(DateTime date)
        {
            if (date < MinDate || date > MaxDate || (!EnableDatesInPast && date.Date < DateTime.Today))
            {
                return;
            }

            var args = new CalendarTappedEventArgs(date);
            SelectedDate = date;
            if (TapCommand?.CanExecute(args) == true)
            {
                TapCommand.Execute(args);
            }
        }

        private void OnDisplayDateChanged(DateTime oldValue, DateTime newValue)
        {
            if (oldValue.Year == newValue.Year && oldValue.Month == newValue.Month)
            {
                return;
            }

            var args = new MonthChangedEventArgs(oldValue, newValue);
            if (MonthChangedCommand?.CanExecute(args) == true)
            {
                MonthChangedCommand.Execute(args);
            }
        }
    }

    public class MonthViewSettings : BindableObject
    {
        public Color TodayTextColor { get; set; }
        public int SelectionRadius { get; set; }
        public SelectionShape SelectionShape { get; set; }
        public Color SelectedDayTextColor { get; set; }
        public double DayFontSize { get; set; }
        public Color DayHeaderTextColor { get; set; }
        public double DayHeaderFontSize { get; set; }
        public string DayCellFontFamily { get; set; }
        public Color TodaySelectionBackgroundColor { get; set; }
        public Color DateSelectionColor { get; set; }
        public Color DisabledBackgroundColor { get; set; }
        public string DayHeaderFormat { get; set; }
        public string DayHeaderFontFamily { get; set; }
        public DayLabelTextAlignment DayLabelTextAlignment { get; set; }
        public DateTextAlignment DateTextAlignment { get; set; }
        public Color HeaderTextColor { get; set; }
        public FontAttributes HeaderFontAttributes { get; set; }
        public double HeaderFontSize { get; set; }
    }

    public class YearViewSettings : BindableObject
    {
        public LabelAlignment LabelAlignment { get; set; }
        public Color YearHeaderTextColor { get; set; }
        public Color MonthHeaderTextColor { get; set; }
    }

    public class CalendarInlineEvent
    {
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public bool IsAllDay { get; set; }
        public Color Color { get; set; }
        public string Subject { get; set; }
    }

    public class CalendarEventCollection : ObservableCollection<CalendarInlineEvent>
    {
    }

    public class CalendarTappedEventArgs : EventArgs
    {
        public CalendarTappedEventArgs(DateTime dateTime)
        {
            DateTime = dateTime;
        }

        public DateTime DateTime { get; }
    }

    public class MonthChangedEventArgs : EventArgs
    {
        public MonthChangedEventArgs(DateTime previousValue, DateTime currentValue)
        {
            PreviousValue = previousValue;
            CurrentValue = currentValue;
        }

        public DateTime PreviousValue { get; }
        public DateTime CurrentValue { get; }
    }

    public class ViewModeChangedEventArgs : EventArgs
    {
        public ViewModeChangedEventArgs(ViewMode oldValue, ViewMode newValue)
        {
            OldValue = oldValue;
            NewValue = newValue;
        }

        public ViewMode OldValue { get; }
        public ViewMode NewValue { get; }
    }

    public enum ViewMode { MonthView, YearView }
    public enum InlineViewMode { Inline, Agenda }
    public enum SelectionMode { SingleSelection, MultiSelection, RangeSelection }
    public enum SelectionShape { Circle, Fill }
    public enum DayLabelTextAlignment { Left, Center, Right }
    public enum DateTextAlignment { Left, Center, Right }
    public enum LabelAlignment { Left, Center, Right }
}
