/*
 * Describes custom coloring as an on/off switch plus a list of integer ranges, each tied to a
 * color string.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    public class CustomColoringDto
    {
        [JsonProperty(PropertyName = "customColoringEnabled")]
        public bool CustomColoringEnabled { get; set; }

        [JsonProperty(PropertyName = "ranges")]
        public IList<CustomColoringRangeDto> Ranges { get; set; } = null!;
    }

    public class CustomColoringRangeDto
    {
        /// <summary>
        /// Start and End are plain integers, and this type does not check their order or any
        /// overlap between ranges.
        /// </summary>
        [JsonProperty(PropertyName = "start")]
        public int Start { get; set; }

        [JsonProperty(PropertyName = "end")]
        public int End { get; set; }

        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; } = null!;
    }
}
