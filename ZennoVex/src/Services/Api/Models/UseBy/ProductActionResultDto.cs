/*
 * Pairs the inspection modification result with product fields in a ProductInformationDto; either
 * one is null when its key is absent.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class ProductActionResultDto
    {
        [JsonProperty(PropertyName = "inspectionModificationInformationDto")]
        public InspectionModificationDto InspectionModification { get; set; }

        [JsonProperty(PropertyName = "productInformation")]
        public ProductInformationDto ProductInformation { get; set; }
    }
}
