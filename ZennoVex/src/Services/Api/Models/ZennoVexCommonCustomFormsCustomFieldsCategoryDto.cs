/*
 * Describes a custom field category for JSON exchange through Newtonsoft.Json: an id, a name,
 * deleted and disabled switches, creation and update times, and a field count. Custom field DTOs
 * hold one of these in their Category property.
 */
using Newtonsoft.Json;
using System;
namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexCommonCustomFormsCustomFieldsCategoryDto
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCustomFormsCustomFieldsCategoryDto" /> class.
        /// </summary>
        public ZennoVexCommonCustomFormsCustomFieldsCategoryDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCustomFormsCustomFieldsCategoryDto" /> class.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="name">Name.</param>
        /// <param name="isDeleted">IsDeleted.</param>
        /// <param name="isDisabled">IsDisabled.</param>
        /// <param name="createdAt">CreatedAt.</param>
        /// <param name="updatedAt">UpdatedAt.</param>
        /// <param name="fieldCount">FieldCount.</param>
        public ZennoVexCommonCustomFormsCustomFieldsCategoryDto(long? id = default(long?), string name = default(string), bool? isDeleted = default(bool?), bool? isDisabled = default(bool?), DateTime? createdAt = default(DateTime?), DateTime? updatedAt = default(DateTime?), long? fieldCount = default(long?))
        {
            // All seven arguments are copied unchanged and omitted ones stay null. A category
            // built with only a name therefore has a null Id and a null FieldCount.
            Id = id;
            Name = name;
            IsDeleted = isDeleted;
            IsDisabled = isDisabled;
            CreatedAt = createdAt;
            UpdatedAt = updatedAt;
            FieldCount = fieldCount;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        [JsonProperty(PropertyName = "isDisabled")]
        public bool? IsDisabled { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "updatedAt")]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// FieldCount holds only what the payload says; nothing here counts fields or keeps it in
        /// step with any list.
        /// </summary>
        [JsonProperty(PropertyName = "fieldCount")]
        public long? FieldCount { get; set; }
    }
}
