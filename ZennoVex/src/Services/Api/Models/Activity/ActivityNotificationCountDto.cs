/*
 * Holds the unread count from "newCount"; a missing key leaves 0.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Activity
{
    public class ActivityNotificationCountDto
    {
        [JsonProperty(PropertyName = "newCount")]
        public int NewCount { get; set; }
    }
}
