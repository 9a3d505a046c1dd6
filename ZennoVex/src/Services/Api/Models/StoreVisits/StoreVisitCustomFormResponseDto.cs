/*
 * Pairs a string id with a set of custom form answers; it has no JSON attributes, so key names
 * follow serializer settings.
 */
using ZennoVex.Services.Api.Models.CustomForm;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class StoreVisitCustomFormResponseDto
    {
        public string Id { get; set; }

        public CustomFormAnswersDto CustomFormResponse { get; set; }
    }
}
