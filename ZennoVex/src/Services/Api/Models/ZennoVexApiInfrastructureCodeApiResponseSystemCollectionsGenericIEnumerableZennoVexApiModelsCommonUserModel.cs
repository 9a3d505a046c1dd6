using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Api response
    /// </summary>
    public class ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsCommonUserModel(IList<ZennoVexApiModelsCommonUserModel> data = default(IList<ZennoVexApiModelsCommonUserModel>), object additional = default(object))
        {
            // Same envelope as the other list replies; the list is stored without copying, and
            // Data may be null when the server sends no list.
            this.Data = data;
            // Additional is untyped, so callers must cast or inspect it before use.
            Additional = additional;
        }
        
        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public IList<ZennoVexApiModelsCommonUserModel> Data { get; set; }

        /// <summary>
        /// Gets or Sets Additional
        /// </summary>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
