/*
 * Code-behind for a date-entry popup built around a Syncfusion calendar. Arrow clicks page the
 * calendar, and in year view they also move the view model's display date by one year. A
 * background tap sends a null date to the view model, and view-mode changes refresh the title
 * binding.
 */
using System;
using ZennoVex.ViewModels.UseBy;
using Syncfusion.SfCalendar.XForms;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.UseBy.UseByChecklist
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class EnterDatePopup : ContentView
    {
        /// <summary>
        /// Null whenever BindingContext is not a UseByBaseViewModel, so each handler checks it
        /// before use.
        /// </summary>
        public UseByBaseViewModel ViewModel => BindingContext as UseByBaseViewModel;

        public EnterDatePopup()
        {
            InitializeComponent();
        }

        public double OffsetY
        {
            set => CalendarLayout.TranslationY = value;
        }

        void Left_OnClicked(object sender, EventArgs e)
        {
            UseByDateCalendar.Backward();

            if (ViewModel == null) return;
            // Only year view shifts CalendarDisplayDate, for example from 2024 to 2023 on a left
            // click.
            if (ViewModel.CalendarViewMode == ViewMode.YearView)
            {
                ViewModel.CalendarDisplayDate = ViewModel.CalendarDisplayDate.AddYears(-1);
            }
        }

        private void Right_OnClicked(object sender, EventArgs e)
        {
            UseByDateCalendar.Forward();

            if (ViewModel == null) return;
            if (ViewModel.CalendarViewMode == ViewMode.YearView)
            {
                ViewModel.CalendarDisplayDate = ViewModel.CalendarDisplayDate.AddYears(1);
            }
        }

        private void TapGestureRecognizer_OnTapped(object sender, EventArgs e) => ViewModel?.SelectedEnterDate(null);

        private void CatchInputTap(object sender, EventArgs e)
        {
        }

        private void UseByDateCalendar_OnOnViewModeChanged(object sender, ViewModeChangedEventArgs e)
        {
            if (ViewModel == null) return;
            // Raised by hand so bindings to CalendarTitleDate re-read it after the mode switch.
            ViewModel.OnPropertyChanged(nameof(ViewModel.CalendarTitleDate));
        }
    }
}
