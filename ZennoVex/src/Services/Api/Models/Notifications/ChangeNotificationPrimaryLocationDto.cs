/*
 * Request body carrying one location id, sent as the JSON string field "id".
 */
using System;
namespace ZennoVex.Services.Api.Models.Notifications
{
    using Newtonsoft.Json;

    public class ChangeNotificationPrimaryLocationDto
    {
        /// <summary>
        /// Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public String Id { get; set; }
    }
}
