using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// A date as the server shares it: the formatted value with its parts.
    /// </summary>
    public class SharedDateDto
    {
        [JsonProperty(PropertyName = "value")]
        public string Value { get; set; }

        [JsonProperty(PropertyName = "rawValue")]
        public DateTime? RawValue { get; set; }

        [JsonProperty(PropertyName = "hasValue")]
        public bool HasValue { get; set; }

        [JsonProperty(PropertyName = "day")]
        public string Day { get; set; }

        [JsonProperty(PropertyName = "month")]
        public string Month { get; set; }

        [JsonProperty(PropertyName = "year")]
        public string Year { get; set; }
    }
}
