/*
 * Requests a page of follow-up task ids for the given parent ids, paged by Skip and Take; its keys
 * are PascalCase and are written exactly as declared.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class FollowUpTaskIdsSynchronizationRequestDto
    {
        [JsonProperty(PropertyName = "ParentIds")]
        public IEnumerable<long> ParentIds { get; set; }

        [JsonProperty(PropertyName = "Skip")]
        public Int32 Skip { get; set; }

        [JsonProperty(PropertyName = "Take")]
        public Int32 Take { get; set; }
    }
}
