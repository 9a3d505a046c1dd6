/*
 * Presents a deferred action on a use-by product: its name, its last action as a localized string,
 * and the date of that action. Opening it goes to the checklist of the product's category for its
 * inspection.
 */
using System;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.UseBy;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.UseBy.UseByChecklist;
using Xamarin.Forms;


namespace ZennoVex.Models.DeferredActions.UseBy
{
    public class ProductDeferredActionVm : DeferredActionVm<Product>
    {
        public override string? ActionDataTitle => NewState.Name;

        /// <summary>
        /// The value from LastAction.Ordinal() is cast to ProductActionVm. ProductActionVm must
        /// therefore have a member for each value Ordinal() can return, or the label will not match
        /// the action.
        /// </summary>
        public override string? ActionDataInfo => ((ProductActionVm)NewState.LastAction.Ordinal()).ToMultilingualString();

        /// <summary>
        /// LastActionDate is stored as a string. A null or unparsable value gives no additional
        /// info instead of a date.
        /// </summary>
        public override string? ActionDataAdditionalInfo => DateTime.TryParse(NewState.LastActionDate, out var result) ? StringHelper.Format(AppStrings.InspectedAtPattern,
            result.ToDateTimeFormat(DateTimeFormatType.DateFormat)) : null;
        
        
        public override async void OpenRelatedScreen()
        {
            // The checklist is keyed by CategoryId, gets the product's InspectionId, and is opened
            // as not submitted.
            await NavigationService.OpenAsync<UseByChecklistViewModel>(NewState.CategoryId, x =>
            {
                x.InspectionId = NewState.InspectionId;
                x.IsSubmitted = false;
            }, true);
        }
    }
}
