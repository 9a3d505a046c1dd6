/*
 * Lists the kinds of deferred action as view values and ties each one to a module.
 * DeferredActionTypeVmAttribute names an ActionModuleTypeVm member and, for 18 of the 24 typed
 * members, a string key from AppStringKeys. ActionModuleTypeVmAttribute gives each module an icon
 * id from BaseDeferredActionVm and a colour from ColorStyle.HexColors. An action carries no icon
 * or colour itself; those sit on the module its attribute names.
 */
using System.ComponentModel;
using ZennoVex.Resources;
using ZennoVex.Styles;

namespace ZennoVex.Models.DeferredActions
{
    /// <summary>
    /// The view side of DeferredActionType: the mapper converts by value, so each member keeps the value of its namesake.
    /// TeamTaskChangeStatus takes 0x8, a value DeferredActionType leaves free.
    /// </summary>
    public enum DeferredActionTypeVm
    {
        /// <summary>
        /// None has no attribute, so it names no module and no string key.
        /// </summary>
        None = 0,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.StoreVisits, AppStringKeys.MobileCustomFormAnswered)]
        CustomFormUpdate = 0x1,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks, AppStringKeys.MobileNewTask)]
        CorporateTaskCreation = 0x4,

        /// <summary>
        /// Values are not in declaration order: 0x7 comes before 0x6, and later 0x18 comes before
        /// 0x17. Moving members around is harmless, but changing a number breaks the match by
        /// value.
        /// </summary>
        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks, AppStringKeys.MobileTaskReassigned)]
        DistributedTaskChangeAssignee = 0x7,

        /// <summary>
        /// Only six members pass just a module with no string key: the two status changes of
        /// distributed and team tasks, the corporate task edit, and the three comment actions.
        /// </summary>
        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks)]
        DistributedTaskChangeStatus = 0x6,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks)]
        TeamTaskChangeStatus = 0x8,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks, AppStringKeys.MobileSubtasksUpdated)]
        SubtasksChangeStatus = 0x9,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.UseBy, AppStringKeys.MobileCategoryInspected)]
        InspectedCategoryAction = 0xA,

        /// <summary>
        /// The three attachment actions share the Attachments module, but each has its own string
        /// key.
        /// </summary>
        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Attachments, AppStringKeys.MobileAttachmentDeleted)]
        AttachmentsDelete = 0xB,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Attachments, AppStringKeys.MobileAttachmentAdded)]
        AttachmentsUpload = 0xC,

        /// <summary>
        /// Uses the same MobileCustomFormAnswered key as CustomFormUpdate, so the two differ only
        /// by module: Tasks here, StoreVisits there.
        /// </summary>
        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks, AppStringKeys.MobileCustomFormAnswered)]
        TaskCustomFormUpdate = 0xD,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.UseBy, AppStringKeys.MobileProductInspected)]
        ProductAction = 0xE,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.StoreVisits, AppStringKeys.MobileStoreVisitDeleted)]
        StoreVisitDeleting = 0xF,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.QuickWalks, AppStringKeys.MobileQuickWalkSubmitted)]
        QuickWalkChangeStatus = 0x10,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.QuickWalks, AppStringKeys.MobileQuickWalkCreated)]
        QuickWalkCreation = 0x11,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.QuickWalks, AppStringKeys.MobileQuickWalkDeleted)]
        QuickWalkDelete = 0x13,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks, AppStringKeys.MobileTaskCompleted)]
        RequirementCompletion = 0x14,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks, AppStringKeys.MobileTaskRated)]
        RequirementRatingCompletion = 0x15,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks, AppStringKeys.MobileWorkEffortAdded)]
        RequirementWorkEffortCompletion = 0x16,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Attachments, AppStringKeys.MobileFileAttachedToQuestion)]
        AttachmentsCopy = 0x18,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.StoreVisits, AppStringKeys.MobileStoreVisitConducted)]
        StoreVisitChangeStatus = 0x17,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks)]
        CorporateTaskEdit = 0x19,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks)]
        CommentCreation = 0x1A,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks)]
        CommentDelete = 0x1B,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks)]
        CommentEdit = 0x1C
    }

    /// <summary>
    /// The module an action belongs to, with its queue icon and colour.
    /// </summary>
    public enum ActionModuleTypeVm
    {
        /// <summary>
        /// None has no attribute, so it has no icon and no colour.
        /// </summary>
        None = 0,

        /// <summary>
        /// Thirteen actions name Tasks. StoreVisits, QuickWalks and Attachments have three each.
        /// </summary>
        [ActionModuleTypeVmAttribute(BaseDeferredActionVm.QueueTasksIconId, ColorStyle.HexColors.Blue)]
        Tasks = 1,

        [ActionModuleTypeVmAttribute(BaseDeferredActionVm.QueueQuickWalksIconId, ColorStyle.HexColors.Yellow)]
        QuickWalks = 2,

        [ActionModuleTypeVmAttribute(BaseDeferredActionVm.QueueStoreVisitsIconId, ColorStyle.HexColors.Lime)]
        StoreVisits = 3,

        /// <summary>
        /// UseBy holds only the two inspection actions, for a category and for a product.
        /// </summary>
        [ActionModuleTypeVmAttribute(BaseDeferredActionVm.QueueUseByIconId, ColorStyle.HexColors.Purple)]
        UseBy = 4,

        [ActionModuleTypeVmAttribute(BaseDeferredActionVm.QueueAttachmentsIconId, ColorStyle.HexColors.Green)]
        Attachments = 5
    }
}
