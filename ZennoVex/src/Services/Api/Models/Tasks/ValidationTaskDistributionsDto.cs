using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks
{
    /// <summary>
    /// Distributions split into three lists by validation state; any list may be null if absent
    /// from the response.
    /// </summary>
    public class ValidationTaskDistributionsDto
    {
        /// <summary>
        /// Gets or sets Ready For Validation tasks items
        /// </summary>
        [JsonProperty(PropertyName = "ready")]
        public IList<ValidationTaskDistributionItemDto> ReadyItems { get; set; }

        /// <summary>
        /// Gets or sets Not Ready For Validation tasks items
        /// </summary>
        [JsonProperty(PropertyName = "notReady")]
        public IList<ValidationTaskDistributionItemDto> NotReadyItems { get; set; }

        /// <summary>
        /// Gets or sets Validated tasks items
        /// </summary>
        [JsonProperty(PropertyName = "validated")]
        public IList<ValidationTaskDistributionItemDto> ValidatedItems { get; set; }
    }
}
