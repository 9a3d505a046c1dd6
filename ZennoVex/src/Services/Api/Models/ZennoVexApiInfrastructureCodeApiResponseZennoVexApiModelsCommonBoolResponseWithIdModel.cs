using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Api response
    /// </summary>
    public class ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsCommonBoolResponseWithIdModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsCommonBoolResponseWithIdModel" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsCommonBoolResponseWithIdModel()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsCommonBoolResponseWithIdModel" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseZennoVexApiModelsCommonBoolResponseWithIdModel(ZennoVexApiModelsCommonBoolResponseWithIdModel data = default(ZennoVexApiModelsCommonBoolResponseWithIdModel), object additional = default(object))
        {
            // The bool-with-id result is nested inside Data, so a null Data means no result at
            // all, not a false one.
            this.Data = data;
            // Additional is untyped and may be null.
            Additional = additional;
        }
        
        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public ZennoVexApiModelsCommonBoolResponseWithIdModel Data { get; set; }

        /// <summary>
        /// Gets or Sets Additional
        /// </summary>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
