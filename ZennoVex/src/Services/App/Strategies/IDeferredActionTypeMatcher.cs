/*
 * Declares a matcher that maps an entity and a DeferredActionType to a list of string results.
 */
namespace ZennoVex.Services.App.Strategies
{
    using ZennoVex.Services.App.Models.DeferredActions;
    using System.Collections.Generic;
    using System.Threading.Tasks;

    /// <summary>
    /// The in modifier makes T contravariant, so a matcher for a base type can stand in for one for
    /// a derived type.
    /// </summary>
    public interface IDeferredActionTypeMatcher<in T> : IMatcher
    {
        Task<IList<string>> Match(T entity, DeferredActionType type);
    }
}
