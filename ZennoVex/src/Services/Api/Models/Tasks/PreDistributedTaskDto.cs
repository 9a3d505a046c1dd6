/*
 * Carries the full description of a pre-distributed task for JSON exchange. It covers dates,
 * requirement and notification flags, and status and priority as both codes and strings. It also
 * holds people, roles and levels, included and excluded locations, sub-tasks, requirements,
 * attachments and averaged results. It has no behaviour: every member is a property mapped to a
 * fixed JSON key by Newtonsoft attributes. Nearly all values are nullable, so a key missing from
 * the JSON stays null and can be told apart from false or zero; the few non-nullable ones fall
 * back to their defaults.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.UserProfiles;


namespace ZennoVex.Services.Api.Models.Tasks
{
    public class PreDistributedTaskDto
    {
        /// <summary>
        /// Id and the parent ids are nullable; Json.NET writes null for unset values unless the
        /// serializer settings say to skip nulls.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }
        [JsonProperty(PropertyName = "parentQuickWalkId")]
        public long? ParentQuickWalkId { get; set; }
        [JsonProperty(PropertyName = "parentStoreVisitId")]
        public long? ParentStoreVisitId { get; set; }
        /// <summary>
        /// The three task dates use SharedDateDto, while CreatedAt, UpdatedAt, DistributionDate,
        /// DistributeOn and LastNudge below are plain nullable DateTime values, so the two kinds go
        /// through different conversion.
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
        /// CompletionStatus and Status are numeric codes, while StatusStr and PriorityStr further
        /// down carry text forms; nothing in this class keeps a code and its text in step.
        /// </summary>
        [JsonProperty(PropertyName = "completionStatus")]
        public int? CompletionStatus { get; set; }
        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }
        [JsonProperty(PropertyName = "creator")]
        public UserDto Creator { get; set; }
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "distributionDate")]
        public DateTime? DistributionDate { get; set; }
        [JsonProperty(PropertyName = "distributionListType")]
        public string DistributionListType { get; set; }
        /// <summary>
        /// DistributionScope is a non-nullable int, so an absent key gives 0 and a JSON null makes
        /// Json.NET throw while reading; DistributionScopeStr is its separate text form.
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
        /// The JSON key is spelled differently from the property name; Json.NET uses the key from
        /// the attribute, so renaming the property leaves the wire format unchanged, while editing
        /// the key changes it.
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
        /// <summary>
        /// Type holds the task's category object, not a System.Type.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public TaskCategoryDto Type { get; set; }
        [JsonProperty(PropertyName = "attachments")]
        public IList<AttachmentDto> Attachments { get; set; }
        /// <summary>
        /// Role holds a single role object and Roles holds a list of short role-department entries;
        /// both can be present at once.
        /// </summary>
        [JsonProperty(PropertyName = "role")]
        public RoleDto Role { get; set; }
        [JsonProperty(PropertyName = "roles")]
        public List<ShortRoleDepartmentDto> Roles { get; set; }
        [JsonProperty(PropertyName = "level")]
        public LevelShortDto Level { get; set; }
        [JsonProperty(PropertyName = "supportGroupStr")]
        public string SupportGroupStr { get; set; }
        [JsonProperty(PropertyName = "estimationModelStr")]
        public string EstimationModelStr { get; set; }
        [JsonProperty(PropertyName = "department")]
        public DepartmentDto Department { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        /// <summary>
        /// DisplayName has a private setter; the JsonProperty attribute lets Json.NET fill it when
        /// reading, while other code can only read it.
        /// </summary>
        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; private set; }
        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }
        [JsonProperty(PropertyName = "owner")]
        public UserDto Owner { get; set; }
        /// <summary>
        /// Excluded and included locations are separate lists, and DistrLocationIds below holds
        /// bare nullable ids without location details.
        /// </summary>
        [JsonProperty(PropertyName = "exclDistrLocations")]
        public IList<LocationDto> ExclDistrLocations { get; set; }
        [JsonProperty(PropertyName = "inclDistrLocations")]
        public IList<LocationDto> InclDistrLocations { get; set; }
        /// <summary>
        /// SubTasks holds the items and SubTasksCount is a separate number, so the count can be
        /// sent without the list; Attachments and Requirements pair with their counts the same way.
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
        [JsonProperty(PropertyName = "validatorLevel")]
        public LevelShortDto ValidatorLevel { get; set; }
        [JsonProperty(PropertyName = "validationText")]
        public string ValidationText { get; set; }
        /// <summary>
        /// The element type is long?, so JSON null entries inside the array are kept as nulls.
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
        /// As with the owner flag above, this key is spelled differently from the property name,
        /// and the key alone decides the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "notifyRecieverOnDistibution")]
        public bool? NotifyReceiverOnDistribution { get; set; }
        [JsonProperty(PropertyName = "parentMultiLevelCorporateTaskId")]
        public long? ParentMultiLevelCorporateTaskId { get; set; }
        [JsonProperty(PropertyName = "templateCategoryId")]
        public long? TemplateCategoryId { get; set; }
        /// <summary>
        /// HasMultiLevelParent can be set only by deserialization or inside the class, since its
        /// setter is private; nothing here derives it from ParentMultiLevelCorporateTaskId.
        /// </summary>
        [JsonProperty(PropertyName = "hasMultiLevelParent")]
        public bool? HasMultiLevelParent { get; private set; }
        [JsonProperty(PropertyName = "multiLevelTaskId")]
        public long? MultiLevelTaskId { get; set; }
        [JsonProperty(PropertyName = "location")]
        public LocationDto Location { get; set; }
        [JsonProperty(PropertyName = "multilingualStatusStr")]
        public string MultilingualStatusStr { get; set; }
        [JsonProperty(PropertyName = "languages")]
        public IList<LanguageDto> Languages { get; set; }
        [JsonProperty(PropertyName = "primaryLanguageIsoCode")]
        public string PrimaryLanguageIsoCode { get; set; }
        [JsonProperty(PropertyName = "isLocationManagerWithChildLocationsAndTaskCreator")]
        public bool? IsLocationManagerWithChildLocationsAndTaskCreator { get; set; }
        [JsonProperty(PropertyName = "allowModifyDistrLocations")]
        public bool? AllowModifyDistrLocations { get; set; }
        [JsonProperty(PropertyName = "allowModifyStartDueDates")]
        public bool? AllowModifyStartDueDates { get; set; }
        [JsonProperty(PropertyName = "internalComment")]
        public string InternalComment { get; set; }
        /// <summary>
        /// Reviewers also has a private setter, so other code can change the list the getter
        /// returns but cannot assign a new one; it stays null until deserialization sets it.
        /// </summary>
        [JsonProperty(PropertyName = "reviewers")]
        public IList<UserDto> Reviewers { get; private set; }
        [JsonProperty(PropertyName = "attachmentsCount")]
        public int? AttachmentsCount { get; set; }
        [JsonProperty(PropertyName = "requirementsCount")]
        public int? RequirementsCount { get; set; }
        [JsonProperty(PropertyName = "lastNudge")]
        public DateTime? LastNudge { get; set; }
        /// <summary>
        /// UniqueGuid is kept as a string and is not parsed into a Guid here.
        /// </summary>
        [JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }
        [JsonProperty(PropertyName = "recurringTaskId")]
        public long? RecurringTaskId { get; set; }
        /// <summary>
        /// IsStoreVisit and DistributionStatus below are non-nullable, so a missing key reads as
        /// false and 0 respectively.
        /// </summary>
        [JsonProperty(PropertyName = "isStoreVisit")]
        public bool IsStoreVisit { get; set; }
        [JsonProperty(PropertyName = "allowCompleteBeforeStartDate")]
        public bool? AllowCompleteBeforeStartDate { get; set; }
        [JsonProperty(PropertyName = "distributionStatus")]
        public int DistributionStatus { get; set; }
        /// <summary>
        /// AverageData nests the averaged effort and rating figures, whose own non-nullable fields
        /// default to zero or false when absent.
        /// </summary>
        [JsonProperty(PropertyName = "averageData")]
        public AveragePreDistributedTaskData AverageData { get; set; }
        /// <summary>
        /// The property name DistributionDepartment differs from its key distrDepartment, so the
        /// JSON must use the short key.
        /// </summary>
        [JsonProperty(PropertyName = "distrDepartment")]
        public DistributionDepartmentDto DistributionDepartment { get; set; }
    }
}
