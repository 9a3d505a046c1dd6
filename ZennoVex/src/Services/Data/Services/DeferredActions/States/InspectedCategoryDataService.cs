/*
 * Persists inspected categories through the deferrable data service base with no extra behaviour;
 * all mapping and storage come from DeferrableDataService.
 */
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Data.DataSet;
using ZennoVex.Services.Data.Models.DeferredActions.States;
using ZennoVex.Services.Data.Repositories.DeferredActions.States;

namespace ZennoVex.Services.Data.Services.DeferredActions.States
{
    internal class InspectedCategoryDataService : DeferrableDataService<InspectedCategory, InspectedCategoryData>, IInspectedCategoryDataService
    {
        public InspectedCategoryDataService(IInspectedCategoryRepository repository) : base(repository)
        {}
    }
}
