/*
 * Connects the inspected category model to its stored data form through the deferrable base,
 * passing the data service and null, and adds no members.
 */
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.Data.Models.DeferredActions.States;
using ZennoVex.Services.Data.Services.DeferredActions.States;

namespace ZennoVex.Services.App.Services.DeferredActions.States
{
    internal class InspectedCategoryService : DeferrableService<InspectedCategory, InspectedCategoryData>, IInspectedCategoryService
    {
        internal InspectedCategoryService(IInspectedCategoryDataService dataService) : base(dataService, null)
        {
        }
    }
}
