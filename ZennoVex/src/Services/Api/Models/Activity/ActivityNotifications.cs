/*
 * Page of activity entries under "notifications", plus an untyped "additional" value that
 * Newtonsoft fills with whatever JSON token it finds.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Activity
{
    public class ActivityNotifications
    {
        [JsonProperty(PropertyName = "notifications")]
        public IList<ActivityItemDto> ActivityItems { get; set; }

        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
