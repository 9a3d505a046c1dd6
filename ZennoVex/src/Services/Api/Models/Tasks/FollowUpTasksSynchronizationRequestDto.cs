/*
 * Requests follow-up tasks for the given parent ids, capped by Take, with an UpdatedSince
 * timestamp that may be null, unlike the non-nullable Take.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    public class FollowUpTasksSynchronizationRequestDto
    {
        [JsonProperty(PropertyName = "ParentIds")]
        public IEnumerable<long> ParentIds { get; set; }

        [JsonProperty(PropertyName = "UpdatedSince")]
        public DateTimeOffset? UpdatedSince { get; set; }

        [JsonProperty(PropertyName = "Take")]
        public Int32 Take { get; set; }
    }
}
