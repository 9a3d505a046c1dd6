/*
 * Deferred-action state holding subtasks and their DisplayInfo; Subtasks starts as an empty list
 * rather than null.
 */
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Models.DeferredActions.CustomStates
{
    public class SubtasksActionState : DeferrableEntity, IDisplayableActionState
    {
        public ActionDisplayInfo DisplayInfo { get; set; }

        public IList<Subtask> Subtasks { get; set; } = new List<Subtask>();
    }
}
