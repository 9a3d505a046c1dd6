/*
 * Represents a distributed task in API JSON. It holds the title and description; the people
 * involved (creator, completer, assignee, owner); dates; effort and quality figures; attachments,
 * location and role; the parent pre-distributed task; resolution; support-group and ticket links;
 * counts of sub-tasks, requirements, attachments and comments; and optional links to a parent
 * store visit, form section, question and quick walk. It has only a parameterless constructor, so
 * instances are filled through setters or by Newtonsoft deserialization.
 */
using ZennoVex.Services.Api.Models.Common;

using Newtonsoft.Json;

using System;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTasksDistributedTaskModel
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        [JsonProperty(PropertyName = "creator")]
        public ZennoVexApiModelsCommonUserModel Creator { get; set; }

        [JsonProperty(PropertyName = "completedBy")]
        public ZennoVexApiModelsCommonUserModel CompletedBy { get; set; }

        /// <summary>
        /// Completion time is a plain DateTime, unlike the SharedDateDto start and due dates below.
        /// </summary>
        [JsonProperty(PropertyName = "completedAt")]
        public DateTime? CompletedAt { get; set; }

        [JsonProperty(PropertyName = "isToday")]
        public bool? IsToday { get; set; }

        [JsonProperty(PropertyName = "startDate")]
        public SharedDateDto StartDate { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public SharedDateDto DueDate { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "estWorkEffort")]
        public int? EstWorkEffort { get; set; }

        [JsonProperty(PropertyName = "qualityRating")]
        public int? QualityRating { get; set; }

        [JsonProperty(PropertyName = "actualWorkEffort")]
        public int? ActualWorkEffort { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }

        [JsonProperty(PropertyName = "location")]
        public ZennoVexApiModelsLocationModel Location { get; set; }

        [JsonProperty(PropertyName = "assignedUser")]
        public ZennoVexApiModelsCommonUserModel AssignedUser { get; set; }

        [JsonProperty(PropertyName = "parent")]
        public ZennoVexApiModelsTasksPreDistributedTaskModel Parent { get; set; }

        [JsonProperty(PropertyName = "role")]
        public ZennoVexApiModelsCommonRoleModel Role { get; set; }

        [JsonProperty(PropertyName = "resolution")]
        public int? Resolution { get; set; }

        [JsonProperty(PropertyName = "customFormResponseGuid")]
        public string CustomFormResponseGuid { get; set; }

        [JsonProperty(PropertyName = "isOverdue")]
        public bool? IsOverdue { get; set; }

        [JsonProperty(PropertyName = "currentTimeZoneShortName")]
        public string CurrentTimeZoneShortName { get; set; }

        /// <summary>
        /// Action descriptions keyed by string, in the same shape as the rel dictionary on the
        /// sub-task model.
        /// </summary>
        [JsonProperty(PropertyName = "rel")]
        public IDictionary<string, ZennoVexApiModelsCommonActionDescription> Rel { get; set; }

        [JsonProperty(PropertyName = "supportGroupId")]
        public long? SupportGroupId { get; set; }

        [JsonProperty(PropertyName = "ticketId")]
        public long? TicketId { get; set; }

        [JsonProperty(PropertyName = "ticketResponses")]
        public int? TicketResponses { get; set; }

        /// <summary>
        /// A non-nullable int, so an absent distributionScope key deserializes as 0 and cannot be
        /// told apart from an explicit 0.
        /// </summary>
        [JsonProperty(PropertyName = "distributionScope")]
        public int DistributionScope { get; set; }

        [JsonProperty(PropertyName = "resolutionStr")]
        public string ResolutionStr { get; set; }

        [JsonProperty(PropertyName = "isValidated")]
        public bool? IsValidated { get; set; }

        /// <summary>
        /// Typed as object with a private setter. Newtonsoft can still assign it because of
        /// JsonProperty. A JSON object or array arrives as a JToken, and a primitive arrives as a
        /// plain value, so callers must inspect its type at run time.
        /// </summary>
        [JsonProperty(PropertyName = "reviewers")]
        public object Reviewers { get; private set; }

        [JsonProperty(PropertyName = "owner")]
        public ZennoVexApiModelsCommonUserModel Owner { get; set; }

        /// <summary>
        /// These counts are nullable, so null means the key was absent or null in the JSON, not
        /// zero.
        /// </summary>
        [JsonProperty(PropertyName = "openSubTasksCount")]
        public int? OpenSubTasksCount { get; set; }

        [JsonProperty(PropertyName = "uncompleteRequirementsCount")]
        public int? UncompleteRequirementsCount { get; set; }

        [JsonProperty(PropertyName = "attachmentsCount")]
        public int? AttachmentsCount { get; set; }

        [JsonProperty(PropertyName = "commentsCount")]
        public int? CommentsCount { get; set; }

        [JsonProperty(PropertyName = "subTasksCount")]
        public int? SubTasksCount { get; set; }

        [JsonProperty(PropertyName = "requirementsCount")]
        public int? RequirementsCount { get; set; }

        [JsonProperty(PropertyName = "isRead")]
        public bool? IsRead { get; set; }

        /// <summary>
        /// Optional back-links to a parent store visit, and below to a form section, a question and
        /// a quick walk. Each id pairs with the name or title next to it, and nothing here checks
        /// that both are set together.
        /// </summary>
        [JsonProperty(PropertyName = "parentStoreVisitId")]
        public long? ParentStoreVisitId { get; set; }

        [JsonProperty(PropertyName = "parentStoreVisitTitle")]
        public string ParentStoreVisitTitle { get; set; }

        [JsonProperty(PropertyName = "sectionId")]
        public long? SectionId { get; set; }

        [JsonProperty(PropertyName = "sectionName")]
        public string SectionName { get; set; }

        [JsonProperty(PropertyName = "questionId")]
        public long? QuestionId { get; set; }

        [JsonProperty(PropertyName = "questionName")]
        public string QuestionName { get; set; }

        [JsonProperty(PropertyName = "quickWalkId")]
        public long? QuickWalkId { get; set; }

        [JsonProperty(PropertyName = "quickWalkTitle")]
        public string QuickWalkTitle { get; set; }

        /// <summary>
        /// The only constructor, and it does nothing. Every property starts at its default (null,
        /// or 0 for DistributionScope) until it is set.
        /// </summary>
        public ZennoVexApiModelsTasksDistributedTaskModel()
        {
        }
    }
}
