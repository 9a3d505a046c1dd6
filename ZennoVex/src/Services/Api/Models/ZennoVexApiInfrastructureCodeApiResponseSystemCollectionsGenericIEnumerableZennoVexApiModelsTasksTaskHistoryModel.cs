using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Api response
    /// </summary>
    public class ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsTasksTaskHistoryModel(IList<ZennoVexApiModelsTasksTaskHistoryModel> data = default(IList<ZennoVexApiModelsTasksTaskHistoryModel>), object additional = default(object))
        {
            // The history list keeps server order as received; nothing here sorts it, so callers
            // that need time order must sort it themselves.
            this.Data = data;
            // Additional is untyped and may be null.
            Additional = additional;
        }
        
        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public IList<ZennoVexApiModelsTasksTaskHistoryModel> Data { get; set; }

        /// <summary>
        /// Gets or Sets Additional
        /// </summary>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
