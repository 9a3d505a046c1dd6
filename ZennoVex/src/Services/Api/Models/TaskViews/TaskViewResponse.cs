/*
 * Maps several task-view JSON payloads onto C# types through Newtonsoft, following each
 * JsonProperty key. These are a results list with facets (TaskViewResponse,
 * TaskDepartmentResponse), per-due count tables, archive-due and id/name option lists, and a
 * detailed task record wrapped in BaseResponseDto. The facet types extend FacetDto and
 * ElasticFacetValueDto and add their own value list and extra fields. The using aliases bind
 * UserModel, RoleModel, LocationModel and SharedDateDto to generated model types, so changing an
 * alias changes what every property using it deserializes into. Several property names differ from
 * their JSON keys.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using UserModel = ZennoVex.Services.Api.Models.ZennoVexApiModelsCommonUserModel;
using RoleModel = ZennoVex.Services.Api.Models.ZennoVexApiModelsCommonRoleModel;
using LocationModel = ZennoVex.Services.Api.Models.ZennoVexApiModelsLocationModel;
using ZennoVex.Services.Api.Models.ElasticSearch;
using SharedDateDto = ZennoVex.Services.Api.Models.Common.SharedDateDto;

namespace ZennoVex.Services.Api.Models.TaskViews
{
    /// <summary>
    /// Shares its name with the TaskView namespace's TaskViewResponse, which is a BaseResponseDto
    /// of TaskViewDto, so importing both namespaces makes the unqualified name an ambiguous
    /// reference.
    /// </summary>
    public class TaskViewResponse
    {
        [JsonProperty(PropertyName = "facets")]
        public IList<TaskViewFacetDto> Facets { get; set; }

        [JsonProperty(PropertyName = "results")]
        public IList<TaskViewTaskItemDto> Results { get; set; }
    }

    public class TaskViewFacetDto : FacetDto
    {
        /// <summary>
        /// Each value carries ShowEnum and IsFeatureAsTab in addition to what ElasticFacetValueDto
        /// holds.
        /// </summary>
        [JsonProperty(PropertyName = "values")]
        public IList<TaskViewElasticFacetValueDto> Values { get; set; }
    }

    public class TaskViewElasticFacetValueDto : ElasticFacetValueDto
    {
        [JsonProperty(PropertyName = "showEnum")]
        public string ShowEnum { get; set; }

        [JsonProperty(PropertyName = "featureAsTab")]
        public bool? IsFeatureAsTab { get; set; }
    }

    public class TaskViewTaskItemDto
    {
        /// <summary>
        /// The JSON id goes into ServiceId and objectId goes into Id, so Id here is not the JSON
        /// id; both are strings.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public string ServiceId { get; set; }

        [JsonProperty(PropertyName = "objectId")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "creatorId")]
        public string CreatorId { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// The owner key arrives as a display string here, while TaskViewTaskDto reads its owner
        /// key as a UserModel object.
        /// </summary>
        [JsonProperty(PropertyName = "owner")]
        public string OwnerName { get; set; }

        [JsonProperty(PropertyName = "assignedUserName")]
        public string AssignedUserName { get; set; }

        [JsonProperty(PropertyName = "roleName")]
        public string AssignedRoleName { get; set; }

        [JsonProperty(PropertyName = "startDate")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// The JSON endDate maps to DueDate and endTime to DueTime; a string such as "14:30:00"
        /// yields a TimeSpan of 14 hours 30 minutes, and a null or absent key leaves it null.
        /// </summary>
        [JsonProperty(PropertyName = "endDate")]
        public DateTime? DueDate { get; set; }

        [JsonProperty(PropertyName = "endTime")]
        public TimeSpan? DueTime { get; set; }

        [JsonProperty(PropertyName = "distributionDate")]
        public DateTime? DistributionDate { get; set; }

        /// <summary>
        /// Priority, status and type arrive as strings from the keys ending in Enum, whereas
        /// TaskViewTaskDto carries both a string and an int form.
        /// </summary>
        [JsonProperty(PropertyName = "priorityEnum")]
        public string PriorityStr { get; set; }

        [JsonProperty(PropertyName = "taskStatusEnum")]
        public string StatusStr { get; set; }

        [JsonProperty(PropertyName = "taskTypeEnum")]
        public string TaskTypeStr { get; set; }

        [JsonProperty(PropertyName = "isAdvanced")]
        public bool? IsAdvanced { get; set; }

        [JsonProperty(PropertyName = "isIndividual")]
        public bool? IsIndividual { get; set; }

        [JsonProperty(PropertyName = "isCorporate")]
        public bool? IsCorporate { get; set; }

        [JsonProperty(PropertyName = "isUpcoming")]
        public bool? IsUpcoming { get; set; }

        [JsonProperty(PropertyName = "isCritical")]
        public bool? IsCritical { get; set; }

        [JsonProperty(PropertyName = "isOverdue")]
        public bool? IsOverdue { get; set; }

        [JsonProperty(PropertyName = "isComplete")]
        public bool? IsComplete { get; set; }

        [JsonProperty(PropertyName = "isClosed")]
        public bool? IsClosed { get; set; }

        [JsonProperty(PropertyName = "isFlagged")]
        public bool? IsFlagged { get; set; }

        [JsonProperty(PropertyName = "isRead")]
        public bool? IsRead { get; set; }

        [JsonProperty(PropertyName = "viewsCount")]
        public int? ViewsCount { get; set; }

        [JsonProperty(PropertyName = "lastViewedBy")]
        public string LastViewedBy { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public int? LocationId { get; set; }

        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }

        [JsonProperty(PropertyName = "commentsCount")]
        public int? CommentsCount { get; set; }

        /// <summary>
        /// The unreadComments key maps to IsHasNewComment.
        /// </summary>
        [JsonProperty(PropertyName = "unreadComments")]
        public bool? IsHasNewComment { get; set; }

        [JsonProperty(PropertyName = "subtaskCount")]
        public int? SubtaskCount { get; set; }

        /// <summary>
        /// This is held as a double, so a value such as 37.5 keeps its fraction, unlike
        /// TaskViewTaskDto's int IndividualTaskPercentComplete.
        /// </summary>
        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "estEffort")]
        public int? EstEffort { get; set; }

        [JsonProperty(PropertyName = "taskPreDistId")]
        public int? TaskPreDistId { get; set; }

        [JsonProperty(PropertyName = "distDepartment")]
        public List<string> Departments { get; set; }
    }

    public class TaskDepartmentResponse
    {
        [JsonProperty(PropertyName = "facets")]
        public IList<TaskViewFacetDto> Facets { get; set; }

        [JsonProperty(PropertyName = "results")]
        public IList<TaskDepartmentDto> Results { get; set; }
    }

    /// <summary>
    /// Each instance is one row of per-department counters, and the distDepartmentID key maps to a
    /// string Id. Every count is nullable, so an absent counter stays null rather than reading as
    /// 0.
    /// </summary>
    public class TaskDepartmentDto
    {
        [JsonProperty(PropertyName = "distDepartmentID")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "numberComplete")]
        public int? NumberComplete { get; set; }

        [JsonProperty(PropertyName = "numberTasks")]
        public int? NumberTasks { get; set; }

        [JsonProperty(PropertyName = "numberOverdue")]
        public int? NumberOverdue { get; set; }

        [JsonProperty(PropertyName = "numberDueToday")]
        public int? NumberDueToday { get; set; }

        [JsonProperty(PropertyName = "numberDueTodayPlus6")]
        public int? NumberDueTodayPlus6 { get; set; }

        [JsonProperty(PropertyName = "numberNA")]
        public int? NumberNA { get; set; }
    }

    public class TaskViewCountDto
    {
        /// <summary>
        /// The outer key selects an inner table of string-keyed counts, so {"countsByDue": {"a":
        /// {"b": 3}}} gives Items["a"]["b"] == 3, and indexing a missing key on either level throws
        /// KeyNotFoundException.
        /// </summary>
        [JsonProperty(PropertyName = "countsByDue")]
        public Dictionary<string, Dictionary<string, int>> Items { get; set; }
    }

    /// <summary>
    /// This is the same month and year pair as ArchiveDueDto plus IsDefault, and nothing here
    /// ensures that at most one option in a list is marked default.
    /// </summary>
    public class TaskViewArchiveDueOptionDto
    {
        [JsonProperty(PropertyName = "month")]
        public int? Month { get; set; }

        [JsonProperty(PropertyName = "year")]
        public int? Year { get; set; }

        [JsonProperty(PropertyName = "isDefault")]
        public bool? IsDefault { get; set; }
    }

    public class TaskViewOptionDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
    }

    public class TaskViewTaskResponse : BaseResponseDto<TaskViewTaskDto>
    {
    }

    /// <summary>
    /// The type is recursive: SubTasks holds further TaskViewTaskDto instances, so a tree of any
    /// depth deserializes in one pass. Code that walks it must handle a null or empty SubTasks at
    /// each level.
    /// </summary>
    public class TaskViewTaskDto
    {
        [JsonProperty(PropertyName = "taskId")]
        public long? TaskId { set; get; }
        
        [JsonProperty(PropertyName = "parentId")]
        public long? ParentId { set; get; }
        
        [JsonProperty(PropertyName = "itemType")]
        public string ItemType { set; get; }
        
        /// <summary>
        /// This is the only non-nullable number in the type: an absent itemSubType reads as 0, and
        /// a JSON null fails deserialization with a conversion error instead of giving null.
        /// </summary>
        [JsonProperty(PropertyName = "itemSubType")]
        public int ItemSubType { set; get; }
        
        [JsonProperty(PropertyName = "title")]
        public string Title { set; get; }
        
        [JsonProperty(PropertyName = "estWorkEffort")]
        public long? EstWorkEffort { set; get; }
        
        /// <summary>
        /// Priority, Status and Resolution each come as a string and a separate int key; the two
        /// are read independently, and nothing here checks that they agree.
        /// </summary>
        [JsonProperty(PropertyName = "priority")]
        public string Priority { set; get; }
        
        [JsonProperty(PropertyName = "priorityInt")]
        public int? PriorityInt { set; get; }
        
        /// <summary>
        /// Dates here use SharedDateDto rather than the DateTime that TaskViewTaskItemDto uses.
        /// </summary>
        [JsonProperty(PropertyName = "startDate")]
        public SharedDateDto StartDate { set; get; }
        
        [JsonProperty(PropertyName = "endDate")]
        public SharedDateDto EndDate { set; get; }
        
        [JsonProperty(PropertyName = "status")]
        public string Status { set; get; }
        
        [JsonProperty(PropertyName = "statusInt")]
        public int? StatusInt { set; get; }
        
        [JsonProperty(PropertyName = "assignedToUser")]
        public UserModel AssignedToUser { set; get; }
        
        [JsonProperty(PropertyName = "owner")]
        public UserModel Owner { set; get; }
        
        [JsonProperty(PropertyName = "assignedToRole")]
        public RoleModel AssignedToRole { set; get; }
        
        [JsonProperty(PropertyName = "assignedToLoggedInUser")]
        public bool? AssignedToLoggedInUser { set; get; }
        
        [JsonProperty(PropertyName = "subTasks")]
        public IList<TaskViewTaskDto> SubTasks { set; get; }
        
        [JsonProperty(PropertyName = "individualsCount")]
        public int? IndividualsCount { set; get; }
        
        [JsonProperty(PropertyName = "individualTaskPercentComplete")]
        public int? IndividualTaskPercentComplete { set; get; }
        
        [JsonProperty(PropertyName = "displayDueDate")]
        public string DisplayDueDate { set; get; }
        
        [JsonProperty(PropertyName = "reviewers")]
        public IList<UserModel> Reviewers { set; get; }
        
        /// <summary>
        /// The generated core user type (ZennoVex.Common.Core.UserDto), not the Common UserDto.
        /// </summary>
        [JsonProperty(PropertyName = "viewers")]
        public IList<ZennoVexCommonCoreUserDto> Viewers { set; get; }
        
        [JsonProperty(PropertyName = "updatedAt")]
        public SharedDateDto UpdatedAt { set; get; }
        
        [JsonProperty(PropertyName = "updatedByUser")]
        public string UpdatedByUser { set; get; }
        
        [JsonProperty(PropertyName = "percentCompleted")]
        public double? PercentCompleted { set; get; }
        
        [JsonProperty(PropertyName = "completionDate")]
        public SharedDateDto CompletionDate { set; get; }
        
        [JsonProperty(PropertyName = "completedByUser")]
        public string CompletedByUser { set; get; }
        
        [JsonProperty(PropertyName = "validatorRole")]
        public long? ValidatorRole { set; get; }
        
        [JsonProperty(PropertyName = "validatorLevel")]
        public long? ValidatorLevel { set; get; }
        
        [JsonProperty(PropertyName = "resolution")]
        public string Resolution { set; get; }
        
        [JsonProperty(PropertyName = "resolutionInt")]
        public int? ResolutionInt { set; get; }
        
        /// <summary>
        /// Due is a list of ints, not a date, while DisplayDueDate is a plain preformatted string.
        /// </summary>
        [JsonProperty(PropertyName = "due")]
        public IList<int> Due { set; get; }
        
        [JsonProperty(PropertyName = "isOwnedByMe")]
        public bool? IsOwnedByMe { set; get; }
        
        [JsonProperty(PropertyName = "isCorporate")]
        public bool? IsCorporate { set; get; }
        
        [JsonProperty(PropertyName = "newComments")]
        public bool? NewComments { set; get; }
        
        [JsonProperty(PropertyName = "commentsCount")]
        public int? CommentsCount { set; get; }
        
        [JsonProperty(PropertyName = "quickWalkId")]
        public int? QuickWalkId { set; get; }
        
        [JsonProperty(PropertyName = "storeVisitId")]
        public int? StoreVisitId { set; get; }
        
        [JsonProperty(PropertyName = "isUpcoming")]
        public bool? IsUpcoming { set; get; }
        
        [JsonProperty(PropertyName = "submissionDate")]
        public SharedDateDto SubmissionDate { set; get; }
        
        [JsonProperty(PropertyName = "location")]
        public LocationModel Location { set; get; }
        
        /// <summary>
        /// The JSON key flag maps to Flag here, the same key that TaskFlagStatusDto maps to
        /// IsFlagged.
        /// </summary>
        [JsonProperty(PropertyName = "flag")]
        public bool? Flag { set; get; }
    }
}
