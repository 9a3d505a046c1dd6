/*
 * Holds small mobile-data payloads: a priority option with value, label and default and active
 * flags, and an organisation setting flag.
 */
namespace ZennoVex.Services.Api.Models.MobileData
{
    using Common;
    using Newtonsoft.Json;

    public class PriorityDescriptionDto
    {
        [JsonProperty(PropertyName = "value")]
        public long Value { get; set; }
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "isDefault")]
        public bool IsDefault { get; set; }
        /// <summary>
        /// "active" maps to IsActive; both flags read false when absent.
        /// </summary>
        [JsonProperty(PropertyName = "active")]
        public bool IsActive { get; set; }
    }

    /// <summary>
    /// Every use of this type raises a compiler warning.
    /// </summary>
    [System.Obsolete]
    public class TempOrgSettingsDto
    {
        [JsonProperty(PropertyName = "raygun")]
        public bool Raygun { get; set; }
    }
}
