/*
 * Describes a quick walk for JSON exchange, with a camel-case key set on every property. It is
 * marked Obsolete, so the compiler warns wherever it is still referenced. Its task list uses
 * QuickTaskDto rather than QuickTaskDto2.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.Tasks;

namespace ZennoVex.Services.Api.Models.QuickWalks
{
    [Obsolete]
    public class QuickWalkDto
    {
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "dueDate")]
        public SharedDateDto DueDate { get; set; }
        /// <summary>
        /// Status is a nullable number, and StatusStr below is a separate text form; this class
        /// does not derive one from the other.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public int? Status { get; set; }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [JsonProperty(PropertyName = "submittedOn")]
        public DateTime? SubmittedOn { get; set; }
        [JsonProperty(PropertyName = "creator")]
        public UserDto Creator { get; set; }
        [JsonProperty(PropertyName = "locationName")]
        public string LocationName { get; set; }
        /// <summary>
        /// SelectedLocation holds only an id, while Location below holds a full LocationDto and
        /// LocationName a display string.
        /// </summary>
        [JsonProperty(PropertyName = "selectedLocation")]
        public long? SelectedLocation { get; set; }
        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; set; }
        [JsonProperty(PropertyName = "quickTasks")]
        public IList<QuickTaskDto> QuickTasks { get; set; }

        /// <summary>
        /// QuickTasksCount is set independently of QuickTasks, so it can hold a count even when the
        /// list is null.
        /// </summary>
        [JsonProperty(PropertyName = "quickTasksCount")]
        public long? QuickTasksCount { get; set; }
        [JsonProperty(PropertyName = "location")]
        public LocationDto Location { get; set; }
        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }
    }
}
