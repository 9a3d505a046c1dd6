using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Api response
    /// </summary>
    public class ZennoVexApiInfrastructureCodeApiResponseSystemObject
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemObject" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemObject()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemObject" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemObject(object data = default(object), object additional = default(object))
        {
            // Data is untyped here, so after deserialization it may hold a JObject, JArray or
            // primitive rather than a model class.
            this.Data = data;
            // Additional is likewise untyped.
            Additional = additional;
        }
        
        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public object Data { get; set; }

        /// <summary>
        /// Gets or Sets Additional
        /// </summary>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
