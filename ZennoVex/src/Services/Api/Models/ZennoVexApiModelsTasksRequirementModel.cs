/*
 * Describes one task requirement as JSON, with its status, attached files, validity and progress.
 * Its only constructor takes the fields as optional arguments. With no parameterless constructor,
 * both new instances and Newtonsoft.Json deserialization go through it. IsOptional is the one JSON
 * field the constructor does not take.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTasksRequirementModel
    {
        /// <summary>
        /// isValid defaults to true, so a call with no arguments yields a valid requirement with
        /// Status 0 and IsOptional false, while every reference and nullable stays null.
        /// </summary>
        public ZennoVexApiModelsTasksRequirementModel(string title = default, string type = default, string cfGuid = default, long? id = default, int status = default, IList<SelnerioAttachmentDto> files = default, bool? isEditing = default, bool isValid = true, string comment = default, int? addedTime = default, DateTime? updatedAt = default, double? percentComplete = default, int? entriesCount = default)
        {
            Title = title;
            Type = type;
            CfGuid = cfGuid;
            Id = id;
            Status = status;
            Files = files;
            IsEditing = isEditing;
            IsValid = isValid;
            Comment = comment;
            AddedTime = addedTime;
            UpdatedAt = updatedAt;
            PercentComplete = percentComplete;
            EntriesCount = entriesCount;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// The JSON name cf_guid is snake_case, unlike the camelCase names around it; changing it
        /// changes the wire format.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "cf_guid")]
        public string CfGuid { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Status is a non-nullable int, so a missing value reads as 0.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "status")]
        public int Status { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "files")]
        public IList<SelnerioAttachmentDto> Files { get; set; }
        [Newtonsoft.Json.JsonProperty(PropertyName = "isEditing")]
        public bool? IsEditing { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "isValid")]
        public bool IsValid { get; set; }

        /// <summary>
        /// The C# name IsOptional maps to the JSON name "optional". Because no constructor
        /// parameter sets it, it is filled only through its setter after construction.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "optional")]
        public bool IsOptional { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "comment")]
        public string Comment { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "addedTime")]
        public int? AddedTime { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "entriesCount")]
        public int? EntriesCount { get; set; }
    }
}
