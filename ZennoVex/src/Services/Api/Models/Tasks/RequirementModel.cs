/*
 * Flat JSON model of one requirement as distributed to a location. It holds the requirement,
 * distributed task and location ids, the location's short and full names, and the title. It also
 * carries numeric status and resolution codes, an assignee, and completion details.
 */
using Newtonsoft.Json;
using System;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class RequirementModel
    {
        [JsonProperty(PropertyName = "requirementId")]
        public long RequirementId { get; set; }

        [JsonProperty(PropertyName = "distributedTaskId")]
        public long DistributedTaskId { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public long LocationId { get; set; }

        [JsonProperty(PropertyName = "locationShortName")]
        public string LocationShortName { get; set; }

        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }

        /// <summary>
        /// A plain string here, unlike GallerySurveyResultItemDto.CompletedBy, which is a
        /// GalleryUsedDto.
        /// </summary>
        [JsonProperty(PropertyName = "completedBy")]
        public string CompletedBy { get; set; }

        /// <summary>
        /// Nullable, so a missing or null "completedAt" leaves it null rather than failing to bind
        /// to a plain DateTime.
        /// </summary>
        [JsonProperty(PropertyName = "completedAt")]
        public DateTime? CompletedAt { get; set; }

        [JsonProperty(PropertyName = "requirementTitle")]
        public string RequirementTitle { get; set; }

        [JsonProperty(PropertyName = "requirementStatus")]
        public long RequirementStatus { get; set; }

        [JsonProperty(PropertyName = "distributedToIndividuals")]
        public bool DistributedToIndividuals { get; set; }

        [JsonProperty(PropertyName = "assignedTo")]
        public string AssignedTo { get; set; }

        [JsonProperty(PropertyName = "resolution")]
        public long Resolution { get; set; }
    }
}
