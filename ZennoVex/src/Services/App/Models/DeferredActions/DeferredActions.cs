/*
 * Lists the kinds of deferred action and links each kind to a handler-id format string and a
 * strategy type through the DeferredActionType attribute. The enum members hold no logic; the link
 * lives entirely in the attribute arguments, and those arguments take their strings from the
 * DeferredActionTypes constants below. DeferredActionStatus adds three ordered status values,
 * Initialized, Pending and Finished, and declares Initialized as the default.
 */
using System.ComponentModel;
using ZennoVex.Services.App.Strategies.Common;
using ZennoVex.Services.App.Strategies.Comments;
using ZennoVex.Services.App.Strategies.CustomForms;
using ZennoVex.Services.App.Strategies.QuickWalks;
using ZennoVex.Services.App.Strategies.StoreVisits;
using ZennoVex.Services.App.Strategies.Tasks;
using ZennoVex.Services.App.Strategies.Tasks.Requirements;
using ZennoVex.Services.App.Strategies.UseBy;

namespace ZennoVex.Services.App.Models.DeferredActions
{
	/// <summary>
	/// Values are explicit hex numbers, so declaration order does not set them:
	/// DistributedTaskChangeAssignee (7) comes before DistributedTaskChangeStatus (6), and
	/// AttachmentsCopy (0x18) comes before StoreVisitChangeStatus (0x17). No member has the value
	/// 2, 3, 5, 8 or 0x12. The compiler accepts duplicate enum values, so a new member must take a
	/// number that is not already listed.
	/// </summary>
	public enum DeferredActionType
    {
        /// <summary>
        /// None is the only member without a DeferredActionType attribute, so it has no handler id
        /// and no strategy.
        /// </summary>
        None = 0,
        [DeferredActionType(DeferredActionTypes.CustomFormUpdateHandlerId, typeof(CustomFormUpdateStrategy))]
        CustomFormUpdate = 0x1,

        /// <summary>
        /// The member name and the id prefix differ here. CorporateTaskCreation uses the
        /// PreDistributedTaskCreate format, and the same mismatch occurs for CorporateTaskEdit and
        /// RequirementWorkEffortCompletion.
        /// </summary>
        [DeferredActionType(DeferredActionTypes.PreDistributedTaskCreationHandlerId, typeof(CorporateTaskCreationStrategy))]
        CorporateTaskCreation = 0x4,

        [DeferredActionType(DeferredActionTypes.DistributedTaskChangeAssigneeHandlerId, typeof(DistributedTaskChangeAssigneeStrategy))]
        DistributedTaskChangeAssignee = 0x7,

        [DeferredActionType(DeferredActionTypes.DistributedTaskChangeStatusHandlerId, typeof(DistributedTaskChangeStatusStrategy))]
        DistributedTaskChangeStatus = 0x6,

        [DeferredActionType(DeferredActionTypes.SubTaskChangeStatusHandlerId, typeof(SubtasksChangeStatusStrategy))]
        SubtasksChangeStatus = 0x9,

        [DeferredActionType(DeferredActionTypes.InspectedCategoryActionHandlerId, typeof(InspectedCategoryActionStrategy))]
        InspectedCategoryAction = 0xA,

        [DeferredActionType(DeferredActionTypes.AttachmentsDeleteHandlerId, typeof(AttachmentsDeleteStrategy))]
        AttachmentsDelete = 0xB,

        [DeferredActionType(DeferredActionTypes.AttachmentsUploadHandlerId, typeof(AttachmentsUploadStrategy))]
        AttachmentsUpload = 0xC,

        [DeferredActionType(DeferredActionTypes.TaskCustomFormUpdateHandlerId, typeof(TaskCustomFormUpdateStrategy))]
        TaskCustomFormUpdate = 0xD,

        [DeferredActionType(DeferredActionTypes.ProductActionHandlerId, typeof(ProductActionStrategy))]
        ProductAction = 0xE,

        [DeferredActionType(DeferredActionTypes.StoreVisitDeletingHandlerId, typeof(StoreVisitDeletingStrategy))]
        StoreVisitDeleting = 0xF,

		[DeferredActionType(DeferredActionTypes.QuickWalkChangeStatusHandlerId, typeof(QuickWalkChangeStatusStrategy))]
		QuickWalkChangeStatus = 0x10,

		[DeferredActionType(DeferredActionTypes.QuickWalkCreationHandlerId, typeof(QuickWalkCreationStrategy))]
		QuickWalkCreation = 0x11,

		[DeferredActionType(DeferredActionTypes.QuickWalkDeleteHandlerId, typeof(QuickWalkDeleteStrategy))]
		QuickWalkDelete = 0x13,

		[DeferredActionType(DeferredActionTypes.RequirementCompletionHandlerId, typeof(RequirementCompletionStrategy))]
		RequirementCompletion = 0x14,

		[DeferredActionType(DeferredActionTypes.RequirementRatingCompletionHandlerId, typeof(RequirementRatingCompletionStrategy))]
		RequirementRatingCompletion = 0x15,

