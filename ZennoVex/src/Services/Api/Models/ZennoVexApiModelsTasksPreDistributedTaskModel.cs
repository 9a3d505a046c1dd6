/*
 * Holds the full state of a pre-distributed task as exchanged in JSON: scheduling dates,
 * requirement flags, ownership, distribution targets, recurrence and validation settings,
 * translations and summary counts. It links to the other task models by embedding a saved
 * distribution list model and a list of sub-task models, along with shared role, level, department
 * and user types. The class declares no constructor, so the implicit parameterless one creates it
 * with all references null and value types at their defaults, and Newtonsoft.Json then fills
 * properties by the keys in their attributes. A few properties have private setters; they are
 * filled by deserialization but cannot be assigned by other code.
 */
namespace ZennoVex.Services.Api.Models
{
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using ZennoVex.Services.Api.Models.Common;

    public class ZennoVexApiModelsTasksPreDistributedTaskModel
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "parentQuickWalkId")]
        public long? ParentQuickWalkId { get; set; }

        [JsonProperty(PropertyName = "parentStoreVisitId")]
        public long? ParentStoreVisitId { get; set; }

        /// <summary>
        /// Due, start and validation-due dates use the shared date type rather than DateTime?,
        /// unlike CreatedAt, UpdatedAt and DistributionDate. The two groups cannot be compared
        /// directly without converting one form to the other.
        /// </summary>
        [JsonProperty(PropertyName = "dueDate")]
        public SharedDateDto DueDate { get; set; }

        [JsonProperty(PropertyName = "startDate")]
        public SharedDateDto StartDate { get; set; }

        [JsonProperty(PropertyName = "validationDueDate")]
        public SharedDateDto ValidationDueDate { get; set; }

        [JsonProperty(PropertyName = "actualWorkEffortRequired")]
        public bool? ActualWorkEffortRequired { get; set; }

        [JsonProperty(PropertyName = "approved")]
        public bool? Approved { get; set; }

        [JsonProperty(PropertyName = "commentRequired")]
        public bool? CommentRequired { get; set; }

        /// <summary>
        /// CompletionStatus and Status are raw integers, while StatusStr and PriorityStr carry text
        /// forms; nothing in the class keeps the numeric and text forms in step.
        /// </summary>
        [JsonProperty(PropertyName = "completionStatus")]
        public int? CompletionStatus { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "creator")]
        public ZennoVexApiModelsCommonUserModel Creator { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "distributionDate")]
        public DateTime? DistributionDate { get; set; }

        [JsonProperty(PropertyName = "distributionListType")]
        public string DistributionListType { get; set; }

        /// <summary>
        /// Unlike most fields, this is a non-nullable int. A missing key leaves 0 rather than null,
        /// so an absent value cannot be told apart from an explicit 0 in the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "distributionScope")]
        public int DistributionScope { get; set; }

        [JsonProperty(PropertyName = "estWorkEffort")]
        public int? EstWorkEffort { get; set; }

        [JsonProperty(PropertyName = "filesRequired")]
        public bool? FilesRequired { get; set; }

        [JsonProperty(PropertyName = "filesText")]
        public string FilesText { get; set; }

        [JsonProperty(PropertyName = "formRequired")]
        public bool? FormRequired { get; set; }

        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        [JsonProperty(PropertyName = "notes")]
        public string Notes { get; set; }

        /// <summary>
        /// The JSON key here is spelled differently from the property name. Json.NET uses the key
        /// as written in the attribute, so renaming the property leaves the wire name unchanged,
        /// and the key must match the other side exactly.
        /// </summary>
        [JsonProperty(PropertyName = "notifyOwnerOnDistibution")]
        public bool? NotifyOwnerOnDistribution { get; set; }

        [JsonProperty(PropertyName = "notifyOwnerIfOverdue")]
        public bool? NotifyOwnerIfOverdue { get; set; }

        [JsonProperty(PropertyName = "requireSequentialCompletionOfSubtasks")]
        public bool? RequireSequentialCompletionOfSubtasks { get; set; }

        [JsonProperty(PropertyName = "priority")]
        public string Priority { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int? Status { get; set; }

        [JsonProperty(PropertyName = "qualityRatingRequired")]
        public bool? QualityRatingRequired { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "type")]
        public ZennoVex.Services.Api.Models.Common.TaskCategoryDto Type { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }

        [JsonProperty(PropertyName = "role")]
        public ZennoVexApiModelsCommonRoleModel Role { get; set; }

        [JsonProperty(PropertyName = "level")]
        public ZennoVex.Services.Api.Models.Common.LevelShortDto Level { get; set; }

        [JsonProperty(PropertyName = "supportGroupStr")]
        public string SupportGroupStr { get; set; }

        [JsonProperty(PropertyName = "estimationModelStr")]
        public string EstimationModelStr { get; set; }

        [JsonProperty(PropertyName = "department")]
        public ZennoVex.Services.Api.Models.Common.CorporateDepartmentDto Department { get; set; }

        [JsonProperty(PropertyName = "history")]
        public IList<ZennoVexApiModelsTasksTaskHistoryModel> History { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The setter is private, but Json.NET still assigns it because the property carries
        /// JsonProperty. Other code can read DisplayName but not set it, and nothing here derives
        /// it from Name.
        /// </summary>
        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; private set; }

        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "owner")]
        public ZennoVexApiModelsCommonUserModel Owner { get; set; }

        [JsonProperty(PropertyName = "exclDistrLocations")]
        public IList<ZennoVexApiModelsLocationModel> ExclDistrLocations { get; set; }

        [JsonProperty(PropertyName = "inclDistrLocations")]
        public IList<ZennoVexApiModelsLocationModel> InclDistrLocations { get; set; }

        /// <summary>
        /// Embeds the distribution list model. Its included and excluded locations are separate
        /// from InclDistrLocations and ExclDistrLocations on this task, and the class does not
        /// reconcile them.
        /// </summary>
        [JsonProperty(PropertyName = "savedDistrList")]
        public ZennoVexApiModelsTasksDistributionListModel SavedDistrList { get; set; }

        /// <summary>
        /// Json.NET builds each entry through the sub-task model's all-optional constructor.
        /// SubTasksCount is a separate field and is not computed from the length of this list.
        /// </summary>
        [JsonProperty(PropertyName = "subTasks")]
        public IList<ZennoVexApiModelsTasksPreDistributedTaskSubTaskModel> SubTasks { get; set; }

        [JsonProperty(PropertyName = "subTasksCount")]
        public int? SubTasksCount { get; set; }

        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; set; }

        [JsonProperty(PropertyName = "requirements")]
        public IList<ZennoVexApiModelsTasksRequirementModel> Requirements { get; set; }

        [JsonProperty(PropertyName = "priorityStr")]
        public string PriorityStr { get; set; }

        /// <summary>
        /// Maps string keys to action descriptions taken straight from the JSON object; a missing
        /// key leaves the whole dictionary null rather than empty.
        /// </summary>
        [JsonProperty(PropertyName = "rel")]
        public IDictionary<string, ZennoVexApiModelsCommonActionDescription> Rel { get; set; }

        [JsonProperty(PropertyName = "isOverdue")]
        public bool? IsOverdue { get; set; }

        [JsonProperty(PropertyName = "distributeOn")]
        public DateTime? DistributeOn { get; set; }

        [JsonProperty(PropertyName = "supportGroupId")]
        public long? SupportGroupId { get; set; }

        [JsonProperty(PropertyName = "helpTicketIntegrationEnabled")]
        public bool? HelpTicketIntegrationEnabled { get; set; }

        [JsonProperty(PropertyName = "distributionScopeStr")]
        public string DistributionScopeStr { get; set; }

        [JsonProperty(PropertyName = "isRecurring")]
        public bool? IsRecurring { get; set; }

        [JsonProperty(PropertyName = "isCommunication")]
        public bool? IsCommunication { get; set; }

        [JsonProperty(PropertyName = "taskValidationEnabled")]
        public bool? TaskValidationEnabled { get; set; }

        [JsonProperty(PropertyName = "validatorRole")]
        public ZennoVexApiModelsCommonRoleModel ValidatorRole { get; set; }

        [JsonProperty(PropertyName = "validatorLevel")]
        public ZennoVex.Services.Api.Models.Common.LevelShortDto ValidatorLevel { get; set; }

        [JsonProperty(PropertyName = "validationText")]
        public string ValidationText { get; set; }

        [JsonProperty(PropertyName = "recurringSettings")]
        public ZennoVexCommonTasksRecurringRecurringSettings RecurringSettings { get; set; }

        /// <summary>
        /// Elements are nullable longs, so the JSON array may contain nulls and callers reading ids
        /// must check each element.
        /// </summary>
        [JsonProperty(PropertyName = "distrLocationIds")]
        public IList<long?> DistrLocationIds { get; set; }

        [JsonProperty(PropertyName = "weekSortOrder")]
        public int? WeekSortOrder { get; set; }

        [JsonProperty(PropertyName = "estimationModelId")]
        public long? EstimationModelId { get; set; }

        [JsonProperty(PropertyName = "estimationEnabled")]
        public bool? EstimationEnabled { get; set; }

        /// <summary>
        /// As with NotifyOwnerOnDistribution, the key in the attribute is spelled differently from
        /// the property name, and only that key is used on the wire.
        /// </summary>
        [JsonProperty(PropertyName = "notifyRecieverOnDistibution")]
        public bool? NotifyReceiverOnDistribution { get; set; }

        [JsonProperty(PropertyName = "parentMultiLevelCorporateTaskId")]
        public long? ParentMultiLevelCorporateTaskId { get; set; }

        [JsonProperty(PropertyName = "templateCategoryId")]
        public long? TemplateCategoryId { get; set; }

        /// <summary>
        /// The private setter means this flag comes only from deserialized JSON; it is not computed
        /// from ParentMultiLevelCorporateTaskId or MultiLevelTaskId.
        /// </summary>
        [JsonProperty(PropertyName = "hasMultiLevelParent")]
        public bool? HasMultiLevelParent { get; private set; }

        [JsonProperty(PropertyName = "multiLevelTaskId")]
        public long? MultiLevelTaskId { get; set; }

        [JsonProperty(PropertyName = "location")]
        public ZennoVexApiModelsLocationModel Location { get; set; }

        [JsonProperty(PropertyName = "multilingualStatusStr")]
        public string MultilingualStatusStr { get; set; }

        [JsonProperty(PropertyName = "languages")]
        public IList<ZennoVexCommonSystemAdminSystemLanguageDto> Languages { get; set; }

        [JsonProperty(PropertyName = "primaryLanguageIsoCode")]
        public string PrimaryLanguageIsoCode { get; set; }

        /// <summary>
        /// Translations keyed by string, using a different translation type from the one in the
        /// distribution list model's Translation map.
        /// </summary>
        [JsonProperty(PropertyName = "translation")]
        public IDictionary<string, ZennoVexCommonTasksTaskTranslationTaskTranslationDto> Translation { get; set; }

        [JsonProperty(PropertyName = "isLocationManagerWithChildLocationsAndTaskCreator")]
        public bool? IsLocationManagerWithChildLocationsAndTaskCreator { get; set; }

        [JsonProperty(PropertyName = "allowModifyDistrLocations")]
        public bool? AllowModifyDistrLocations { get; set; }

        [JsonProperty(PropertyName = "allowModifyStartDueDates")]
        public bool? AllowModifyStartDueDates { get; set; }

        [JsonProperty(PropertyName = "internalComment")]
        public string InternalComment { get; set; }

        [JsonProperty(PropertyName = "averageData")]
        public ZennoVex2DtoTasksAveragePreDistributedTaskData AverageData { get; set; }

        /// <summary>
        /// The setter is private, as on DisplayName: Json.NET fills the list during
        /// deserialization, but other code cannot replace it. Other code can still change the list
        /// object itself if that object is mutable.
        /// </summary>
        [JsonProperty(PropertyName = "reviewers")]
        public IList<ZennoVexApiModelsCommonUserModel> Reviewers { get; private set; }

        [JsonProperty(PropertyName = "attachmentsCount")]
        public int? AttachmentsCount { get; set; }

        [JsonProperty(PropertyName = "requirementsCount")]
        public int? RequirementsCount { get; set; }

        [JsonProperty(PropertyName = "lastNudge")]
        public DateTime? LastNudge { get; set; }

        [JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }

        [JsonProperty(PropertyName = "recurringTaskId")]
        public long? RecurringTaskId { get; set; }

        /// <summary>
        /// A non-nullable bool, so an absent key reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "isStoreVisit")]
        public bool IsStoreVisit { get; set; }

        /// <summary>
        /// A nullable flag, so null, false and true are three distinct states that consumers must
        /// handle.
        /// </summary>
        [JsonProperty(PropertyName = "allowCompleteBeforeStartDate")]
        public bool? AllowCompleteBeforeStartDate
        {
            get;
            set;
        }
    }
}
