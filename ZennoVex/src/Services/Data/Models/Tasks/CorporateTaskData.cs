/*
 * Persists one corporate task as a Realm object, so the task can be stored and read back through
 * the ITaskData and IDeferrableData contracts. Plain values map straight to Realm columns. Nested
 * structures such as creator, department, role, locations, subtasks and translations are kept as
 * serialized JSON strings, which other code must encode and decode. DeferredActionIds ties pending
 * deferred actions to this record.
 */
using System.Collections.Generic;
using Realms;

namespace ZennoVex.Services.Data.Models.Tasks
{
    /// <summary>
    /// MapTo makes Realm store and query this class under the schema name PreDistributedTaskData.
    /// Renaming the C# class therefore keeps the same stored data, while changing this string
    /// points the class at a different schema object.
    /// </summary>
    [MapTo("PreDistributedTaskData")]
    public class CorporateTaskData : RealmObject, ITaskData, IDeferrableData
    {
        /// <summary>
        /// Id is the primary key, so each stored record needs a distinct Id, and Realm finds and
        /// updates existing records by it.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        /// <summary>
        /// Non-nullable numbers such as Status are never null, so an unset value reads as 0 rather
        /// than as missing.
        /// </summary>
        public int Status { get; set; }

        public bool IsOverdue { get; set; }

        /// <summary>
        /// Each property ending in Json holds serialized text, not a Realm relationship. Realm
        /// cannot query fields inside that text, and null here means nothing was stored.
        /// </summary>
        public string CreatorJson { get; set; }

        public string InternalComment { get; set; }

        public System.DateTimeOffset? CreatedAt { get; set; }

        public System.DateTimeOffset? DistributionDate { get; set; }

        public string TypeJson { get; set; }

        public string DepartmentJson { get; set; }

        public string DistributionDepartmentsJson { get; set; }

        public string RoleJson { get; set; }

        public string Name { get; set; }

        public int? EstWorkEffort { get; set; }

        public string RequirementsJson { get; set; }

        public string LevelJson { get; set; }

        public string OwnerJson { get; set; }

        public string LocationJson { get; set; }

        public string DistributionLocationsJson { get; set; }

        public string SubTasksJson { get; set; }

        public int DistributionScope { get; set; }

        public bool? NotifyOwnerOnDistribution { get; set; }

        public bool? RequireSequentialCompletionOfSubtasks { get; set; }

        public bool? AllowCompleteBeforeStartDate { get; set; }

        public bool? NotifyReceiverOnDistribution { get; set; }

        public bool? NotifyOwnerIfOverdue { get; set; }

        public bool? AutoNudge { get; set; }

        /// <summary>
        /// AutoNudge above is a nullable flag, but this day count is not nullable, so a task with
        /// no nudge setting still reads 0 days.
        /// </summary>
        public long AutoNudgeDays { get; set; }

        public string UniqueGuid { get; set; }

        public double? PercentComplete { get; set; }

        public string ParentQuickWalkId { get; set; }

        public string ParentStoreVisitId { get; set; }

        public string Title { get; set; }

        public string Description { get; set; }

        public string AssignedUserJson { get; set; }

        public int? Priority { get; set; }

        public System.DateTimeOffset? StartDate { get; set; }

        public System.DateTimeOffset? DueDate { get; set; }

        public long? DueTimeTicks { get; set; }

        public bool IsLocal { get; set; }

        /// <summary>
        /// Realm supplies and manages this list for a managed object, which is why it has no
        /// setter. Adding or removing ids on a managed object has to happen inside a write
        /// transaction.
        /// </summary>
        public IList<string> DeferredActionIds { get; }

        /// <summary>
        /// This count is a separate stored column and is not computed from DeferredActionIds
        /// anywhere in this class.
        /// </summary>
        public int DeferredActionsCount { get; set; }

        public long? RecurringTaskId { get; set; }

        public int DistributionStatus { get; set; }

        public string AverageData { get; set; }

        public bool IsQuickTask { get; set; }

        public string ParentStoreVisitTitle { get; set; }

        public string SectionName { get; set; }

        public string ParentQuickWalkName { get; set; }

        public string QuestionName { get; set; }

        public System.DateTimeOffset? CompletionDate { get; set; }

        public string DistributionTargetString { get; set; }

        public string PrimaryLanguageIsoCode { get; set; }

        public long? PrimaryLanguageId { get; set; }

        public bool IsStoreVisit { get; set; }

        public string SectionId { get; set; }

        public string QuestionId { get; set; }

        public bool? FileUploadIsOptionalRequirement { get; set; }

        public bool? NotifyReceiversOfAssignment { get; set; }

        public bool? NotifyCreatorOfCompletion { get; set; }

        public string SupportGroupId { get; set; }

        public string SupportGroupJson { get; set; }

        public string InternalCommentRolesJson { get; set; }

        public string UsersJson { get; set; }

        public string LocalId { get; set; }

        public System.DateTimeOffset? UpdatedAt { get; set; }

        public bool IsWorkflowProcessFailed { get; set; }

        public string DistributionListName { get; set; }

        public string LanguagesJson { get; set; }

        public string DistributeToSomeLocationsJson { get; set; }

        public bool IsRecurringTask { get; set; }

        public bool IsRead { get; set; }

        public string RecurringSettingsJson { get; set; }

        public string TranslationsJson { get; set; }

        public string DistributedLocationsJson { get; set; }

        public string TaskStatisticString { get; set; }

        public string TaskValidationJson { get; set; }
    }
}
