/*
 * A sync batch of store visits plus AllStoreVisitIds and the last update date, held as a string.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class StoreVisitSync
    {
        public List<StoreVisitShort> StoreVisits { get; set; }
        public  List<string> AllStoreVisitIds { get; set; }
        public string LastUpdateDate { get; set; }
    }
}
