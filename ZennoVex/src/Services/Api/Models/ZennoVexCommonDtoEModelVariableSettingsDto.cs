using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// One weighted setting of an evaluation model, with a whole-number percentage.
    /// </summary>
    public class ZennoVexCommonDtoEModelVariableSettingsDto
    {
        public ZennoVexCommonDtoEModelVariableSettingsDto() { }

        /// <summary>
        /// Percentage is an int, so a weighting such as 12.5 cannot be held and fractional JSON
        /// values will not read into it.
        /// </summary>
        public ZennoVexCommonDtoEModelVariableSettingsDto(long? id = default(long?), string title = default(string), int? percentage = default(int?), long? isDeleted = default(long?))
        {
            Id = id;
            Title = title;
            Percentage = percentage;
            IsDeleted = isDeleted;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or Sets Title
        /// </summary>
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or Sets Percentage
        /// </summary>
        [JsonProperty(PropertyName = "percentage")]
        public int? Percentage { get; set; }

        /// <summary>
        /// Gets or Sets IsDeleted
        /// </summary>
        [JsonProperty(PropertyName = "isDeleted")]
        public long? IsDeleted { get; set; }
   }
}