		[DeferredActionType(DeferredActionTypes.RequirementWorkEffortCompletionHandlerId, typeof(RequirementWorkEffortCompletionStrategy))]
		RequirementWorkEffortCompletion = 0x16,
		
		[DeferredActionType(DeferredActionTypes.AttachmentsCopyHandlerId, typeof(AttachmentsCopyStrategy))]
		AttachmentsCopy = 0x18,

		[DeferredActionType(DeferredActionTypes.StoreVisitChangeStatusHandlerId, typeof(StoreVisitChangeStatusStrategy))]
		StoreVisitChangeStatus = 0x17,

		[DeferredActionType(DeferredActionTypes.CorporateTaskEditHandlerId, typeof(CorporateTaskEditStrategy))]
		CorporateTaskEdit = 0x19,

		[DeferredActionType(DeferredActionTypes.CommentCreationHandlerId, typeof(CommentCreationStrategy))]
		CommentCreation = 0x1A,

		[DeferredActionType(DeferredActionTypes.CommentDeleteHandlerId, typeof(CommentDeleteStrategy))]
		CommentDelete = 0x1B,

		[DeferredActionType(DeferredActionTypes.CommentEditHandlerId, typeof(CommentEditStrategy))]
		CommentEdit = 0x1C,
	}

    /// <summary>
    /// Each constant is a composite format string with one {0} placeholder; for example,
    /// string.Format(AttachmentsUploadHandlerId, 42) gives "AttachmentsUpload/42". Because these
    /// are const, their values are copied into referencing assemblies at compile time, so an edit
    /// here reaches other assemblies only after those are rebuilt. Renaming a constant leaves the
    /// id text unchanged, but editing a string changes the id.
    /// </summary>
    public static class DeferredActionTypes
    {
        public const string CustomFormUpdateHandlerId = "CustomFormsUpdate/{0}";
        public const string QuickTaskCreationHandlerId = "QuickTaskCreate/{0}";
        public const string TeamTaskCreationHandlerId = "TeamTaskCreate/{0}";
        public const string PreDistributedTaskCreationHandlerId = "PreDistributedTaskCreate/{0}";
        public const string QuickTaskChangeStatusHandlerId = "QuickTaskChangeStatus/{0}";
        public const string DistributedTaskChangeStatusHandlerId = "DistributedTaskChangeStatus/{0}";
		public const string DistributedTaskChangeAssigneeHandlerId = "DistributedTaskChangeAssignee/{0}";
		public const string TeamTaskChangeStatusHandlerId = "TeamTaskChangeStatus/{0}";
        public const string SubTaskChangeStatusHandlerId = "SubtaskChangeStatus/{0}";
        public const string InspectedCategoryActionHandlerId = "InspectedCategoryAction/{0}";
        public const string AttachmentsDeleteHandlerId = "AttachmentsDelete/{0}";
        public const string AttachmentsUploadHandlerId = "AttachmentsUpload/{0}";
        /// <summary>
        /// Differs from CustomFormUpdateHandlerId only by the Task prefix, so the two ids stay
        /// distinct for the same argument.
        /// </summary>
        public const string TaskCustomFormUpdateHandlerId = "TaskCustomFormsUpdate/{0}";
        public const string ProductActionHandlerId = "ProductAction/{0}";
        public const string StoreVisitDeletingHandlerId = "StoreVisitDelete/{0}";
		public const string QuickWalkChangeStatusHandlerId = "QuickWalkChangeStatus/{0}";
		public const string QuickWalkCreationHandlerId = "QuickWalkCreate/{0}";
		public const string QuickWalkDeleteHandlerId = "QuickWalkDelete/{0}";
		public const string RequirementCompletionHandlerId = "RequirementCompletion/{0}";
		public const string RequirementRatingCompletionHandlerId = "RequirementRatingCompletion/{0}";
		/// <summary>
		/// The id carries the text RequirementAddTimeCompletion, not the constant's name, for the
		/// work-effort strategy.
		/// </summary>
		public const string RequirementWorkEffortCompletionHandlerId = "RequirementAddTimeCompletion/{0}";
		public const string AttachmentsCopyHandlerId = "AttachmentsCopy/{0}";
		public const string StoreVisitChangeStatusHandlerId = "StoreVisitChangeStatus/{0}";
		/// <summary>
		/// Shares the PreDistributedTask prefix with PreDistributedTaskCreationHandlerId, which the
		/// CorporateTaskCreation member uses.
		/// </summary>
		public const string CorporateTaskEditHandlerId = "PreDistributedTaskEdit/{0}";
		public const string CommentCreationHandlerId = "CommentCreation/{0}";
		public const string CommentDeleteHandlerId = "CommentDelete/{0}";
		public const string CommentEditHandlerId = "CommentEdit/{0}";
	}

	/// <summary>
	/// Members take the implicit values 0, 1 and 2 in declaration order, so inserting a member
	/// before Finished renumbers every member after it. Initialized is 0, so
	/// default(DeferredActionStatus) and the DefaultValue attribute agree.
	/// </summary>
	[DefaultValue(DeferredActionStatus.Initialized)]
	public enum DeferredActionStatus
	{
		Initialized,
		Pending,
		Finished,
	}
}
