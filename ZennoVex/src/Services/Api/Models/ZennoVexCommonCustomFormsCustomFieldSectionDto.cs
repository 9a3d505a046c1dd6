/*
 * Groups custom field DTOs into a named section with a sort position, for JSON exchange through
 * Newtonsoft.Json. The Fields list is held by reference and is null when the payload has no fields
 * key.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexCommonCustomFormsCustomFieldSectionDto
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCustomFormsCustomFieldSectionDto" /> class.
        /// </summary>
        public ZennoVexCommonCustomFormsCustomFieldSectionDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCustomFormsCustomFieldSectionDto" /> class.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="name">Name.</param>
        /// <param name="fields">Fields.</param>
        /// <param name="isDeleted">IsDeleted.</param>
        /// <param name="sortOrder">SortOrder.</param>
        public ZennoVexCommonCustomFormsCustomFieldSectionDto(long? id = default(long?), string name = default(string),
        IList<ZennoVexCommonCustomFormsCustomFieldDto> fields = default(IList<ZennoVexCommonCustomFormsCustomFieldDto>),
        long? isDeleted = default(long?), int? sortOrder = default(int?))
        {
            Id = id;
            Name = name;
            Fields = fields;
            // IsDeleted here is typed long?, unlike the bool? IsDeleted on the field and category
            // DTOs, so it binds to a JSON number.
            IsDeleted = isDeleted;
            SortOrder = sortOrder;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "fields")]
        public IList<ZennoVexCommonCustomFormsCustomFieldDto> Fields { get; set; }

        [JsonProperty(PropertyName = "isDeleted")]
        public long? IsDeleted { get; set; }

        /// <summary>
        /// SortOrder is only a stored int?; nothing here sorts Fields or the sections, so ordering
        /// is left to the code that reads this value.
        /// </summary>
        [JsonProperty(PropertyName = "sortOrder")]
        public int? SortOrder { get; set; }
    }
}
