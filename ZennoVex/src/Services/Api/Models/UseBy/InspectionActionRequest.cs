/*
 * Request body naming an action, with an optional new use-by date.
 */
using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class InspectionActionRequest
    {
        [JsonProperty(PropertyName = "action")]
        public string Action { get; set; }

        [JsonProperty(PropertyName = "newUseByDate")]
        public DateTime? NewUseByDate { get; set; }

        /// <summary>
        /// A string, like LastModificationDate in InspectionDto and InspectionModificationDto, so
        /// those values copy over without conversion.
        /// </summary>
        [JsonProperty(PropertyName = "lastModificationDate")]
        public string LastModificationDate { get; set; }
    }
}
