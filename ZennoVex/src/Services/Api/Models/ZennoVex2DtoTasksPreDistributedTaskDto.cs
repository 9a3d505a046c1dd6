using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// A task that has not yet been distributed but might be at a later point in time.
    /// </summary>
    public class ZennoVex2DtoTasksPreDistributedTaskDto
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVex2DtoTasksPreDistributedTaskDto" />
        /// class.
        /// </summary>
        public ZennoVex2DtoTasksPreDistributedTaskDto()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVex2DtoTasksPreDistributedTaskDto" />
        /// class.
        /// </summary>
        /// <param name="actualWorkEffortRequired">
        /// Flag that specifies whether actual work effort is
        /// required for task completion.
        /// </param>
        /// <param name="approved">
        /// Can the task be assigned a completion state of 'approved'.
        /// </param>
        /// <param name="commentRequired">
        /// Is a comment required when task is being completed.
        /// </param>
        /// <param name="createdAt">
        /// Date object created
        /// </param>
        /// <param name="estWorkEffort">
        /// Estimated work effort in minutes
        /// </param>
        /// <param name="formRequired">
        /// Files required at the end of task
        /// </param>
        /// <param name="isDeleted">
        /// Is the object deleted
        /// </param>
        /// <param name="notes">
        /// attachment notes/description
        /// </param>
        /// <param name="requireSequentialCompletionOfSubtasks">
        /// Require subtasks to be completed
        /// before the parent task can be completed.
        /// </param>
        /// <param name="status">
        /// Current task status if TaskDistributed
        /// Possibilities will be extendend later
        /// </param>
        /// <param name="updatedAt">
        /// Date object last updated
        /// </param>
        /// <param name="distributionListType">
        /// Distribution list inclusion style,
        /// 'locations' or 'organizational'
        /// </param>
        /// <param name="distributionScope">
        /// Scope of task location / organizational
        /// specific distribution, 'local' or 'group'
        /// </param>
        /// <param name="exclDistrLocations">
        /// If distrListType is location defines
        /// excluded location(s)
        /// </param>
        /// <param name="inclDistrLocations">
        /// If distrListType is location defines
        /// included locations
        /// </param>
        /// <param name="savedDistrList">
        /// Is null if this is an adhoc task or
        /// the list id for the list that was used at distribution.
        /// </param>
        /// <param name="allowModifyDistrLocations">
        /// Whether the receiver of the task is
        /// allowed to change the distribution location without checking state
        /// on each location in the list.
        /// </param>
        /// <param name="allowModifyStartDueDates">
        /// Whether the receiver of the task is
        /// allowed to change the start and due dates of the task.
        /// </param>
        /// <param name="primaryLanguageIsoCode">
        /// The primary language for a task translation
        /// object.
        /// </param>
        /// <param name="multilingualStatus">
        /// The current status of the translation.
        /// </param>
        /// <param name="internalComment">
        /// Is used to set an internal comment for a task.
        /// </param>
        /// <param name="averageData">
        /// A role- and locationbased aggregation of average task
        /// and requirement resolution times.
        /// </param>
        /// <param name="validationEnabled">
        /// If true, the "validate" flag should be
        /// used for the task status. 
        /// </param>
        /// <param name="validatorLevel">
        /// Task validator level
        /// </param>
        /// <param name="validatorRole">
        /// Task validator role
        /// </param>
        /// <param name="isRead">
        /// Whether a comment has been read in the
        /// current response.
        /// </param>
        public ZennoVex2DtoTasksPreDistributedTaskDto(string description = default(string), IList<ZennoVex2DtoTasksPreDistributedTaskSubTaskDto> subTasks = default(IList<ZennoVex2DtoTasksPreDistributedTaskSubTaskDto>), long? id = default(long?), bool? actualWorkEffortRequired = default(bool?), bool? approved = default(bool?), bool? commentRequired = default(bool?), int? completionStatus = default(int?), DateTime? createdAt = default(DateTime?), ZennoVexCommonCoreUserDto creator = default(ZennoVexCommonCoreUserDto), DateTime? distributionDate = default(DateTime?), DateTime? endDate = default(DateTime?), long? estWorkEffort = default(long?), bool? filesRequired = default(bool?), string filesText = default(string), bool? formRequired = default(bool?), bool? isDeleted = default(bool?), string notes = default(string), bool? notifyOwnerOnDistibution = default(bool?), bool? notifyRecieverOnDistibution = default(bool?), bool? requireSequentialCompletionOfSubtasks = default(bool?), double? percentComplete = default(double?), double? percentValidated = default(double?), string priority = default(string), bool? qualityRatingRequired = default(bool?), DateTime? startDate = default(DateTime?), string status = default(string), string title = default(string), DateTime? updatedAt = default(DateTime?), string distributionListType = default(string), string distributionScope = default(string), IList<ZennoVexCommonAttachmentsAttachmentDto> attachments = default(IList<ZennoVexCommonAttachmentsAttachmentDto>), ZennoVexCommonRolesRoleDto role = default(ZennoVexCommonRolesRoleDto), ZennoVexCommonLocationsLevelDto level = default(ZennoVexCommonLocationsLevelDto), ZennoVexCommonDepartmentsDepartmentDto department = default(ZennoVexCommonDepartmentsDepartmentDto), ZennoVexCommonTasksTaskTypeDto type = default(ZennoVexCommonTasksTaskTypeDto), ZennoVexCommonCoreUserDto owner = default(ZennoVexCommonCoreUserDto), IList<ZennoVexCommonLocationsLocationDto> exclDistrLocations = default(IList<ZennoVexCommonLocationsLocationDto>), IList<ZennoVexCommonLocationsLocationDto> inclDistrLocations = default(IList<ZennoVexCommonLocationsLocationDto>), ZennoVex2DtoTasksDistributionListDto savedDistrList = default(ZennoVex2DtoTasksDistributionListDto), bool? allowModifyDistrLocations = default(bool?), bool? allowModifyStartDueDates = default(bool?), IList<ZennoVex2DtoTasksRequirementDto> requirements = default(IList<ZennoVex2DtoTasksRequirementDto>), string assignedName = default(string), long? distributedId = default(long?), long? levelId = default(long?), DateTime? distributeOn = default(DateTime?), long? templateCategoryId = default(long?), long? supportGroupId = default(long?), ZennoVexCommonDtoTicketsSupportGroupDto supportGroup = default(ZennoVexCommonDtoTicketsSupportGroupDto), bool? helpTicketIntegrationEnabled = default(bool?), int? weekSortOrder = default(int?), IList<long?> distrLocationIds = default(IList<long?>), long? estimationModelId = default(long?), ZennoVexCommonDtoEModelDto estimationModel = default(ZennoVexCommonDtoEModelDto), bool? estimationEnabled = default(bool?), long? recurringTaskId = default(long?), long? multiLevelTaskId = default(long?), ZennoVex2DtoTasksMultiLevelTaskDto parentMultilevelTask = default(ZennoVex2DtoTasksMultiLevelTaskDto), long? parentMultiLevelCorporateTaskId = default(long?), ZennoVexCommonLocationsLocationDto location = default(ZennoVexCommonLocationsLocationDto), string primaryLanguageIsoCode = default(string), string multilingualStatus = default(string), IList<ZennoVexCommonSystemAdminSystemLanguageDto> languages = default(IList<ZennoVexCommonSystemAdminSystemLanguageDto>), IDictionary<string, ZennoVexCommonTasksTaskTranslationTaskTranslationDto> translation = default(IDictionary<string, ZennoVexCommonTasksTaskTranslationTaskTranslationDto>), bool? isCommunication = default(bool?), string internalComment = default(string), ZennoVex2DtoTasksAveragePreDistributedTaskData averageData = default(ZennoVex2DtoTasksAveragePreDistributedTaskData), bool? validationEnabled = default(bool?), ZennoVexCommonLocationsLevelDto validatorLevel = default(ZennoVexCommonLocationsLevelDto), ZennoVexCommonRolesRoleDto validatorRole = default(ZennoVexCommonRolesRoleDto), bool? isRead = default(bool?))
        {
            // Every argument defaults to null, so any value left out stays null and is written to
            // JSON as null, since no JsonSerializerSettings for null handling are shown here; that
            // is a null, not an omitted key, unless the serializer is set to ignore nulls.
            Description = description;
            // The list is stored as given, with no copy, so a caller that changes its list after
            // construction also changes SubTasks on this object.
            SubTasks = subTasks;
            Id = id;
            ActualWorkEffortRequired = actualWorkEffortRequired;
            // Approved, CommentRequired and the other flags are bool?; null is a third state apart
            // from false, so code reading them must decide how to treat a missing value.
            Approved = approved;
            CommentRequired = commentRequired;
            // CompletionStatus is a plain int? with no range check here; any integer, or null, is
            // kept as received.
            CompletionStatus = completionStatus;
            CreatedAt = createdAt;
            Creator = creator;
            DistributionDate = distributionDate;
            EndDate = endDate;
            // EstWorkEffort is documented in minutes, so a two-hour estimate is 120; there is no
            // check for negative values.
            EstWorkEffort = estWorkEffort;
            FilesRequired = filesRequired;
            FilesText = filesText;
            FormRequired = formRequired;
            IsDeleted = isDeleted;
            Notes = notes;
            // The spellings NotifyOwnerOnDistibution and NotifyRecieverOnDistibution match the
            // JSON names exactly; renaming the property alone keeps the wire name, but changing
            // the PropertyName string breaks the server mapping.
            NotifyOwnerOnDistibution = notifyOwnerOnDistibution;
            // NotifyOwnerIfOverdue has no constructor parameter, so it stays null here and is only
            // set by deserialization or direct assignment.
            NotifyRecieverOnDistibution = notifyRecieverOnDistibution;
            RequireSequentialCompletionOfSubtasks = requireSequentialCompletionOfSubtasks;
            // PercentComplete and PercentValidated carry no stated scale or bounds; nothing here
            // checks whether they run 0–1 or 0–100.
            PercentComplete = percentComplete;
            PercentValidated = percentValidated;
            Priority = priority;
            QualityRatingRequired = qualityRatingRequired;
            StartDate = startDate;
            Status = status;
            Title = title;
            UpdatedAt = updatedAt;
            // DistributionListType and DistributionScope are free strings; values other than the
            // documented 'locations'/'organizational' and 'local'/'group' are accepted unchecked.
            DistributionListType = distributionListType;
            DistributionScope = distributionScope;
            Attachments = attachments;
            Role = role;
            Level = level;
            Department = department;
            Type = type;
            Owner = owner;
            // Exclusions and inclusions are set independently; nothing here stops a location from
            // appearing in both lists.
            ExclDistrLocations = exclDistrLocations;
            InclDistrLocations = inclDistrLocations;
            // A null SavedDistrList marks an ad hoc task per its documentation, so null here
            // carries meaning and is not just absence of data.
            SavedDistrList = savedDistrList;
            AllowModifyDistrLocations = allowModifyDistrLocations;
            AllowModifyStartDueDates = allowModifyStartDueDates;
            Requirements = requirements;
            AssignedName = assignedName;
            // DistributedId, LevelId and the other id fields sit beside full objects such as
            // Level; nothing here keeps an id and its matching object consistent.
            DistributedId = distributedId;
            LevelId = levelId;
            DistributeOn = distributeOn;
            TemplateCategoryId = templateCategoryId;
            SupportGroupId = supportGroupId;
            SupportGroup = supportGroup;
            HelpTicketIntegrationEnabled = helpTicketIntegrationEnabled;
            WeekSortOrder = weekSortOrder;
            // DistrLocationIds holds nullable longs, so callers must expect null entries inside
            // the list as well as a null list.
            DistrLocationIds = distrLocationIds;
            EstimationModelId = estimationModelId;
            EstimationModel = estimationModel;
            // EstimationEnabled has a private setter, so after construction only this constructor
            // or Json.NET, which can use a private setter on a property marked JsonProperty, can
            // change it.
            EstimationEnabled = estimationEnabled;
            RecurringTaskId = recurringTaskId;
            MultiLevelTaskId = multiLevelTaskId;
            ParentMultilevelTask = parentMultilevelTask;
            ParentMultiLevelCorporateTaskId = parentMultiLevelCorporateTaskId;
            Location = location;
            PrimaryLanguageIsoCode = primaryLanguageIsoCode;
            MultilingualStatus = multilingualStatus;
            Languages = languages;
            // Translation is keyed by string; the documented PrimaryLanguageIsoCode suggests ISO
            // language codes, but no key format is enforced here, and a duplicate key in incoming
            // JSON is handled by Json.NET, not by this class.
            Translation = translation;
            IsCommunication = isCommunication;
            InternalComment = internalComment;
            AverageData = averageData;
            // ValidationEnabled, ValidatorLevel and ValidatorRole are stored independently; a task
            // can carry a validator role while validation is null or false.
            ValidationEnabled = validationEnabled;
            ValidatorLevel = validatorLevel;
            ValidatorRole = validatorRole;
            IsRead = isRead;
        }
        
        /// <summary>
        /// Gets or Sets Description
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets SubTasks
        /// </summary>
        [JsonProperty(PropertyName = "subTasks")]
        public IList<ZennoVex2DtoTasksPreDistributedTaskSubTaskDto> SubTasks { get; set; }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Flag that specifies whether actual work effort is required for
        /// task completion.
        /// </summary>
        /// <value>Flag that specifies whether actual work effort is required for
        /// task completion.</value>
        [JsonProperty(PropertyName = "actualWorkEffortRequired")]
        public bool? ActualWorkEffortRequired { get; set; }

        /// <summary>
        /// Can the task be assigned a completion state of &#39;approved&#39;.
        /// </summary>
        /// <value>Can the task be assigned a completion state of &#39;approved&#39;.</value>
        [JsonProperty(PropertyName = "approved")]
        public bool? Approved { get; set; }

        /// <summary>
        /// Is a comment required when task is being completed.
        /// </summary>
        /// <value>Is a comment required when task is being completed.</value>
        [JsonProperty(PropertyName = "commentRequired")]
        public bool? CommentRequired { get; set; }

        /// <summary>
        /// Gets or Sets CompletionStatus
        /// </summary>
        [JsonProperty(PropertyName = "completionStatus")]
        public int? CompletionStatus { get; set; }

        /// <summary>
        /// Date object created
        /// </summary>
        /// <value>Date object created</value>
        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Gets or Sets Creator
        /// </summary>
        [JsonProperty(PropertyName = "creator")]
        public ZennoVexCommonCoreUserDto Creator { get; set; }

        /// <summary>
        /// Gets or Sets DistributionDate
        /// </summary>
        [JsonProperty(PropertyName = "distributionDate")]
        public DateTime? DistributionDate { get; set; }

        /// <summary>
        /// Gets or Sets EndDate
        /// </summary>
        [JsonProperty(PropertyName = "endDate")]
        public DateTime? EndDate { get; set; }

        /// <summary>
        /// Estimated work effort in minutes
        /// </summary>
        /// <value>Estimated work effort in minutes</value>
        [JsonProperty(PropertyName = "estWorkEffort")]
        public long? EstWorkEffort { get; set; }

        /// <summary>
        /// Gets or Sets FilesRequired
        /// </summary>
        [JsonProperty(PropertyName = "filesRequired")]
        public bool? FilesRequired { get; set; }

        /// <summary>
        /// Gets or Sets FilesText
        /// </summary>
        [JsonProperty(PropertyName = "filesText")]
        public string FilesText { get; set; }

        /// <summary>
        /// Files required at the end of task
        /// </summary>
        /// <value>Files required at the end of task</value>
        [JsonProperty(PropertyName = "formRequired")]
        public bool? FormRequired { get; set; }

        /// <summary>
        /// Is the object deleted
        /// </summary>
        /// <value>Is the object deleted</value>
        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// attachment notes/description
        /// </summary>
        /// <value>attachment notes/description</value>
        [JsonProperty(PropertyName = "notes")]
        public string Notes { get; set; }

        /// <summary>
        /// Gets or Sets NotifyOwnerOnDistibution
        /// </summary>
        [JsonProperty(PropertyName = "notifyOwnerOnDistibution")]
        public bool? NotifyOwnerOnDistibution { get; set; }

        /// <summary>
        /// Gets or Sets NotifyRecieverOnDistibution
        /// </summary>
        [JsonProperty(PropertyName = "notifyRecieverOnDistibution")]
        public bool? NotifyRecieverOnDistibution { get; set; }

        /// <summary>
        /// Gets or Sets NotifyOwnerIfOverdue
        /// </summary>
        [JsonProperty(PropertyName = "notifyOwnerIfOverdue")]
        public bool? NotifyOwnerIfOverdue { get; set; }

        /// <summary>
        /// Require subtasks to be completed before the parent task can
        /// be completed.
        /// </summary>
        /// <value>Require subtasks to be completed before the parent task can
        /// be completed.</value>
        [JsonProperty(PropertyName = "requireSequentialCompletionOfSubtasks")]
        public bool? RequireSequentialCompletionOfSubtasks { get; set; }

        /// <summary>
        /// Gets or Sets PercentComplete
        /// </summary>
        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        /// <summary>
        /// Gets or Sets PercentValidated
        /// </summary>
        [JsonProperty(PropertyName = "percentValidated")]
        public double? PercentValidated { get; set; }

        /// <summary>
        /// Gets or Sets Priority
        /// </summary>
        [JsonProperty(PropertyName = "priority")]
        public string Priority { get; set; }

        /// <summary>
        /// Gets or Sets QualityRatingRequired
        /// </summary>
        [JsonProperty(PropertyName = "qualityRatingRequired")]
        public bool? QualityRatingRequired { get; set; }

        /// <summary>
        /// Gets or Sets StartDate
        /// </summary>
        [JsonProperty(PropertyName = "startDate")]
        public DateTime? StartDate { get; set; }

        /// <summary>
        /// Current task status if TaskDistributed Possibilities will be extendend
        /// later
        /// </summary>
        /// <value>Current task status if TaskDistributed Possibilities will be extendend
        /// later</value>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Date object last updated
        /// </summary>
        /// <value>Date object last updated</value>
        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Distribution list inclusion style, &#39;locations&#39; or &#39;organizational&#39;
        /// </summary>
        /// <value>Distribution list inclusion style, &#39;locations&#39; or &#39;organizational&#39;</value>
        [JsonProperty(PropertyName = "distributionListType")]
        public string DistributionListType { get; set; }

        /// <summary>
        /// Scope of task location / organizational specific distribution,
        /// &#39;local&#39; or &#39;group&#39;
        /// </summary>
        /// <value>Scope of task location / organizational specific distribution,
        /// &#39;local&#39; or &#39;group&#39;</value>
        [JsonProperty(PropertyName = "distributionScope")]
        public string DistributionScope { get; set; }

        /// <summary>
        /// Gets or Sets Attachments
        /// </summary>
        [JsonProperty(PropertyName = "attachments")]
        public IList<ZennoVexCommonAttachmentsAttachmentDto> Attachments { get; set; }

        /// <summary>
        /// Gets or Sets Role
        /// </summary>
        [JsonProperty(PropertyName = "role")]
        public ZennoVexCommonRolesRoleDto Role { get; set; }

        /// <summary>
        /// Gets or Sets Level
        /// </summary>
        [JsonProperty(PropertyName = "level")]
        public ZennoVexCommonLocationsLevelDto Level { get; set; }

        /// <summary>
        /// Gets or Sets Department
        /// </summary>
        [JsonProperty(PropertyName = "department")]
        public ZennoVexCommonDepartmentsDepartmentDto Department { get; set; }

        /// <summary>
        /// Gets or Sets Type
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public ZennoVexCommonTasksTaskTypeDto Type { get; set; }

        /// <summary>
        /// Gets or Sets Owner
        /// </summary>
        [JsonProperty(PropertyName = "owner")]
        public ZennoVexCommonCoreUserDto Owner { get; set; }

        /// <summary>
        /// If distrListType is location defines excluded location(s)
        /// </summary>
        /// <value>If distrListType is location defines excluded location(s)</value>
        [JsonProperty(PropertyName = "exclDistrLocations")]
        public IList<ZennoVexCommonLocationsLocationDto> ExclDistrLocations { get; set; }

        /// <summary>
        /// If distrListType is location defines included locations
        /// </summary>
        /// <value>If distrListType is location defines included locations</value>
        [JsonProperty(PropertyName = "inclDistrLocations")]
        public IList<ZennoVexCommonLocationsLocationDto> InclDistrLocations { get; set; }

        /// <summary>
        /// Is null if this is an adhoc task or the list id for the list that
        /// was used at distribution.
        /// </summary>
        /// <value>Is null if this is an adhoc task or the list id for the list that
        /// was used at distribution.</value>
        [JsonProperty(PropertyName = "savedDistrList")]
        public ZennoVex2DtoTasksDistributionListDto SavedDistrList { get; set; }

        /// <summary>
        /// Whether the receiver of the task is allowed to change the
        /// distribution location without checking state on each location in the
        /// list.
        /// </summary>
        /// <value>Whether the receiver of the task is allowed to change the
        /// distribution location without checking state on each location in the
        /// list.</value>
        [JsonProperty(PropertyName = "allowModifyDistrLocations")]
        public bool? AllowModifyDistrLocations { get; set; }

        /// <summary>
        /// Whether the receiver of the task is allowed to change the start and
        /// due dates of the task.
        /// </summary>
        /// <value>Whether the receiver of the task is allowed to change the start and
        /// due dates of the task.</value>
        [JsonProperty(PropertyName = "allowModifyStartDueDates")]
        public bool? AllowModifyStartDueDates { get; set; }

        /// <summary>
        /// Gets or Sets Requirements
        /// </summary>
        [JsonProperty(PropertyName = "requirements")]
        public IList<ZennoVex2DtoTasksRequirementDto> Requirements { get; set; }

        /// <summary>
        /// Gets or Sets AssignedName
        /// </summary>
        [JsonProperty(PropertyName = "assignedName")]
        public string AssignedName { get; set; }

        /// <summary>
        /// Gets or Sets DistributedId
        /// </summary>
        [JsonProperty(PropertyName = "distributedId")]
        public long? DistributedId { get; set; }

        /// <summary>
        /// Gets or Sets LevelId
        /// </summary>
        [JsonProperty(PropertyName = "levelId")]
        public long? LevelId { get; set; }

        /// <summary>
        /// Gets or Sets DistributeOn
        /// </summary>
        [JsonProperty(PropertyName = "distributeOn")]
        public DateTime? DistributeOn { get; set; }

        /// <summary>
        /// Gets or Sets TemplateCategoryId
        /// </summary>
        [JsonProperty(PropertyName = "templateCategoryId")]
        public long? TemplateCategoryId { get; set; }

        /// <summary>
        /// Gets or Sets SupportGroupId
        /// </summary>
        [JsonProperty(PropertyName = "supportGroupId")]
        public long? SupportGroupId { get; set; }

        /// <summary>
        /// Gets or Sets SupportGroup
        /// </summary>
        [JsonProperty(PropertyName = "supportGroup")]
        public ZennoVexCommonDtoTicketsSupportGroupDto SupportGroup { get; set; }

        /// <summary>
        /// Gets or Sets HelpTicketIntegrationEnabled
        /// </summary>
        [JsonProperty(PropertyName = "helpTicketIntegrationEnabled")]
        public bool? HelpTicketIntegrationEnabled { get; set; }

        /// <summary>
        /// Gets or Sets WeekSortOrder
        /// </summary>
        [JsonProperty(PropertyName = "weekSortOrder")]
        public int? WeekSortOrder { get; set; }

        /// <summary>
        /// Gets or Sets DistrLocationIds
        /// </summary>
        [JsonProperty(PropertyName = "distrLocationIds")]
        public IList<long?> DistrLocationIds { get; set; }

        /// <summary>
        /// Gets or Sets EstimationModelId
        /// </summary>
        [JsonProperty(PropertyName = "estimationModelId")]
        public long? EstimationModelId { get; set; }

        /// <summary>
        /// Gets or Sets EstimationModel
        /// </summary>
        [JsonProperty(PropertyName = "estimationModel")]
        public ZennoVexCommonDtoEModelDto EstimationModel { get; set; }

        /// <summary>
        /// Gets or Sets EstimationEnabled
        /// </summary>
        [JsonProperty(PropertyName = "estimationEnabled")]
        public bool? EstimationEnabled { get; private set; }

        /// <summary>
        /// Gets or Sets RecurringTaskId
        /// </summary>
        [JsonProperty(PropertyName = "recurringTaskId")]
        public long? RecurringTaskId { get; set; }

        /// <summary>
        /// Gets or Sets MultiLevelTaskId
        /// </summary>
        [JsonProperty(PropertyName = "multiLevelTaskId")]
        public long? MultiLevelTaskId { get; set; }

        /// <summary>
        /// Gets or Sets ParentMultilevelTask
        /// </summary>
        [JsonProperty(PropertyName = "parentMultilevelTask")]
        public ZennoVex2DtoTasksMultiLevelTaskDto ParentMultilevelTask { get; set; }

        /// <summary>
        /// Gets or Sets ParentMultiLevelCorporateTaskId
        /// </summary>
        [JsonProperty(PropertyName = "parentMultiLevelCorporateTaskId")]
        public long? ParentMultiLevelCorporateTaskId { get; set; }

        /// <summary>
        /// Gets or Sets Location
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public ZennoVexCommonLocationsLocationDto Location { get; set; }

        /// <summary>
        /// The primary language for a task translation object.
        /// </summary>
        /// <value>The primary language for a task translation object.</value>
        [JsonProperty(PropertyName = "primaryLanguageIsoCode")]
        public string PrimaryLanguageIsoCode { get; set; }

        /// <summary>
        /// The current status of the translation.
        /// </summary>
        /// <value>The current status of the translation.</value>
        [JsonProperty(PropertyName = "multilingualStatus")]
        public string MultilingualStatus { get; set; }

        /// <summary>
        /// Gets or Sets Languages
        /// </summary>
        [JsonProperty(PropertyName = "languages")]
        public IList<ZennoVexCommonSystemAdminSystemLanguageDto> Languages { get; set; }

        /// <summary>
        /// Gets or Sets Translation
        /// </summary>
        [JsonProperty(PropertyName = "translation")]
        public IDictionary<string, ZennoVexCommonTasksTaskTranslationTaskTranslationDto> Translation { get; set; }

        /// <summary>
        /// Gets or Sets IsCommunication
        /// </summary>
        [JsonProperty(PropertyName = "isCommunication")]
        public bool? IsCommunication { get; set; }

        /// <summary>
        /// Is used to set an internal comment for a task.
        /// </summary>
        /// <value>Is used to set an internal comment for a task.</value>
        [JsonProperty(PropertyName = "internalComment")]
        public string InternalComment { get; set; }

        /// <summary>
        /// A role- and locationbased aggregation of average task and
        /// requirement resolution times.
        /// </summary>
        /// <value>A role- and locationbased aggregation of average task and
        /// requirement resolution times.</value>
        [JsonProperty(PropertyName = "averageData")]
        public ZennoVex2DtoTasksAveragePreDistributedTaskData AverageData { get; set; }

        /// <summary>
        /// If true, the \&quot;validate\&quot; flag should be used for the task
        /// status. 
        /// </summary>
        /// <value>If true, the \&quot;validate\&quot; flag should be used for the task
        /// status. </value>
        [JsonProperty(PropertyName = "validationEnabled")]
        public bool? ValidationEnabled { get; set; }

        /// <summary>
        /// Gets or Sets ValidatorLevel
        /// </summary>
        [JsonProperty(PropertyName = "validatorLevel")]
        public ZennoVexCommonLocationsLevelDto ValidatorLevel { get; set; }

        /// <summary>
        /// Gets or Sets ValidatorRole
        /// </summary>
        [JsonProperty(PropertyName = "validatorRole")]
        public ZennoVexCommonRolesRoleDto ValidatorRole { get; set; }

        /// <summary>
        /// Whether a comment has been read in the current response.
        /// </summary>
        /// <value>Whether a comment has been read in the current response.</value>
        [JsonProperty(PropertyName = "isRead")]
        public bool? IsRead { get; set; }
    }
}
