/*
 * Code-behind for a date selector popup that shows a calendar control and lets two buttons page it
 * backward or forward; its view model is read from the BindingContext.
 */
using System;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;
using ZennoVex.ViewModels.Popups.DateSelector;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Views.BaseViews;

namespace ZennoVex.Views.Popups.DateSelector
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DateSelectorPage : BasePage
    {
        /// <summary>
        /// Yields null until a DateSelectorViewModel is set as BindingContext.
        /// </summary>
        public DateSelectorViewModel ViewModel => BindingContext as DateSelectorViewModel;

        public DateSelectorPage()
        {
            InitializeComponent();
        }

        private void Left_OnClicked(object sender, EventArgs e)
        {
            // Pages the calendar to the previous view.
            SyncFusionCalendar.Backward();
        }

        private void Right_OnClicked(object sender, EventArgs e)
        {
            // Pages the calendar to the next view.
            SyncFusionCalendar.Forward();
        }
    }
}
