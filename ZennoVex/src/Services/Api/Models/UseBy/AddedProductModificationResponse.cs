/*
 * Wraps a ProductDto under data; additional is typed Object, so on read it holds a raw JToken.
 */
using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class AddedProductModificationResponse
    {
        [JsonProperty(PropertyName = "data")]
        public ProductDto Data { get; set; }

        [JsonProperty(PropertyName = "additional")]
        public Object Additional { get; set; }
    }
}
