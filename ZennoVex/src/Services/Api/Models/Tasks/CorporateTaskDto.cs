/*
 * Describes a corporate task as JSON for Newtonsoft.Json: its scheduling, distribution,
 * notification, language and requirement settings, and the store visit, quick walk, section and
 * question it may link to. CorporateTaskDtoFull and CorporateTaskDtoShort derive from it and add
 * people, roles and department, the first as nested objects and the second as ids. Most members
 * are nullable, so a key missing from the JSON leaves null, while the few plain bool members fall
 * back to false.
 */
#nullable enable
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ZennoVex.Services.Api.Networking;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class CorporateTaskDto
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string? Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string? Description { get; set; }

        [JsonProperty(PropertyName = "status")]
        public int? Status { get; set; }

        [JsonProperty(PropertyName = "parentStoreVisitId")]
        public long? ParentStoreVisitId { get; set; }

        [JsonProperty(PropertyName = "attachmentsGroupGuid")]
        public string? AttachmentsGroupGuid { get; set; }

        [JsonProperty(PropertyName = "internalComment")]
        public string? InternalComment { get; set; }

        [JsonProperty(PropertyName = "priority")]
        public string? Priority { get; set; }

        /// <summary>
        /// Only dueDate, startDate and distributionDate go through FaultTolerantDateTimeConverter;
        /// distributeOn, createdAt and CompletionDate use Newtonsoft's default DateTime handling.
        /// </summary>
        [JsonProperty(PropertyName = "dueDate"), JsonConverter(typeof(FaultTolerantDateTimeConverter))]
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// The due time is held apart from DueDate as a TimeSpan read with the default handling, so
        /// the JSON must hold a form TimeSpan parsing accepts, such as 17:30:00.
        /// </summary>
        [JsonProperty(PropertyName = "dueTime")]
        public TimeSpan? DueTime { get; set; }

        [JsonProperty(PropertyName = "startDate"), JsonConverter(typeof(FaultTolerantDateTimeConverter))]
        public DateTime? StartDate { get; set; }

        [JsonProperty(PropertyName = "distributeOn")]
        public DateTime? DistributeOn { get; set; }

        [JsonProperty(PropertyName = "distributionDate"), JsonConverter(typeof(FaultTolerantDateTimeConverter))]
        public DateTime? DistributionDate { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        /// <summary>
        /// The element type is long?, so the list may contain null entries.
        /// </summary>
        [JsonProperty(PropertyName = "languages")]
        public IList<long?>? Languages { get; set; }

        [JsonProperty(PropertyName = "primaryLanguageId")]
        public long? PrimaryLanguageId { get; set; }

        /// <summary>
        /// Each entry maps a string key to one AdvancedTaskTranslationDto with its own title,
        /// description and requirement settings.
        /// </summary>
        [JsonProperty(PropertyName = "translations")]
        public Dictionary<string, AdvancedTaskTranslationDto>? Translations { get; set; }

        [JsonProperty(PropertyName = "distributionTarget")]
        public string? DistributionTarget { get; set; }

        [JsonProperty(PropertyName = "distributionType")]
        public string? DistributionType { get; set; }

        [JsonProperty(PropertyName = "distributeToSomeLocations")]
        public LocationDistributionDto? DistributeToSomeLocations { get; set; }

        /// <summary>
        /// Plain bool, unlike the nullable flags around it: a missing key reads as false, and a
        /// JSON null makes Newtonsoft throw instead of setting a value.
        /// </summary>
        [JsonProperty(PropertyName = "completeSubtasksSequentially")]
        public bool CompleteSubtasksSequentially { get; set; }

        [JsonProperty(PropertyName = "canBeCompletedBeforeStartDate")]
        public bool? CanBeCompletedBeforeStartDate { get; set; }

        /// <summary>
        /// The key is PascalCase, unlike the camelCase keys around it. Writing uses that casing,
        /// and reading also accepts completionDate because Newtonsoft falls back to a
        /// case-insensitive match.
        /// </summary>
        [JsonProperty(PropertyName = "CompletionDate")]
        public DateTime? CompletionDate { get; set; }

        [JsonProperty(PropertyName = "notifyOwnerOfDistribution")]
        public bool? NotifyOwnerOfDistribution { get; set; }

        [JsonProperty(PropertyName = "notifyOwnerOfOverdue")]
        public bool? NotifyOwnerOfOverdue { get; set; }

        [JsonProperty(PropertyName = "nudgeReceiversDaysBeforeDueDate")]
        public int? NudgeReceiversDaysBeforeDueDate { get; set; }

        [JsonProperty(PropertyName = "notifyReceiversOfDistribution")]
        public bool? NotifyReceiversOfDistribution { get; set; }

        [JsonProperty(PropertyName = "notifyReceiversOfAssignment")]
        public bool? NotifyReceiversOfAssignment { get; set; }

        [JsonProperty(PropertyName = "notifyCreatorOfCompletion")]
        public bool? NotifyCreatorOfCompletion { get; set; }

        [JsonProperty(PropertyName = "sectionId")]
        public long? SectionId { get; set; }

        /// <summary>
        /// Like CompleteSubtasksSequentially, IsOverdue and IsQuickTask are plain bools, so they
        /// read false when their key is absent.
        /// </summary>
        [JsonProperty(PropertyName = "isOverdue")]
        public bool IsOverdue { get; set; }

        [JsonProperty(PropertyName = "isQuickTask")]
        public bool IsQuickTask { get; set; }

        [JsonProperty(PropertyName = "subtasks")]
        public List<SubtaskDto>? Subtasks { get; set; }

        /// <summary>
        /// These are the same four requirement slots, with the same PascalCase keys, as in
        /// AdvancedTaskTranslationDto. Here they sit on the task itself, beside the copies in each
        /// Translations entry.
        /// </summary>
        [JsonProperty(PropertyName = "CustomFormRequirement")]
        public RequirementDtoShort? CustomFormRequirement { get; set; }

        [JsonProperty(PropertyName = "FileUploadRequirement")]
        public RequirementDtoShort? FileUploadRequirement { get; set; }

        [JsonProperty(PropertyName = "QualityRatingRequirement")]
        public RequirementDtoShort? QualityRatingRequirement { get; set; }

        [JsonProperty(PropertyName = "WorkEffortRequirement")]
        public RequirementDtoShort? WorkEffortRequirement { get; set; }

        /// <summary>
        /// The quick walk id is a string, while the other parent ids in this class are long.
        /// </summary>
        [JsonProperty(PropertyName = "parentQuickWalkId")]
        public string? ParentQuickWalkId { get; set; }

        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "estimatedWorkEffort")]
        public int? EstimatedWorkEffort { get; set; }

        [JsonProperty(PropertyName = "parentQuickWalkName")]
        public string? ParentQuickWalkName { get; set; }

        [JsonProperty(PropertyName = "questionName")]
        public string? QuestionName { get; set; }

        [JsonProperty(PropertyName = "sectionName")]
        public string? SectionName { get; set; }

        [JsonProperty(PropertyName = "parentStoreVisitName")]
        public string? ParentStoreVisitName { get; set; }

        [JsonProperty(PropertyName = "questionId")]
        public long? QuestionId { get; set; }

        [JsonProperty(PropertyName = "supportGroupId")]
        public long? SupportGroupId { get; set; }

        /// <summary>
        /// Nested validation settings with level, role, due date and message; null when the key is
        /// missing.
        /// </summary>
        [JsonProperty(PropertyName = "taskValidation")]
        public TaskValidationDto? TaskValidation { get; set; }
    }
}
