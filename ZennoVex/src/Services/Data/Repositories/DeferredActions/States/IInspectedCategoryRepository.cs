using ZennoVex.Services.Data.Models.DeferredActions.States;

namespace ZennoVex.Services.Data.Repositories.DeferredActions.States
{
    /// <summary>
    /// Repository for the inspected category states saved with deferred actions.
    /// </summary>
    public interface IInspectedCategoryRepository : IDeferrableRepository<InspectedCategoryData>
    {
    }
}
