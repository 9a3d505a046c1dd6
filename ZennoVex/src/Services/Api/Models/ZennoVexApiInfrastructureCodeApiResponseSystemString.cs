using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Api response
    /// </summary>
    public class ZennoVexApiInfrastructureCodeApiResponseSystemString
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemString" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemString()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemString" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemString(string data = default(string), object additional = default(object))
        {
            // Data is the whole string result; null and empty are different outcomes for callers.
            this.Data = data;
            // Additional is untyped and may be null.
            Additional = additional;
        }
        
        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public string Data { get; set; }

        /// <summary>
        /// Gets or Sets Additional
        /// </summary>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
