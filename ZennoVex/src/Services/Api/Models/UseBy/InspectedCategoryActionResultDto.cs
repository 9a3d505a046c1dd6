/*
 * Wraps one InspectionModificationDto under the same long key that ProductActionResultDto uses.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UseBy
{
    public class InspectedCategoryActionResultDto
    {
        [JsonProperty(PropertyName = "inspectionModificationInformationDto")]
        public InspectionModificationDto InspectionModification { get; set; }
    }
}
