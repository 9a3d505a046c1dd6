/*
 * Describes one inspected category with its inspector, time, status and product count.
 */
using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class InspectedCategoryDto
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Read from inspectedByUserId, while ProductDto and ProductInformationDto map
        /// InspectedById from inspectedById; the same C# name uses different keys.
        /// </summary>
        [JsonProperty(PropertyName = "inspectedByUserId")]
        public long InspectedById { get; set; }

        [JsonProperty(PropertyName = "inspectedByFullName")]
        public string InspectedByName { get; set; }

        /// <summary>
        /// Nullable, unlike InspectedById and ProductCount, which read as 0 when absent.
        /// </summary>
        [JsonProperty(PropertyName = "inspectedDateTime")]
        public DateTime? InspectedDateTime { get; set; }

        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "productCount")]
        public long ProductCount { get; set; }
    }
}
