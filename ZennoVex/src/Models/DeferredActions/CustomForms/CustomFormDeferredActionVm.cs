/*
 * Presents a queued store-visit custom form in the deferred action list and, when opened, reloads
 * the store visit and opens the form viewer on it. The work runs on a background task: the service
 * is resolved from the Splat locator, the visit is fetched by the form's Id and mapped to a view
 * model, and navigation is posted back to the main thread.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using Splat;
using ZennoVex.Models.Common;
using ZennoVex.Models.CustomForms;
using ZennoVex.Models.StoreVisits;
using Xamarin.Forms;
using ZennoVex.Helpers;
using ZennoVex.Modules.CustomFormsModule.Models;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.StoreVisits;
using ZennoVex.ViewModels.CustomForms.Viewer;


namespace ZennoVex.Models.DeferredActions.CustomForms
{
    public class CustomFormDeferredActionVm : DeferredActionVm<Services.App.Models.CustomForms.CustomForm>
    {
        public override string ActionDataTitle => NewState.Name;

        public override string ActionDataInfo => StringHelper.Format(AppStrings.ConductedByColonPattern, NewState.ConductorName);

        public override string ActionDataAdditionalInfo => StringHelper.Format(AppStrings.LocationColonPattern, NewState.LocationName);

        public override void OpenRelatedScreen()
        {
            Task.Run(async () =>
            {
                var service = Locator.Current.GetService<IStoreVisitService>();
                var storeVisit = await service.Get(NewState.Id);
                var vm = Mapper.Map<Services.App.Models.StoreVisits.StoreVisit, StoreVisitVm>(storeVisit);

                // If the mapped visit is null, OwnerId is null and IsCompleted is false; the
                // preselected section is the one with the lowest SortOrder, or null when there are
                // no sections.
                var model = new CustomFormInitModel()
                {
                    Type = CustomFormType.StoreVisit,
                    StoreVisit = vm,
                    OwnerId = vm?.Id,
                    IsCompleted = vm?.IsCompleted ?? false,
                    ShouldToShowAllQuestions = false,
                    IdSelectedSection = NewState?.Sections?.OrderBy(x => x.SortOrder).FirstOrDefault()?.Id
                };

                Device.BeginInvokeOnMainThread(async () =>
                {
                    await NavigationService.OpenAsync<CustomFormsViewModel>(model);
                });
            });
        }
    }
}
