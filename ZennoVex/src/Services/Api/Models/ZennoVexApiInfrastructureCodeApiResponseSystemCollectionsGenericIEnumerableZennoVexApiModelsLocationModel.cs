using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Api response
    /// </summary>
    public class ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsLocationModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsLocationModel" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsLocationModel()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsLocationModel" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsLocationModel(IList<ZennoVexApiModelsLocationModel> data = default(IList<ZennoVexApiModelsLocationModel>), object additional = default(object))
        {
            // Same envelope as the other list replies; location entries are not deduplicated or
            // ordered here, and order is kept as received.
            this.Data = data;
            // Additional is untyped and may be null.
            Additional = additional;
        }
        
        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public IList<ZennoVexApiModelsLocationModel> Data { get; set; }

        /// <summary>
        /// Gets or Sets Additional
        /// </summary>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
