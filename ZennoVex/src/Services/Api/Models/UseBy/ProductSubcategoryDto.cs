/*
 * One subcategory with an id, a name and its products; the products list is null, not empty, when
 * its key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class ProductSubcategoryDto
    {
        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "products")]
        public IList<ProductDto> Products { get; set; }
    }
}
