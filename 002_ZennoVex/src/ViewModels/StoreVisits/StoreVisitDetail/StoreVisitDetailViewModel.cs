using System.Collections.ObjectModel;
using System.Windows.Input;
using ZennoVex.Helpers;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.StoreVisits.StoreVisitDetail
{
    /// <summary>
    /// Behind StoreVisitDetailPage: the reasons listed in its reason popup, and the command the page
    /// sends (false) as that popup opens or closes.
    /// </summary>
    public class StoreVisitDetailViewModel : BaseViewModel
    {
        public ObservableCollection<object> ReasonItems { get; } = new ObservableCollection<object>();

        public ICommand ReasonPopupClosedCommand => new LockedCommand(ReasonPopupClosed);

        private void ReasonPopupClosed(object confirmed)
        {
        }
    }
}
