using System;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.Notifications
{
    using Newtonsoft.Json;

    /// <summary>
    /// A primary-location entry. The id comes from JSON "id" but is exposed as LocationId.
    /// </summary>
    public class NotificationPrimaryLocationDto
    {
        /// <summary>
        ///   is true - if is not primary user location
        /// </summary>
        [JsonProperty(PropertyName = "otherLocation")]
        public Boolean OtherLocation { get; set; }

        /// <summary>
        /// User Primary Location Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public String LocationId { get; set; }

        /// <summary>
        /// Location Dto
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public LocationDto Location { get; set; }

    }
}
