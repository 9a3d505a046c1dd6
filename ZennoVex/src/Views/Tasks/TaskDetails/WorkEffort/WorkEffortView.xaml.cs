/*
 * A work-effort input that keeps a bindable Time value, in minutes, in step with separate hours
 * and minutes text entries. An outside change to Time is split into two-digit hours and minutes,
 * with the entry handlers detached so those writes don't loop back. Editing either entry
 * recomputes the total and writes Time, flagging the change so the callback leaves the entries
 * alone.
 */
using ZennoVex.Resources;
using System;
using System.ComponentModel;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskDetails.WorkEffort
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkEffortView : ContentView
    {
        /// <summary>
        /// Defaults to -1; two-way so edits in the entries flow back to the bound source.
        /// </summary>
        public static readonly BindableProperty TimeProperty = BindableProperty.Create(nameof(Time), typeof(int), typeof(WorkEffortView), -1,
            BindingMode.TwoWay,
            propertyChanged: (bindable, oldValue, newValue) => {
                ((WorkEffortView)bindable).TimePropertyChanged(bindable, (int)oldValue,(int)newValue);
                });

        /// <summary>
        /// Set just before the view writes Time itself, and cleared on each Time change.
        /// </summary>
        private bool _selfChange;

        public WorkEffortView()
        {
            InitializeComponent();
            HoursEntry.PropertyChanged += HoursMinutesChanged;
            MinutesEntry.PropertyChanged += HoursMinutesChanged;
        }

        private void TimePropertyChanged(BindableObject bindable, int oldValue, int newValue)
        {
            if (!(bindable is WorkEffortView self))
                return;
            // Zero or negative values leave the entries as they are. Example: 135 gives "02" hours
            // and "15" minutes.
            if (!_selfChange && newValue > 0)
            {
                int hours = newValue / 60; int min = newValue % 60;
                // Detached so these text writes don't recompute Time partway through the update.
                HoursEntry.PropertyChanged -= HoursMinutesChanged;
                MinutesEntry.PropertyChanged -= HoursMinutesChanged;
                self.HoursEntry.Text = hours.ToString("00");
                self.MinutesEntry.Text = min.ToString("00");
                HoursEntry.PropertyChanged += HoursMinutesChanged;
                MinutesEntry.PropertyChanged += HoursMinutesChanged;
            }
            _selfChange = false;
        }

        private void HoursMinutesChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == Entry.TextProperty.PropertyName)
            {
                var val = UpdatedTime();
                // Equal values are skipped because SetValue raises no change for them, which would
                // leave _selfChange set and swallow the next outside change.
                if (Time != val)
                {
                    _selfChange = true;
                    Time = val;
                }
            }
        }

        public int Time
        {
            get { return (int) GetValue(TimeProperty); }
            set { SetValue(TimeProperty, value); }
        }

        public event EventHandler OnMinutesNotValid;

        private void MinutesNotValid(object sender, EventArgs e)
        {
            OnMinutesNotValid?.Invoke(this, EventArgs.Empty);
        }

        private int UpdatedTime()
        {
            // Empty entries count as zero and negatives become zero. Unparsable or overflowing
            // text makes the whole total 0. Minutes above 59 are added as they stand: "1" and "75"
            // give 135.
            var m = string.IsNullOrEmpty(MinutesEntry.Text) ? "0" : MinutesEntry.Text;
            var h = string.IsNullOrEmpty(HoursEntry.Text) ? "0" : HoursEntry.Text;
            int min, hours;

            try
            {
                min = (int.Parse(m) >= 1) ? int.Parse(m) : 0;
                hours = (int.Parse(h) >= 1) ? int.Parse(h) : 0;
            }
            catch (Exception e) when (e is FormatException || e is OverflowException) { Console.WriteLine(e.Message);
                return 0; }
            
            return  60 * hours + min;
        }

        public void ForceFocus()
        {
            // Focus is queued on the main thread, so the call also works from other threads.
            Device.BeginInvokeOnMainThread(() =>
            {
                HoursEntry.Focus();
            });
        }

    }
}
