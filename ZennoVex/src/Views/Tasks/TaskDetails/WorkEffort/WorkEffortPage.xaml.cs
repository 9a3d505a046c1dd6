/*
 * Hosts workEffortView on a Xamarin.Forms page, focusing it whenever the page appears, and shows
 * an error alert when the minutes validation handler fires.
 */
using System;
using Acr.UserDialogs;
using ZennoVex.Resources;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Views.Tasks.TaskDetails.WorkEffort
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WorkEffortPage
    {
        public WorkEffortPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Uses the event-handler signature, so it is async void, and nothing runs after the
        /// awaited alert.
        /// </summary>
        private async void ShowMinutesValidationMessage(object sender, EventArgs eventArgs)
        {
            await UserDialogs.Instance.AlertAsync(AppStrings.PleaseLimitesYourMinutes, AppStrings.Error, AppStrings.OK);
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Called after base.OnAppearing, on each appearance.
            workEffortView.ForceFocus();
        }
    }
}
