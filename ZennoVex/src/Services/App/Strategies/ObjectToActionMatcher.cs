/*
 * Default matcher. An object that is an IEntity maps to one id formatted from the type's strategy
 * id and its Id. Any other object, or null, gives a null list.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models;
using ZennoVex.Services.App.Models.DeferredActions;

namespace ZennoVex.Services.App.Strategies
{
    public class ObjectToActionMatcher<TEntity> : IDeferredActionTypeMatcher<TEntity>, IMatcher where TEntity : class
    {
        public Task<IList<string>> Match(TEntity entity, DeferredActionType type)
        {
            var state = entity as IEntity;

            // Callers must cope with the null result: RelatedActionIds skips it, and Initialize
            // leaves ActionId null.
            if (state != null)
            {
                return Task.FromResult<IList<string>>(
                    new List<string>() {
                        string.Format(type.ToStrategyId(), state?.Id)
                    });
            }

            return Task.FromResult<IList<string>>(null);
        }
    }
}
