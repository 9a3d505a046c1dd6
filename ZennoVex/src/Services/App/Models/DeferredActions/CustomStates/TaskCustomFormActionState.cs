/*
 * Deferred-action state for a task's custom form, with the parent and requirement ids and the
 * DisplayInfo used to show the action.
 */
using ZennoVex.Services.App.Models.CustomForms;

namespace ZennoVex.Services.App.Models.DeferredActions.CustomStates
{
    public class TaskCustomFormActionState : DeferrableEntity, IDisplayableActionState
    {
        public CustomForm CustomForm { get; set; }
        public string ParentId { get; set; }
        public string RequirementId { get; set; }
        public ActionDisplayInfo DisplayInfo { get; set; }
    }
}
