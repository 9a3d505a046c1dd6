/*
 * The ids are int, while ProductDto.Id is long, so each id needs an explicit cast.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class RemoveProductRequest
    {
        [JsonProperty(PropertyName = "productIds")]
        public IList<int> Ids { get; set; }
    }
}
