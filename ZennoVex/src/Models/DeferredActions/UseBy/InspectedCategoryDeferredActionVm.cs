/*
 * Presents a deferred inspection of a use-by category: its name, whether it was inspected, and the
 * inspection date. Opening it switches the menu to the use-by inspection screen.
 */
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.UseBy.UseByInspection;
using Xamarin.Forms;

namespace ZennoVex.Models.DeferredActions.UseBy
{
    public class InspectedCategoryDeferredActionVm : DeferredActionVm<InspectedCategory>
    {
        public override string? ActionDataTitle => NewState.Name;

        /// <summary>
        /// Any status other than Inspected shows as not inspected.
        /// </summary>
        public override string? ActionDataInfo => NewState.Status != InspectedCategoryAction.Inspected
            ? AppStrings.NotInspectedFirstUpper
            : AppStrings.InspectedFirstUpper;

        public override string? ActionDataAdditionalInfo => StringHelper.Format(AppStrings.InspectedAtPattern,
            NewState.InspectedDateTime.ToDateTimeFormat(DateTimeFormatType.DateFormat));

        public override void OpenRelatedScreen()
        {
            // The active menu item is set before navigating so the menu matches the opened screen.
            // No parameter is passed, so the screen is not tied to this category.
            NavigationService.MenuViewModel.SetActiveMenu(typeof(UseByInspectionViewModel));
            NavigationService.OpenAsync<UseByInspectionViewModel>(null, null, true);
        }
    }
}
