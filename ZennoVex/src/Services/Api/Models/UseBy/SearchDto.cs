/*
 * Search response holding a products list, which is null when the key is absent.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class SearchDto
    {
        [JsonProperty(PropertyName = "products")]
        public IList<ProductDto> Products { get; set; }
    }
}
