using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.Data.Models.DeferredActions.States;

namespace ZennoVex.Services.Data.Services.DeferredActions.States
{
    /// <summary>
    /// Data service for the inspected category states saved with deferred actions.
    /// </summary>
    public interface IInspectedCategoryDataService : IDeferrableDataService<InspectedCategory, InspectedCategoryData>
    {
    }
}
