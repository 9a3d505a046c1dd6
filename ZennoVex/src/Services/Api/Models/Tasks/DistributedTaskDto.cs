/*
 * Describes a distributed task as one flat JSON record: text, dates, work effort and quality
 * figures, attachments, assigned and owning users, location, role, ticket links, and counts of
 * subtasks, requirements, attachments and comments. It also names the store visit, section,
 * question and quick walk the task may belong to. Unlike DistributedTask20Dto, it links to its
 * parent through PreDistributedTaskDto and carries start and due dates as SharedDateDto. Every
 * member except DistributionScope is nullable, so absent keys leave null.
 */
#nullable enable
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class DistributedTaskDto
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string? Title { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string? Description { get; set; }

        [JsonProperty(PropertyName = "creator")]
        public UserDto? Creator { get; set; }

        [JsonProperty(PropertyName = "completedBy")]
        public UserDto? CompletedBy { get; set; }

        [JsonProperty(PropertyName = "completedAt")]
        public DateTime? CompletedAt { get; set; }

        [JsonProperty(PropertyName = "isToday")]
        public bool? IsToday { get; set; }

        /// <summary>
        /// The start and due dates are read through SharedDateDto, not as DateTime.
        /// </summary>
        [JsonProperty(PropertyName = "startDate")]
        public SharedDateDto? StartDate { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public SharedDateDto? DueDate { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "estWorkEffort")]
        public int? EstWorkEffort { get; set; }

        [JsonProperty(PropertyName = "qualityRating")]
        public int? QualityRating { get; set; }

        [JsonProperty(PropertyName = "actualWorkEffort")]
        public int? ActualWorkEffort { get; set; }

        [JsonProperty(PropertyName = "attachments")]
        public IList<AttachmentDto>? Attachments { get; set; }

        [JsonProperty(PropertyName = "location")]
        public LocationDto? Location { get; set; }

        [JsonProperty(PropertyName = "assignedUser")]
        public UserDto? AssignedUser { get; set; }

        [JsonProperty(PropertyName = "parent")]
        public PreDistributedTaskDto? Parent { get; set; }

        [JsonProperty(PropertyName = "role")]
        public RoleDto? Role { get; set; }

        /// <summary>
        /// Resolution is read as an int, with a separate string under resolutionStr.
        /// DistributedTask20Dto reads the resolution key as a string instead.
        /// </summary>
        [JsonProperty(PropertyName = "resolution")]
        public int? Resolution { get; set; }

        [JsonProperty(PropertyName = "customFormResponseGuid")]
        public string? CustomFormResponseGuid { get; set; }

        [JsonProperty(PropertyName = "isOverdue")]
        public bool? IsOverdue { get; set; }

        [JsonProperty(PropertyName = "currentTimeZoneShortName")]
        public string? CurrentTimeZoneShortName { get; set; }

        [JsonProperty(PropertyName = "supportGroupId")]
        public long? SupportGroupId { get; set; }

        /// <summary>
        /// TicketId is a long here but an int in DistributedTask20Dto, so a value above
        /// Int32.MaxValue reads here but would fail there.
        /// </summary>
        [JsonProperty(PropertyName = "ticketId")]
        public long? TicketId { get; set; }

        [JsonProperty(PropertyName = "ticketResponses")]
        public int? TicketResponses { get; set; }

        /// <summary>
        /// The one non-nullable member: a missing key gives 0, and a JSON null throws during
        /// reading.
        /// </summary>
        [JsonProperty(PropertyName = "distributionScope")]
        public int DistributionScope { get; set; }

        [JsonProperty(PropertyName = "resolutionStr")]
        public string? ResolutionStr { get; set; }

        [JsonProperty(PropertyName = "isValidated")]
        public bool? IsValidated { get; set; }

        /// <summary>
        /// Because of the JsonProperty attribute, Newtonsoft still fills this private setter, but
        /// other code can only read it. The reviewers key maps to the name Viewers.
        /// </summary>
        [JsonProperty(PropertyName = "reviewers")]
        public IList<UserDto>? Viewers { get; private set; }

        [JsonProperty(PropertyName = "owner")]
        public UserDto? Owner { get; set; }

        /// <summary>
        /// These counts come straight from the JSON, and nothing here derives them from Attachments
        /// or other lists. As a result, they can differ from the lengths of those lists.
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
        /// Parent links come as id and text pairs. QuickWalkId is a long here, while
        /// CorporateTaskDto holds parentQuickWalkId as a string.
        /// </summary>
        [JsonProperty(PropertyName = "parentStoreVisitId")]
        public long? ParentStoreVisitId { get; set; }

        [JsonProperty(PropertyName = "parentStoreVisitTitle")]
        public string? ParentStoreVisitTitle { get; set; }

        [JsonProperty(PropertyName = "sectionId")]
        public long? SectionId { get; set; }

        [JsonProperty(PropertyName = "sectionName")]
        public string? SectionName { get; set; }

        [JsonProperty(PropertyName = "questionId")]
        public long? QuestionId { get; set; }

        [JsonProperty(PropertyName = "questionName")]
        public string? QuestionName { get; set; }

        [JsonProperty(PropertyName = "quickWalkId")]
        public long? QuickWalkId { get; set; }

        [JsonProperty(PropertyName = "quickWalkTitle")]
        public string? QuickWalkTitle { get; set; }
    }
}
