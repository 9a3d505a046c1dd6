/*
 * Generic base for sort pickers over an enum of sort types. Subclasses fill SortList and override
 * InvalidateSorting to save the choice. They then call this base version, which closes Owner
 * through the navigation service. The user makes the choice with the ascending or descending
 * command. Title and Description are display texts that the subclass constructors set.
 */
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using Splat;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.Sorting.DataProvider
{
    public class SortingDataProvider<TEnum> : BaseViewModel, ISortingDataProvider<TEnum> where TEnum : struct
    {
        private string _title = string.Empty;

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        private string _description = string.Empty;

        public string Description
        {
            get => _description;
            set
            {
                _description = value;
                OnPropertyChanged(nameof(Description));
            }
        }

        /// <summary>
        /// The view model that is closed once a sort choice has been made.
        /// </summary>
        public BaseViewModel Owner { get; set; }

        private ObservableCollection<SortingVm<TEnum>> _sortList = new ObservableCollection<SortingVm<TEnum>>();

        public ObservableCollection<SortingVm<TEnum>> SortList
        {
            get => _sortList;
            set
            {
                _sortList = value;
                OnPropertyChanged(nameof(SortList));
            }
        }

        public ICommand AscendingCommand => new LockedCommand(Ascending);
        public ICommand DescendingCommand => new LockedCommand(Descending);

        public SortingDataProvider(BaseViewModel owner)
        {
            Owner = owner;
        }

        private async Task Ascending(object param)
        {
            // A parameter that is not a SortingVm<TEnum> becomes null here; the subclasses return
            // early on null, so the sheet then stays open.
            await InvalidateSorting(param as SortingVm<TEnum>, Order.Ascending);
        }

        private async Task Descending(object param)
        {
            await InvalidateSorting(param as SortingVm<TEnum>, Order.Descending);
        }

        public virtual async Task InvalidateSorting(SortingVm<TEnum> sorting, Order order)
        {
            // Subclasses call this last, so the owner closes only after their options are saved.
            await NavigationService.CloseAsync(Owner, true, null, null, true);
        }
    }
}
