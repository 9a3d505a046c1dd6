using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// An evaluation model linking a variable with its list of weighted settings.
    /// </summary>
    public class ZennoVexCommonDtoEModelDto
    {
        public ZennoVexCommonDtoEModelDto() { }

        /// <summary>
        /// EVariable and EVariableId are set independently; nothing here keeps the id equal to the
        /// nested object's Id.
        /// </summary>
        public ZennoVexCommonDtoEModelDto(long? id = default(long?), string name = default(string), bool? isActive = default(bool?), long? isDeleted = default(long?), ZennoVexCommonDtoEVariableDto eVariable = default(ZennoVexCommonDtoEVariableDto), long? eVariableId = default(long?), IList<ZennoVexCommonDtoEModelVariableSettingsDto> settings = default(IList<ZennoVexCommonDtoEModelVariableSettingsDto>))
        {
            Id = id;
            Name = name;
            IsActive = isActive;
            IsDeleted = isDeleted;
            EVariable = eVariable;
            // EVariableId may be filled while EVariable is null, when only the reference is sent.
            EVariableId = eVariableId;
            // Settings is stored as given; a null list and an empty list reach callers
            // differently.
            Settings = settings;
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
        /// Gets or Sets IsActive
        /// </summary>
        [JsonProperty(PropertyName = "isActive")]
        public bool? IsActive { get; set; }

        /// <summary>
        /// Gets or Sets IsDeleted
        /// </summary>
        [JsonProperty(PropertyName = "isDeleted")]
        public long? IsDeleted { get; set; }

        /// <summary>
        /// Gets or Sets EVariable
        /// </summary>
        [JsonProperty(PropertyName = "eVariable")]
        public ZennoVexCommonDtoEVariableDto EVariable { get; set; }

        /// <summary>
        /// Gets or Sets EVariableId
        /// </summary>
        [JsonProperty(PropertyName = "eVariableId")]
        public long? EVariableId { get; set; }

        /// <summary>
        /// Gets or Sets Settings
        /// </summary>
        [JsonProperty(PropertyName = "settings")]
        public IList<ZennoVexCommonDtoEModelVariableSettingsDto> Settings { get; set; }
   }
}
