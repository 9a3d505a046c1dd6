/*
 * Defines the JSON shapes for quick tasks, recurring task templates, their recurrence settings,
 * subtasks, requirements, translations and bulk actions, all read and written through
 * Newtonsoft.Json. Each JsonProperty attribute fixes the wire key on its own, so several C# names
 * differ from their keys, and a member without the attribute takes its key from its own name under
 * the serializer's naming settings. RecurringTaskDto is the root of a nested tree: it holds
 * RecurringSettingsDto, which in turn holds one optional settings object per period kind plus
 * start/stop and planning settings, and it also holds lists of subtasks, requirements and role
 * entries and a dictionary of translations. None of the types has logic, so values pass through
 * exactly as deserialized. Nullable members are null when their key is absent, while non-nullable
 * ones fall back to 0 or false.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tasks
{
    /// <summary>
    /// Flat record for one quick task covering assignment, dates, effort, status, location, links
    /// to a visit, walk, section or question, counts and notification flags. Nearly every member is
    /// nullable, so a partial payload leaves each unsent field null; the distribution and notify
    /// members at the end are plain int or bool and read 0 or false instead.
    /// </summary>
    public class QuickTaskDto
    {
        [JsonProperty(PropertyName = "assigned")]
        public UserDto Assigned { get; set; }

        [JsonProperty(PropertyName = "assignedRole")]
        public RoleDto AssignedRole { get; set; }

        /// <summary>
        /// Set independently of Assigned; nothing in this type keeps the two in step.
        /// </summary>
        [JsonProperty(PropertyName = "originalAssigned")]
        public UserDto OriginalAssigned { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// StartDate and DueDate use SharedDateDto, while CreatedAt and UpdatedAt below are
        /// DateTime?, so the JSON for these keys must match that type's shape rather than a plain
        /// date string.
        /// </summary>
        [JsonProperty(PropertyName = "startDate")]
        public SharedDateDto StartDate { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public SharedDateDto DueDate { get; set; }

        /// <summary>
        /// Hours and Minutes are separate nullable keys, so either one can be null while the other
        /// holds a value.
        /// </summary>
        [JsonProperty(PropertyName = "hours")]
        public int? Hours { get; set; }

        [JsonProperty(PropertyName = "minutes")]
        public int? Minutes { get; set; }

        /// <summary>
        /// Priority and Status arrive as numbers, and the text forms PriorityStr, StatusStr and
        /// StatusDB further down are independent properties that nothing here derives from them.
        /// </summary>
        [JsonProperty(PropertyName = "priority")]
        public int? Priority { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int? Status { get; set; }

        /// <summary>
        /// A single string rather than a collection, so the JSON value for tags must be a string.
        /// </summary>
        [JsonProperty(PropertyName = "tags")]
        public string Tags { get; set; }

        [JsonProperty(PropertyName = "isAssignedToMyself")]
        public bool? IsAssignedToMyself { get; set; }

        /// <summary>
        /// Separate from LocationId and LocationName below; these are plain nullable keys and
        /// nothing here requires them to agree.
        /// </summary>
        [JsonProperty(PropertyName = "selectedLocation")]
        public long? SelectedLocation { get; set; }

        /// <summary>
        /// Has no initializer, unlike RecurringTaskDto.Attachments, so it stays null when the key
        /// is absent.
        /// </summary>
        [JsonProperty(PropertyName = "attachments")]
        public IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "creator")]
        public UserDto Creator { get; set; }

        [JsonProperty(PropertyName = "estWorkEfforts")]
        public int? EstWorkEfforts { get; set; }

        [JsonProperty(PropertyName = "priorityStr")]
        public string PriorityStr { get; set; }

        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }

        [JsonProperty(PropertyName = "assignedStr")]
        public string AssignedStr { get; set; }

        [JsonProperty(PropertyName = "originalAssignedStr")]
        public string OriginalAssignedStr { get; set; }

        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; set; }

        [JsonProperty(PropertyName = "statusDB")]
        public string StatusDB { get; set; }

        /// <summary>
        /// Nullable, unlike the distribution notify flags at the end, so null here means the key
        /// was not sent rather than false.
        /// </summary>
        [JsonProperty(PropertyName = "notifyRecieverOnTaskAssigned")]
        public bool? NotifyRecieverOnTaskAssigned { get;  set; }

        [JsonProperty(PropertyName = "notifyCreatorOnTaskCompleted")]
        public bool? NotifyCreatorOnTaskCompleted { get; set; }

        [JsonProperty(PropertyName = "completedBy")]
        public UserDto CompletedBy { get; set; }

        [JsonProperty(PropertyName = "completedAt")]
        public SharedDateDto CompletedAt { get; set; }

        /// <summary>
        /// The property name differs from the wire key parentStoreVisitId, so renaming the property
        /// leaves the JSON unchanged, whereas editing the attribute changes it.
        /// </summary>
        [JsonProperty(PropertyName = "parentStoreVisitId")]
        public long? StoreVisitId { get; set; }

        [JsonProperty(PropertyName = "quickWalkId")]
        public long? QuickWalkId { get; set; }

        [JsonProperty(PropertyName = "quickWalkStatus")]
        public int? QuickWalkStatus { get; set; }

        [JsonProperty(PropertyName = "storeVisitName")]
        public string StoreVisitName { get; set; }
        
        [JsonProperty(PropertyName = "sectionId")]
        public long? SectionId { get; set; }
        
        [JsonProperty(PropertyName = "sectionName")]
        public string SectionName { get; set; }

        [JsonProperty(PropertyName = "questionId")]
        public long? QuestionId { get; set; }

        [JsonProperty(PropertyName = "questionName")]
        public string QuestionName { get; set; }

        /// <summary>
        /// Both counts are carried as sent, and nothing here ties AttachmentsCount to the length of
        /// Attachments.
        /// </summary>
        [JsonProperty(PropertyName = "attachmentsCount")]
        public int? AttachmentsCount { get; set; }

        [JsonProperty(PropertyName = "commentsCount")]
        public int? CommentsCount { get; set; }

        [JsonProperty(PropertyName = "isRead")]
        public bool? IsRead { get; set; }

        [JsonProperty(PropertyName = "isStoreVisitTask")]
        public bool? IsStoreVisitTask { get; set; }

        [JsonProperty(PropertyName = "isQuickWalkTask")]
        public bool? IsQuickWalkTask { get; set; }

        [JsonProperty(PropertyName = "quickWalkName")]
        public string QuickWalkName { get; set; }

        /// <summary>
        /// Held as a string rather than a Guid, so its format is not checked during
        /// deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }

        [JsonProperty(PropertyName = "preDistributedTaskId")]
        public string PreDistributedTaskId { get; set; }

        /// <summary>
        /// Non-nullable, so a payload without distributionTaskStatus yields 0, and 0 cannot be told
        /// apart from an absent key.
        /// </summary>
        [JsonProperty(PropertyName = "distributionTaskStatus")]
        public int DistributionTaskStatus { get; set; }

        /// <summary>
        /// AutoNudge reads false when missing, while AutoNudgeDays stays null, and the pair is not
        /// cross-checked here, so AutoNudge can be true with no day count.
        /// </summary>
        [JsonProperty(PropertyName = "autoNudge")]
        public bool AutoNudge { get; set; }

        [JsonProperty(PropertyName = "autoNudgeDays")]
        public long? AutoNudgeDays { get; set; }

        /// <summary>
        /// Like AutoNudge, these three flags are plain bool, so a missing key reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "notifyOwnerIfOverdue")]
        public bool NotifyOwnerIfOverdue { get; set; }

        [JsonProperty(PropertyName = "notifyOwnerOnDistribution")]
        public bool NotifyOwnerOnDistribution { get; set; }

        [JsonProperty(PropertyName = "notifyReceiverOnDistribution")]
        public bool NotifyReceiverOnDistribution { get; set; }
    }

    /// <summary>
    /// Groups one recurrence rule: a numeric Frequency, one optional object per period kind,
    /// start/stop and planning settings, and the next due date in two forms. Every sub-object is a
    /// reference type with no initializer, so any object not present in the JSON stays null and has
    /// to be null-checked before use.
    /// </summary>
    public class RecurringSettingsDto
    {
        /// <summary>
        /// Nothing in this type enforces that only the sub-object matching this number is filled
        /// in; Daily, Weekly, Monthly and Yearly can all be set or all be null.
        /// </summary>
        [JsonProperty(PropertyName = "frequency")]
        public int? Frequency { get; set; }

        [JsonProperty(PropertyName = "startStopSettings")]
        public StartStopSettingsDto StartStopSettings { get; set; }

        [JsonProperty(PropertyName = "daily")]
        public RecurringDailySettingsDto Daily { get; set; }

        [JsonProperty(PropertyName = "weekly")]
        public RecurringWeeklySettingsDto Weekly { get; set; }

        [JsonProperty(PropertyName = "monthly")]
        public RecurringMonthlySettingsDto Monthly { get; set; }

        [JsonProperty(PropertyName = "yearly")]
        public RecurringYearlySettingsDto Yearly { get; set; }

        [JsonProperty(PropertyName = "planning")]
        public RecurringPlanningSettingsDto Planning { get; set; }

        [JsonProperty(PropertyName = "nextDueDate")]
        public DateTime? NextDueDate { get; set; }

        /// <summary>
        /// The property is named NextDueDateShare, but the key is nextDueDateShared, and it is set
        /// independently of NextDueDate above.
        /// </summary>
        [JsonProperty(PropertyName = "nextDueDateShared")]
        public SharedDateDto NextDueDateShare { get; set; }
    }

    public class RecurringDailySettingsDto
    {
        /// <summary>
        /// Every is a non-nullable int here and in the weekly, monthly and yearly types, so a sent
        /// object without the key reads 0.
        /// </summary>
        [JsonProperty(PropertyName = "every")]
        public int Every { get; set; }
    }

    public class RecurringWeeklySettingsDto
    {
        [JsonProperty(PropertyName = "every")]
        public int Every { get; set; }

        /// <summary>
        /// A list of plain ints with no initializer: an absent key leaves it null, and an empty
        /// JSON array gives an empty list.
        /// </summary>
        [JsonProperty(PropertyName = "on")]
        public List<int> On { get; set; }
    }

    public class RecurringMonthlySettingsDto
    {
        [JsonProperty(PropertyName = "every")]
        public int Every { get; set; }

        [JsonProperty(PropertyName = "on")]
        public List<RecurringMonthlyRepeatSettingsDto> On { get; set; }
    }

    /// <summary>
    /// MonthDay always has a value, 0 if missing, while WeekDay stays null unless it is sent.
    /// </summary>
    public class RecurringMonthlyRepeatSettingsDto
    {
        [JsonProperty(PropertyName = "monthDay")]
        public int MonthDay { get; set; }

        [JsonProperty(PropertyName = "weekDay")]
        public int? WeekDay { get; set; }
    }

    public class RecurringYearlySettingsDto
    {
        [JsonProperty(PropertyName = "every")]
        public int Every { get; set; }

        [JsonProperty(PropertyName = "on")]
        public List<RecurringYearlyRepeatSettingsDto> On { get; set; }
    }

    /// <summary>
    /// Adds Month to the monthly entry shape; Month and MonthDay read 0 when missing, and WeekDay
    /// reads null.
    /// </summary>
    public class RecurringYearlyRepeatSettingsDto
    {
        [JsonProperty(PropertyName = "month")]
        public int Month { get; set; }

        [JsonProperty(PropertyName = "monthDay")]
        public int MonthDay { get; set; }

        [JsonProperty(PropertyName = "weekDay")]
        public int? WeekDay { get; set; }
    }

    /// <summary>
    /// Every member is nullable, so an omitted setting is distinguishable from an explicit 0.
    /// </summary>
    public class StartStopSettingsDto
    {
        [JsonProperty(PropertyName = "startBeforeDueDateDays")]
        public int? StartBeforeDueDateDays { get; set; }

        [JsonProperty(PropertyName = "distributionBeforeDays")]
        public int? DistributionBeforeDays { get; set; }

        [JsonProperty(PropertyName = "distributionDateFrequency")]
        public int? DistributionDateFrequency { get; set; }

        [JsonProperty(PropertyName = "distributionDateBeforeDate")]
        public int? DistributionDateBeforeDate { get; set; }

        /// <summary>
        /// Stop, AfterTimes, OnDateShared and OnDate are independent nullable members, and no check
        /// here ties them together.
        /// </summary>
        [JsonProperty(PropertyName = "stop")]
        public int? Stop { get; set; }

        [JsonProperty(PropertyName = "afterTimes")]
        public int? AfterTimes { get; set; }

        /// <summary>
        /// Carries the same kind of date pairing as NextDueDate and NextDueDateShare: one
        /// SharedDateDto and one DateTime?, each under its own key.
        /// </summary>
        [JsonProperty(PropertyName = "onDateShared")]
        public SharedDateDto OnDateShared { get; set; }

        [JsonProperty(PropertyName = "onDate")]
        public DateTime? OnDate { get; set; }
    }

    public class RecurringPlanningSettingsDto
    {
        [JsonProperty(PropertyName = "scheduleDistributionNumber")]
        public int ScheduleDistributionNumber { get; set; }
    }

    /// <summary>
    /// Wraps a list of entries, each with three optional dates; Newtonsoft keeps the order of the
    /// JSON array, and an absent key leaves the list null.
    /// </summary>
    public class RecurringScheduleDto
    {
        [JsonProperty(PropertyName = "scheduledEntries")]
        public IList<ScheduledEntryDto> ScheduledEntries { get; set; }
    }

    public class ScheduledEntryDto
    {
        [JsonProperty(PropertyName = "distributeOn")]
        public DateTime? DistributeOn { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public DateTime? DueDate { get; set; }

        [JsonProperty(PropertyName = "startDate")]
        public DateTime? StartDate { get; set; }
    }

    /// <summary>
    /// Shape of one subtask in a recurring template; the property Title reads the JSON key name,
    /// not title.
    /// </summary>
    public class RecurringSubtaskDto
    {
        [JsonProperty(PropertyName = "name")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "startDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public DateTime? DueDate { get; set; }
        
        /// <summary>
        /// Despite its name, this is a string read from the key priority, so a numeric JSON
        /// priority arrives as text, for example 2 becomes "2".
        /// </summary>
        [JsonProperty(PropertyName = "priority")]
        public string PriorityInt { get; set; }

        [JsonProperty(PropertyName = "isValid")]
        public bool? IsValid { get; set; }

        /// <summary>
        /// Reads the key estWorkEffort and is carried alongside EstHrs and EstMins, which are
        /// separate keys that nothing here combines.
        /// </summary>
        [JsonProperty(PropertyName = "estWorkEffort")]
        public int? EstimatedWorkEffort { get; set; }

        [JsonProperty(PropertyName = "estHrs")]
        public int? EstHrs { get; set; }

        [JsonProperty(PropertyName = "estMins")]
        public int? EstMins { get; set; }

        [JsonProperty(PropertyName = "role")]
        public RoleDto Role { get; set; }
    }

    /// <summary>
    /// Full recurring task template: owner, distribution targets (roles, level, department,
    /// included and excluded locations, saved list), subtasks, requirements, recurrence settings
    /// and translations. Only Attachments has an initializer, so every other collection and object
    /// stays null unless the JSON supplies it.
    /// </summary>
    public class RecurringTaskDto
        {   
            /// <summary>
            /// Starts as an empty list, so a payload without the key still yields a non-null list;
            /// Newtonsoft's default object-creation handling adds deserialized items to this
            /// existing list.
            /// </summary>
            [JsonProperty(PropertyName = "attachments")]
            public List<AttachmentDto> Attachments { get; set; } = new List<AttachmentDto>();
    
            [JsonProperty(PropertyName = "id")] 
            public long? Id { get; set; }
    
            [JsonProperty(PropertyName = "createdAt")]
            public DateTime? CreatedAt { get; set; }
    
            [JsonProperty(PropertyName = "creator")]
            public UserDto Creator { get; set; }
    
            [JsonProperty(PropertyName = "description")]
            public string Description { get; set; }
    
            [JsonProperty(PropertyName = "distributionListType")]
            public int? DistributionListType { get; set; }
    
            [JsonProperty(PropertyName = "distributionScope")]
            public int? DistributionScope { get; set; }
    
            [JsonProperty(PropertyName = "estWorkEffort")]
            public long? EstWorkEffort { get; set; }
    
            /// <summary>
            /// These keys are notifyOwnerOnDistibution and notifyRecieverOnDistibution, which
            /// differ from the QuickTaskDto keys for the same-named properties, so the two types do
            /// not share these JSON keys.
            /// </summary>
            [JsonProperty(PropertyName = "notifyOwnerOnDistibution")]
            public bool NotifyOwnerOnDistribution { get; set; }
    
            [JsonProperty(PropertyName = "notifyRecieverOnDistibution")]
            public bool NotifyReceiverOnDistribution { get; set; }
    
            [JsonProperty(PropertyName = "priority")]
            public int? Priority { get; set; }
    
            [JsonProperty(PropertyName = "status")]
            public int? Status { get; set; }
    
            [JsonProperty(PropertyName = "updatedAt")]
            public DateTime? UpdatedAt { get; set; }
    
            [JsonProperty(PropertyName = "type")]
            public TaskCategoryDto Type { get; set; }
    
            [JsonProperty(PropertyName = "role")]
            public RoleDto Role { get; set; }

            /// <summary>
            /// Carried alongside the single Role above, and nothing here keeps the two consistent.
            /// </summary>
            [JsonProperty(PropertyName = "roles")]
            public List<ShortRoleDepartmentRecurringDto> Roles { get; set; }
    
            [JsonProperty(PropertyName = "level")]
            public LevelDto Level { get; set; }
    
            [JsonProperty(PropertyName = "department")]
            public CorporateDepartmentDto Department { get; set; }
    
            [JsonProperty(PropertyName = "name")]
            public string Name { get; set; }
    
            [JsonProperty(PropertyName = "owner")]
            public UserDto Owner { get; set; }
    
            /// <summary>
            /// Declared as IEnumerable, so Newtonsoft supplies a new list when reading, but callers
            /// see it as read-only through this type.
            /// </summary>
            [JsonProperty(PropertyName = "exclDistrLocations")]
            public IEnumerable<LocationDto> ExclDistrLocations { get; set; }
    
            [JsonProperty(PropertyName = "inclDistrLocations")]
            public IEnumerable<LocationDto> InclDistrLocations { get; set; }
    
            [JsonProperty(PropertyName = "savedDistrList")]
            public SavedDistributionDto SavedDistrList { get; set; }
    
            [JsonProperty(PropertyName = "subTasks")]
            public List<RecurringSubtaskDto> SubTasks { get; set; }
    
            /// <summary>
            /// Sent as its own key and not computed from SubTasks.
            /// </summary>
            [JsonProperty(PropertyName = "subTasksCount")]
            public long? SubTasksCount { get; set; }
    
            [JsonProperty(PropertyName = "requirements")]
            public IEnumerable<RecurringTaskRequirementDto> Requirements { get; set; }
    
            [JsonProperty(PropertyName = "supportGroupId")]
            public long? SupportGroupId { get; set; }

            [JsonProperty(PropertyName = "recurringSettings")]
            public RecurringSettingsDto RecurringSettings { get; set; }

            /// <summary>
            /// NextDueDate and Frequency also exist inside RecurringSettings; these top-level
            /// copies are separate members and are not synchronized here.
            /// </summary>
            [JsonProperty(PropertyName = "nextProcessingDate")]
            public DateTime? NextProcessingDate { get; set; }

            [JsonProperty(PropertyName = "nextDueDate")]
            public DateTime? NextDueDate { get; set; }

            [JsonProperty(PropertyName = "frequency")]
            public int? Frequency { get; set; }

            [JsonProperty(PropertyName = "location")]
            public LocationDto Location { get; set; }

            [JsonProperty(PropertyName = "internalComment")]
            public string InternalComment { get; set; }

            [JsonProperty(PropertyName = "primaryLanguageIsoCode")]
            public string PrimaryLanguageIsoCode { get; set; }

            [JsonProperty(PropertyName = "uniqueGuid")]
            public string UniqueGuid { get; set; }

            [JsonProperty(PropertyName = "languages")]
            public List<Models.UserProfiles.LanguageDto> Languages { get; set; }

            /// <summary>
            /// The property is plural, but the key is translation, and Newtonsoft reads a JSON
            /// object whose property names become the dictionary's string keys.
            /// </summary>
            [JsonProperty(PropertyName = "translation")]
            public Dictionary<string, RecurringTranslationDto> Translations { get; set; }

        }

    /// <summary>
    /// Id reads the key roleId and DepartmentId reads distrDepartmentId, while Role and Levels have
    /// no attribute, so their keys follow the member names under the serializer's naming settings.
    /// </summary>
    public class ShortRoleDepartmentRecurringDto
    {
        [JsonProperty(PropertyName = "roleId")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "levelId")]
        public long? LevelId { get; set; }

        [JsonProperty(PropertyName = "distrDepartmentId")]
        public long? DepartmentId { get; set; }
        
        public RoleInfoModel Role { get; set; }

        [JsonProperty(PropertyName = "distrDepartment")]
        public DepartmentInfoModelDto Department { get; set; }
        
        public LevelShortDto Levels { get; set; }
    }

    public class SavedDistributionDto
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }
        
        /// <summary>
        /// Has no attribute, so its key comes from the member name under the serializer's naming
        /// settings.
        /// </summary>
        public string Name { get; set; }
    }

    /// <summary>
    /// One translation bundle for a task; the SubTasks entries carry only a title and description,
    /// with no id of their own.
    /// </summary>
    public class RecurringTranslationDto
    {
        [JsonProperty(PropertyName = "task")]
        public RecurringTaskTranslationDto Task { get; set; }

        [JsonProperty(PropertyName = "subTasks")]
        public IList<RecurringTaskTranslationDto> SubTasks { get; set; }

        [JsonProperty(PropertyName = "requirements")]
        public List<RecurringTaskRequirementTranslationDto> Requirements { get; set; }
    }

    /// <summary>
    /// Has no JsonProperty attributes, so every key follows its member name. By default, Newtonsoft
    /// reads the Type enum from either a number or the member's name string.
    /// </summary>
    public class RecurringTaskRequirementTranslationDto
    {
        public long Id { get; set; }

        public ZennoVex.Services.App.Models.Tasks.Requirements.RequirementType Type { get; set; }

        public string Title { get; set; }

        public long? Title_Translation_Id { get; set; }
    }

    public class RecurringTaskRequirementDto
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Type is a string here, whereas RecurringTaskRequirementTranslationDto uses the
        /// RequirementType enum for the same idea.
        /// </summary>
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        [JsonProperty(PropertyName = "cf_guid")]
        public string CfGuid { get; set; }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Status, IsValid and IsOptional are non-nullable, so absent keys read 0 or false;
        /// IsOptional maps to the key optional and CfGuid to cf_guid.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public int Status { get; set; }

        [JsonProperty(PropertyName = "files")]
        public IList<SelnerioAttachmentDto> Files { get; set; }

        [JsonProperty(PropertyName = "isEditing")]
        public bool? IsEditing { get; set; }

        [JsonProperty(PropertyName = "isValid")]
        public bool IsValid { get; set; }

        [JsonProperty(PropertyName = "optional")]
        public bool IsOptional { get; set; }

        [JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        [JsonProperty(PropertyName = "addedTime")]
        public int? AddedTime { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "entriesCount")]
        public int? EntriesCount { get; set; }
    }

    public class RecurringTaskTranslationDto
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
    }

    /// <summary>
    /// Has no attributes, so the keys follow the member names. Action and TaskType are free
    /// strings, and an absent TaskIds leaves the array null.
    /// </summary>
    public class RecurringTaskBulkActionRequest
    {
        public string Action { get; set; }
        public string TaskType { get; set; }
        public long[] TaskIds { get; set; }
    }
}
