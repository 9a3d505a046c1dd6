/*
 * Carries the locations chosen for distributing a task, each with optional dates, an optional work
 * effort and an exclusion flag, plus an optional list to save under a title.
 */
#nullable enable
using Newtonsoft.Json;
using ZennoVex.Services.Api.Networking;
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class LocationDistributionDto
    {
        [JsonProperty(PropertyName = "saveAsNewDistributionList")]
        public SavedDistributionListDto? SaveAsNewDistributionList { get; set; }

        [JsonProperty(PropertyName = "customDistributionList")]
        public bool CustomDistributionList { get; set; }

        /// <summary>
        /// Neither this member nor TaskDistributionLocationModelDto has JsonProperty, so the JSON
        /// keys are the C# names, matched case-insensitively when reading.
        /// </summary>
        public List<TaskDistributionLocationModelDto>? DistributionLocations { get; set; }
    }

    public class TaskDistributionLocationModelDto
    {
        public long LocationId { get; set; }
        public DateTime? StartDate  { get; set; }
        public DateTime? DueDate  { get; set; }
        public long? EstimatedWorkEffort  { get; set; }
        public bool IsExcluded  { get; set; }
    }
}
