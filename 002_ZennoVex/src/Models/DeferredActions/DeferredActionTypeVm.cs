using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.DeferredActions
{
    /// <summary>
    /// The view side of DeferredActionType: the mapper converts by value, so each member keeps the value of its namesake.
    /// TeamTaskChangeStatus takes 0x8, a value DeferredActionType leaves free.
    /// </summary>
    public enum DeferredActionTypeVm
    {
        None = 0,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.CustomForms, AppStringKeys.MobileCustomFormAnswered)]
        CustomFormUpdate = 0x1,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks, AppStringKeys.MobileNewTask)]
        CorporateTaskCreation = 0x4,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks, AppStringKeys.MobileTaskReassigned)]
        DistributedTaskChangeAssignee = 0x7,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks)]
        DistributedTaskChangeStatus = 0x6,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks)]
        TeamTaskChangeStatus = 0x8,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Tasks, AppStringKeys.MobileSubtasksUpdated)]
        SubtasksChangeStatus = 0x9,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.UseBy, AppStringKeys.MobileCategoryInspected)]
        InspectedCategoryAction = 0xA,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Attachments, AppStringKeys.MobileFileDeleted)]
        AttachmentsDelete = 0xB,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Attachments, AppStringKeys.MobileFileUploaded)]
        AttachmentsUpload = 0xC,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.CustomForms, AppStringKeys.MobileCustomFormAnswered)]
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

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Comments, AppStringKeys.MobileAttachmentAdded)]
        CommentCreation = 0x1A,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Comments, AppStringKeys.MobileAttachmentDeleted)]
        CommentDelete = 0x1B,

        [DeferredActionTypeVmAttribute(ActionModuleTypeVm.Comments)]
        CommentEdit = 0x1C
    }

    /// <summary>
    /// The module an action belongs to, with its icon and colour.
    /// </summary>
    public enum ActionModuleTypeVm
    {
        None = 0,

        [ActionModuleTypeVmAttribute(AppImages.StatusOpenIcon, "#2A9FD8")]
        Tasks = 1,

        [ActionModuleTypeVmAttribute(AppImages.QwStatusSubmitted, "#F5A623")]
        QuickWalks = 2,

        [ActionModuleTypeVmAttribute(AppImages.StatusStoreVisitIcon, "#7ED321")]
        StoreVisits = 3,

        [ActionModuleTypeVmAttribute(AppImages.StatusCompletedIcon, "#9013FE")]
        UseBy = 4,

        [ActionModuleTypeVmAttribute(AppImages.StatusOpenIcon, "#4A90E2")]
        CustomForms = 5,

        [ActionModuleTypeVmAttribute(AppImages.StatusOpenIcon, "#8B572A")]
        Attachments = 6,

        [ActionModuleTypeVmAttribute(AppImages.StatusOpenIcon, "#50E3C2")]
        Comments = 7
    }
}
