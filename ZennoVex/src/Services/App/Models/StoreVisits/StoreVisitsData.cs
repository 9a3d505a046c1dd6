/*
 * Bundles a batch of store visits with their form responses, attachments and comments, the full
 * list of visit ids, and a last-update date kept as text.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class StoreVisitsData
    {
        public List<StoreVisit> StoreVisits { get; set; }

        public List<CustomForms.CustomForm> CustomFormResponses { get; set; }
        public List<StoreVisitMiscData> MiscData { get; set; }
        public List<string> AllStoreVisitIds { get; set; }
        public string LastUpdateDate { get; set; }
    }
}
