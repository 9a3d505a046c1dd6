/*
 * Describes one task in a task view as a JSON object for Newtonsoft.Json, with each property
 * mapped to its camelCase JSON name by an attribute. Items nest: SubTasks holds more items of the
 * same class, so a view forms a tree whose depth depends only on the data. People, roles, dates
 * and the location are carried as other model types. Several values come twice, as a display
 * string and as an integer. No member checks or derives anything, and every value is stored
 * exactly as given.
 */
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTaskViewsTaskViewItemModel
    {
        /// <summary>
        /// Newtonsoft.Json uses this public parameterless constructor when deserializing and then
        /// fills properties through their setters. Every property keeps its type default, so
        /// references and nullables are null and ItemSubType is 0.
        /// </summary>
        public ZennoVexApiModelsTaskViewsTaskViewItemModel()
        {
        }

        /// <summary>
        /// Copies each argument straight into its property with no validation, and lists are stored
        /// by reference, so later changes to a caller's list show up here. Every parameter is
        /// optional, so callers can name only what they need: passing taskId: 5 and title: "x"
        /// leaves every other property null or 0. A call with no arguments binds to the
        /// parameterless constructor instead, since C# prefers an overload that needs no default
        /// values filled in; both give the same object.
        /// </summary>
        public ZennoVexApiModelsTaskViewsTaskViewItemModel(long? taskId = default, long? parentId = default, string itemType = default, int itemSubType = default, string title = default, long? estWorkEffort = default, string priority = default, int? priorityInt = default, SharedDateDto startDate = default, SharedDateDto endDate = default, string status = default, int? statusInt = default, ZennoVexApiModelsCommonUserModel assignedToUser = default, ZennoVexApiModelsCommonUserModel owner = default, ZennoVexApiModelsCommonRoleModel assignedToRole = default, bool? assignedToLoggedInUser = default, IList<ZennoVexApiModelsTaskViewsTaskViewItemModel> subTasks = default, int? individualsCount = default, int? individualTaskPercentComplete = default, string displayDueDate = default, IList<ZennoVexApiModelsCommonUserModel> reviewers = default, IList<ZennoVexCommonCoreUserDto> viewers = default, SharedDateDto updatedAt = default, string updatedByUser = default, double? percentCompleted = default, SharedDateDto completionDate = default, string completedByUser = default, long? validatorRole = default, long? validatorLevel = default, string resolution = default, int? resolutionInt = default, IList<int> due = default, bool? isOwnedByMe = default, bool? isCorporate = default, bool? newComments = default, int? commentsCount = default, int? quickWalkId = default, int? storeVisitId = default, bool? isUpcoming = default, SharedDateDto submissionDate = default, ZennoVexApiModelsLocationModel location = default, bool? flag = default)
        {
            TaskId = taskId;
            ParentId = parentId;
            ItemType = itemType;
            ItemSubType = itemSubType;
            Title = title;
            EstWorkEffort = estWorkEffort;
            Priority = priority;
            PriorityInt = priorityInt;
            StartDate = startDate;
            EndDate = endDate;
            Status = status;
            StatusInt = statusInt;
            AssignedToUser = assignedToUser;
            Owner = owner;
            AssignedToRole = assignedToRole;
            AssignedToLoggedInUser = assignedToLoggedInUser;
            SubTasks = subTasks;
            IndividualsCount = individualsCount;
            IndividualTaskPercentComplete = individualTaskPercentComplete;
            DisplayDueDate = displayDueDate;
            Reviewers = reviewers;
            UpdatedAt = updatedAt;
            UpdatedByUser = updatedByUser;
            PercentCompleted = percentCompleted;
            CompletionDate = completionDate;
            CompletedByUser = completedByUser;
            ValidatorRole = validatorRole;
            ValidatorLevel = validatorLevel;
            Resolution = resolution;
            ResolutionInt = resolutionInt;
            Due = due;
            IsOwnedByMe = isOwnedByMe;
            IsCorporate = isCorporate;
            NewComments = newComments;
            CommentsCount = commentsCount;
            QuickWalkId = quickWalkId;
            StoreVisitId = storeVisitId;
            IsUpcoming = isUpcoming;
            SubmissionDate = submissionDate;
            // Viewers is assigned here even though it comes earlier in the parameter list; each
            // assignment is independent, so the order has no effect.
            Viewers = viewers;
            Location = location;
            Flag = flag;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "taskId")]
        public long? TaskId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "parentId")]
        public long? ParentId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "itemType")]
        public string ItemType { get; set; }

        /// <summary>
        /// ItemSubType is the only non-nullable number in this class, so it can never be null and
        /// is 0 whenever it is not given.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "itemSubType")]
        public int ItemSubType { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "estWorkEffort")]
        public long? EstWorkEffort { get; set; }

        /// <summary>
        /// Priority is kept both as text here and as PriorityInt below. The two are set separately
        /// and nothing keeps them in step, so code that changes one has to change the other.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "priority")]
        public string Priority { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "priorityInt")]
        public int? PriorityInt { get; set; }

        /// <summary>
        /// StartDate, EndDate, UpdatedAt, CompletionDate and SubmissionDate use SharedDateDto
        /// rather than the DateTime? used by the requirement and history models, so their JSON
        /// shape comes from that type.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "startDate")]
        public SharedDateDto StartDate { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "endDate")]
        public SharedDateDto EndDate { get; set; }

        /// <summary>
        /// Status and StatusInt are another text-and-number pair with no link between them in this
        /// class.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "statusInt")]
        public int? StatusInt { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "assignedToUser")]
        public ZennoVexApiModelsCommonUserModel AssignedToUser { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "owner")]
        public ZennoVexApiModelsCommonUserModel Owner { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "assignedToRole")]
        public ZennoVexApiModelsCommonRoleModel AssignedToRole { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "assignedToLoggedInUser")]
        public bool? AssignedToLoggedInUser { get; set; }

        /// <summary>
        /// This is the recursive link: each child is the same item type with its own SubTasks, so
        /// Newtonsoft.Json reads and writes a whole tree in one pass. With default settings, it
        /// raises an error when serializing if an item is reached again through its own children.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "subTasks")]
        public IList<ZennoVexApiModelsTaskViewsTaskViewItemModel> SubTasks { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "individualsCount")]
        public int? IndividualsCount { get; set; }

        /// <summary>
        /// Progress appears twice with different types. This one is an int?, and PercentCompleted
        /// below is a double?, so a value such as 42.5 fits only the latter.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "individualTaskPercentComplete")]
        public int? IndividualTaskPercentComplete { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "displayDueDate")]
        public string DisplayDueDate { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "reviewers")]
        public IList<ZennoVexApiModelsCommonUserModel> Reviewers { get; set; }

        /// <summary>
        /// Reviewers holds ZennoVexApiModelsCommonUserModel entries, but Viewers holds
        /// ZennoVexCommonCoreUserDto entries, so the two lists cannot be merged without converting.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "viewers")]
        public IList<ZennoVexCommonCoreUserDto> Viewers { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "updatedAt")]
        public SharedDateDto UpdatedAt { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "updatedByUser")]
        public string UpdatedByUser { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "percentCompleted")]
        public double? PercentCompleted { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "completionDate")]
        public SharedDateDto CompletionDate { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "completedByUser")]
        public string CompletedByUser { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "validatorRole")]
        public long? ValidatorRole { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "validatorLevel")]
        public long? ValidatorLevel { get; set; }

        /// <summary>
        /// Resolution and ResolutionInt are a third string-and-number pair, set independently like
        /// Priority and Status.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "resolution")]
        public string Resolution { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "resolutionInt")]
        public int? ResolutionInt { get; set; }

        /// <summary>
        /// Due is a list of plain ints, so the list itself may be null but its entries cannot be.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "due")]
        public IList<int> Due { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "isOwnedByMe")]
        public bool? IsOwnedByMe { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "isCorporate")]
        public bool? IsCorporate { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "newComments")]
        public bool? NewComments { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "commentsCount")]
        public int? CommentsCount { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "quickWalkId")]
        public int? QuickWalkId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "storeVisitId")]
        public int? StoreVisitId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "isUpcoming")]
        public bool? IsUpcoming { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "submissionDate")]
        public SharedDateDto SubmissionDate { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "location")]
        public ZennoVexApiModelsLocationModel Location { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "flag")]
        public bool? Flag { get; set; }


    }
}
