/*
 * One product category with an id, name, code and subcategories; ProductSubcategoryDto then holds
 * the products, giving a three-level tree under InspectionDto.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class ProductCategoryDto
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "code")]
        public string Code { get; set; }

        [JsonProperty(PropertyName = "subCategories")]
        public IList<ProductSubcategoryDto> Subcategories { get; set; }
    }
}
