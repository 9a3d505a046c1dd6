using ZennoVex.Services.App.Models.UseBy;

namespace ZennoVex.Services.App.Services.DeferredActions.States
{
    /// <summary>
    /// Stores the inspected category states saved with deferred actions.
    /// </summary>
    public interface IInspectedCategoryService : IDeferrableService<InspectedCategory>
    {
    }
}
