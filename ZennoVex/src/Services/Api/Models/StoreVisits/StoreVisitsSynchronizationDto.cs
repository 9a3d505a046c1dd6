/*
 * Bundles a full store visit synchronization payload: visit details, their custom form answers,
 * attachments and comments per visit, default field visibility per form, the ids of all visits,
 * and a LastUpdateDate string. Unlike StoreVisitSyncDto, it carries full details rather than short
 * rows.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.CustomForm;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class StoreVisitsSynchronizationDto
    {
        public List<StoreVisitDetailsDto> StoreVisits { get; set; }
        public List<CustomFormAnswersDto> CustomFormResponses { get; set; }
        public List<StoreVisitSynchronizationMiscDataDto> MiscData { get; set; }

        public List<DefaultFieldsVisiblityStateDto> DefaultFieldsVisiblityState { get; set; }

        public List<string> AllStoreVisitIds { get; set; }

        public string LastUpdateDate { get; set; }
    }
}
