/*
 * Maps any IEntity to one related-action id by formatting the type's strategy id with the entity's
 * Id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.DeferredActions;

namespace ZennoVex.Services.App.Strategies
{
    public class EntityToActionMatcher<TEntity> : IDeferredActionTypeMatcher<TEntity>, IMatcher where TEntity : IEntity
    {
        public Task<IList<string>> Match(TEntity entity, DeferredActionType type)
        {
            // A null entity still yields one element, formatted with a null Id.
            return Task.FromResult<IList<string>>(
                new List<string>() {
                        string.Format(type.ToStrategyId(), entity?.Id)
                });
        }
    }
}
