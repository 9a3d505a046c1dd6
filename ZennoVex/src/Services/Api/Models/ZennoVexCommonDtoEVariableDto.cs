using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// A variable used by evaluation models, with active and deletion flags.
    /// </summary>
    public class ZennoVexCommonDtoEVariableDto
    {
        public ZennoVexCommonDtoEVariableDto() { }

        /// <summary>
        /// IsDeleted is a long like in the other models, while IsActive is a bool; both are
        /// nullable so absent keys stay null.
        /// </summary>
        public ZennoVexCommonDtoEVariableDto(long? id = default(long?), string title = default(string), bool? isActive = default(bool?), long? isDeleted = default(long?))
        {
            Id = id;
            Title = title;
            IsActive = isActive;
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
        /// Gets or Sets IsActive
        /// </summary>
        [JsonProperty(PropertyName = "isActive")]
        public bool? IsActive { get; set; }

        /// <summary>
        /// Gets or Sets IsDeleted
        /// </summary>
        [JsonProperty(PropertyName = "isDeleted")]
        public long? IsDeleted { get; set; }
   }
}
