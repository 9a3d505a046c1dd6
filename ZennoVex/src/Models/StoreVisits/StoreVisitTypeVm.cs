/*
 * Named store visit type with a guid, shaped for INameDataVm selector lists; its values change
 * without notification.
 */
using ZennoVex.Models.Common;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.Models.StoreVisits
{
    public class StoreVisitTypeVm : BaseVm, INameDataVm
    {
        public string Name { get; set; }
        public string Guid { get; set; }
    }
}
