/*
 * Extends the base store visit with its full custom form.
 */
using ZennoVex.Services.App.Models.CustomForms;

namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class StoreVisit
        : BaseStoreVisit
    {
        public StoreVisitsCustomForm CustomForm { get; set; }
    }
}
