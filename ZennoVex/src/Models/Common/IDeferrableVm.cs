/*
 * Contract for view models exposing deferred action IDs, whether any exist, and IsLocal.
 */
using System.Collections.Generic;

namespace ZennoVex.Models.Common
{
    public interface IDeferrableVm
    {
        bool HasDeferredActions { get; }

        IList<string> DeferredActionIds { get; set; }

        bool IsLocal { get; }
    }
}
