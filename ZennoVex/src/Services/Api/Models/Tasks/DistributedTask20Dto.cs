/*
 * Describes one distributed copy of a corporate task as JSON: its resolution, overdue flag,
 * comment count, location, the users involved, its requirement entries and the full parent
 * CorporateTaskDtoFull, which can nest further objects. IsOverdue and CommentsCount are plain
 * value types, so a missing key gives false or 0.
 */
#nullable enable
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class DistributedTask20Dto
    {
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Resolution is a string here, whereas DistributedTaskDto reads the same key as an int.
        /// </summary>
        [JsonProperty(PropertyName = "resolution")]
        public string? Resolution { get; set; }

        [JsonProperty(PropertyName = "isOverdue")]
        public bool IsOverdue { get; set; }

        [JsonProperty(PropertyName = "commentsCount")]
        public int CommentsCount { get; set; }

        [JsonProperty(PropertyName = "completionDate")]
        public DateTime? CompletionDate { get; set; }

        [JsonProperty(PropertyName = "location")]
        public LocationDto? Location { get; set; }

        [JsonProperty(PropertyName = "originalUser")]
        public UserDto? OriginalUser { get; set; }

        [JsonProperty(PropertyName = "currentUser")]
        public UserDto? CurrentUser { get; set; }

        [JsonProperty(PropertyName = "requirements")]
        public IList<RequirementDto>? Requirements { get; set; }

        [JsonProperty(PropertyName = "parentCorporateTask")]
        public CorporateTaskDtoFull? ParentCorporateTask { get; set; }

        [JsonProperty(PropertyName = "completedByUser")]
        public UserDto? CompletedByUser { get; set; }

        /// <summary>
        /// The C# name Viewers maps to the taskViewers key.
        /// </summary>
        [JsonProperty(PropertyName = "taskViewers")]
        public IList<UserDto>? Viewers { get; set; }

        [JsonProperty(PropertyName = "ticketId")]
        public int? TicketId { get; set; }

        [JsonProperty(PropertyName = "customFormResponseGuid")]
        public string? CustomFormResponseGuid { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// This is the only PascalCase key in the class, and writing keeps that casing.
        /// </summary>
        [JsonProperty(PropertyName = "DistrDepartmentId")]
        public long? DistrDepartmentId { get; set; }
    }
}
