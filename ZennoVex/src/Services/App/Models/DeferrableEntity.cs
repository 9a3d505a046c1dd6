/*
 * Base for entities that can be created locally and carry the IDs of deferred actions.
 * DeferredActionsCount reads zero when the list is null.
 */
using System.Collections.Generic;
using ZennoVex.Services.App.Services;
namespace ZennoVex.Services.App.Models
{
    public class DeferrableEntity : Entity, IDeferrableEntity
    {
        public bool IsLocal { get; set; }
        public IList<string> DeferredActionIds { get; set; } = new List<string>();
        public int DeferredActionsCount => DeferredActionIds?.Count ?? 0;
    }
}
