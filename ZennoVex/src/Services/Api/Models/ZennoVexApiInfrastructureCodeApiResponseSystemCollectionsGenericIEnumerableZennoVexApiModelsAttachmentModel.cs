using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Api response
    /// </summary>
    public class ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsAttachmentModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsAttachmentModel" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsAttachmentModel()
        {
        }
        
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsAttachmentModel" />
        /// class.
        /// </summary>
        public ZennoVexApiInfrastructureCodeApiResponseSystemCollectionsGenericIEnumerableZennoVexApiModelsAttachmentModel(IList<ZennoVexApiModelsAttachmentModel> data = default(IList<ZennoVexApiModelsAttachmentModel>), object additional = default(object))
        {
            // Part of the common reply envelope: Data carries the payload and Additional is
            // untyped extra content; a null Data list is distinct from an empty one.
            this.Data = data;
            // Additional deserializes to whatever Json.NET builds for an object target, typically
            // a JObject or JArray or a primitive, so readers must type-check it.
            Additional = additional;
        }
        
        /// <summary>
        /// Gets or Sets Data
        /// </summary>
        [JsonProperty(PropertyName = "data")]
        public IList<ZennoVexApiModelsAttachmentModel> Data { get; set; }

        /// <summary>
        /// Gets or Sets Additional
        /// </summary>
        [JsonProperty(PropertyName = "additional")]
        public object Additional { get; set; }
    }
}
