/*
 * Hosts any sorting data provider on a sorting page. Loading the page also loads the provider when
 * it is a BaseViewModel. Closing just closes the page through the navigation service.
 */
using System.Threading.Tasks;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.Sorting
{
    public class SortingViewModel : BaseViewModel
    {
        /// <summary>
        /// Typed as object so any SortingDataProvider&lt;T&gt; fits; a value that is not a
        /// BaseViewModel is stored and shown but never loaded.
        /// </summary>
        private object _sortingDataProvider;
        public object SortingDataProvider
        {
            get => _sortingDataProvider;
            set
            {
                _sortingDataProvider = value;
                OnPropertyChanged(nameof(SortingDataProvider));
            }
        }

        public override bool AllowOfflineExecution => true;

        public override async Task LoadData()
        {
            await base.LoadData();
            if (SortingDataProvider is BaseViewModel vm)
            {
                await vm.LoadData();
            }
        }

        public override async Task<bool> HandleClose()
        {
            await NavigationService.CloseAsync(this);
            // Always reports the close as handled after the page is closed.
            return true;
        }
    }
}
