/*
 * Describes a support group for JSON exchange: its id, name and short name, the category it
 * belongs to, two colour strings, its relation type to custom forms and a list of category models.
 */
using Newtonsoft.Json;

using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsSupportGroupModel
    {
        public ZennoVexApiModelsSupportGroupModel()
        {
        }

        /// <summary>
        /// Every argument is optional. In code, this constructor is the only way to set ShortName
        /// and ColorValue, whose setters are private.
        /// </summary>
        public ZennoVexApiModelsSupportGroupModel(long? id = default, string name = null, string shortName = null, long? categoryId = default, string categoryName = null, string color = null, string colorValue = null, string customFormRelationType = null, IList<ZennoVexApiModelsCommonSupportGroupCategoryModel> categories = null)
        {
            Id = id;
            Name = name;
            ShortName = shortName;
            CategoryId = categoryId;
            CategoryName = categoryName;
            Color = color;
            ColorValue = colorValue;
            CustomFormRelationType = customFormRelationType;
            Categories = categories;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Read-only from outside the class. It is filled by the constructor or, through the
        /// JsonProperty attribute, by Newtonsoft using the private setter.
        /// </summary>
        [JsonProperty(PropertyName = "shortName")]
        public string ShortName { get; private set; }

        [JsonProperty(PropertyName = "categoryId")]
        public long? CategoryId { get; set; }

        [JsonProperty(PropertyName = "categoryName")]
        public string CategoryName { get; set; }

        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }

        /// <summary>
        /// Same rule as ShortName: only the constructor or deserialization assigns ColorValue.
        /// </summary>
        [JsonProperty(PropertyName = "colorValue")]
        public string ColorValue { get; private set; }

        [JsonProperty(PropertyName = "customFormRelationType")]
        public string CustomFormRelationType { get; set; }

        [JsonProperty(PropertyName = "categories")]
        public IList<ZennoVexApiModelsCommonSupportGroupCategoryModel> Categories { get; set; }
    }
}
