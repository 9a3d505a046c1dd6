/*
 * Loads the advanced task list's saved display options through the task list service and builds
 * one sorting entry per enum value. The saved sort is copied onto its matching entry, and the list
 * is then published on the main thread. When the user picks a sort, every entry's order is cleared
 * and the chosen entry gets the new order. The options are then mapped back and saved before the
 * base class handles the change. LoadData must run first, because InvalidateSorting writes into
 * the options object LoadData creates and walks the SortList that LoadData fills.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.TaskLists;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks.TaskLists;
using ZennoVex.Services.App.Services.Tasks.TaskLists;
using ZennoVex.ViewModels.BaseViewModels;
using Splat;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Sorting.DataProvider
{
    public class AdvancedTaskListSortingDataProvider : SortingDataProvider<AdvancedTaskListSortingTypeVm>
    {
        /// <summary>
        /// Created in LoadData; InvalidateSorting changes only its Sorting and saves the whole
        /// object back.
        /// </summary>
        private AdvancedTaskListDisplayOptionsVm _advancedTaskListDisplayOptionsVm;
        /// <summary>
        /// Resolved from the Splat locator on every access rather than cached.
        /// </summary>
        private ITaskListService TaskListService => Locator.Current.GetService<ITaskListService>();
        public AdvancedTaskListSortingDataProvider(BaseViewModel owner) : base(owner)
        {
            Title = AppStrings.SortTasks;
            Description = AppStrings.ChooseSortOrderByTapping;
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            _advancedTaskListDisplayOptionsVm = Mapper.Map<AdvancedTaskListDisplayOptionsVm>(await TaskListService.GetAdvancedTaskListDisplayOptions());
            var items = SortingVm<AdvancedTaskListSortingTypeVm>.FromEnum();
            // Copies the saved sorting's properties onto the fresh entry that Equals it, so the
            // stored order shows on that entry.
            items.FirstOrDefault(x => Equals(x, _advancedTaskListDisplayOptionsVm.Sorting)).CopyPropertiesFrom(_advancedTaskListDisplayOptionsVm.Sorting);
            // SortList is replaced on the main thread. The post is not awaited, so LoadData's task
            // can complete before SortList is set.
            Device.BeginInvokeOnMainThread(() =>
            {
                SortList = new ObservableCollection<SortingVm<AdvancedTaskListSortingTypeVm>>(items);
            });
        }

        public override async Task InvalidateSorting(SortingVm<AdvancedTaskListSortingTypeVm> sorting, Order order)
        {
            if (sorting == null)
            {
                return;
            }

            // Clearing every entry first means the previous choice loses its order and only the
            // newly chosen entry carries one.
            foreach (var item in SortList)
            {
                item.Order = Order.None;
            }

            sorting.Order = order;
            _advancedTaskListDisplayOptionsVm.Sorting = sorting;
            // The choice is persisted before the base class reacts to it.
            await TaskListService.SaveAdvancedTaskListDisplayOptions(Mapper.Map<AdvancedTaskListDisplayOptions>(_advancedTaskListDisplayOptionsVm));
            await base.InvalidateSorting(sorting, order);
        }
    }
}
