using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// A help-desk category within a support group, which may point at a custom form.
    /// </summary>
    public class ZennoVexCommonDtoTicketsSupportGroupCategoryDto
    {
        public ZennoVexCommonDtoTicketsSupportGroupCategoryDto() { }

        /// <summary>
        /// CustomFormGuid is a string, not a Guid, so its format is never checked on read.
        /// </summary>
        public ZennoVexCommonDtoTicketsSupportGroupCategoryDto(long? id = default(long?), string name = default(string), string description = default(string), bool? isCustomFormsEnabled = default(bool?), string customFormGuid = default(string))
        {
            Id = id;
            Name = name;
            Description = description;
            // IsCustomFormsEnabled and CustomFormGuid are independent; a guid may be present while
            // the flag is false or null.
            IsCustomFormsEnabled = isCustomFormsEnabled;
            CustomFormGuid = customFormGuid;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets Description
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets IsCustomFormsEnabled
        /// </summary>
        [JsonProperty(PropertyName = "isCustomFormsEnabled")]
        public bool? IsCustomFormsEnabled { get; set; }

        /// <summary>
        /// Gets or Sets CustomFormGuid
        /// </summary>
        [JsonProperty(PropertyName = "customFormGuid")]
        public string CustomFormGuid { get; set; }
   }
}
