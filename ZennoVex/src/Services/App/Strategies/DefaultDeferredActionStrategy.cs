/*
 * Narrows DeferredActionStrategy so its first two type arguments are the same entity type, and
 * forwards the deferred action type to the base.
 */
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.DeferredActions;

namespace ZennoVex.Services.App.Strategies
{
    public abstract class DefaultDeferredActionStrategy<T, TEnum> : DeferredActionStrategy<T, T, TEnum> where T : class, IEntity
    {
        protected DefaultDeferredActionStrategy(DeferredActionType deferredActionType) : base(deferredActionType)
        {
        }
    }
}
