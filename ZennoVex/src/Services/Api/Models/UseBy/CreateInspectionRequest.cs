/*
 * Request body carrying one dateTime; because the type is not nullable, an unset value is still
 * sent, as DateTime.MinValue.
 */
using System;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class CreateInspectionRequest
    {
        [JsonProperty(PropertyName = "dateTime")]
        public DateTime DateTime { get; set; }
    }
}
