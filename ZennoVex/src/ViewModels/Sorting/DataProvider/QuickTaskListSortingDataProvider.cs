/*
 * Mirrors the advanced provider for the quick task list, using the quick display options. LoadData
 * reads the saved options, marks the saved sort on the matching entry from the enum-built list,
 * and publishes the list on the main thread. InvalidateSorting clears every entry's order, sets
 * the chosen one, and saves the options before the base class runs. InvalidateSorting depends on
 * LoadData having run, since it uses both the options object and SortList that LoadData sets up.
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
    public class QuickTaskListSortingDataProvider : SortingDataProvider<QuickTaskListSortingTypeVm>
    {
        /// <summary>
        /// Loaded once in LoadData and reused, so a save keeps the other quick-list options as they
        /// were loaded and updates only Sorting.
        /// </summary>
        private QuickTaskListDisplayOptionsVm _quickTaskListDisplayOptionsVm;
        private ITaskListService TaskListService => Locator.Current.GetService<ITaskListService>();

        public QuickTaskListSortingDataProvider(BaseViewModel owner) : base(owner)
        {
            Title = AppStrings.SortTasks;
            Description = AppStrings.ChooseSortOrderByTapping;
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            _quickTaskListDisplayOptionsVm = Mapper.Map<QuickTaskListDisplayOptionsVm>(await TaskListService.GetQuickTaskListDisplayOptions());
            var items = SortingVm<QuickTaskListSortingTypeVm>.FromEnum();
            // The entry equal to the saved sorting receives its properties, so the stored
            // direction appears on it.
            items.FirstOrDefault(x => Equals(x, _quickTaskListDisplayOptionsVm.Sorting)).CopyPropertiesFrom(_quickTaskListDisplayOptionsVm.Sorting);
            // The SortList assignment is posted and not awaited, so it may land after LoadData's
            // task completes.
            Device.BeginInvokeOnMainThread(() =>
            {
                SortList = new ObservableCollection<SortingVm<QuickTaskListSortingTypeVm>>(items);
            });
        }

        public override async Task InvalidateSorting(SortingVm<QuickTaskListSortingTypeVm> sorting, Order order)
        {
            if (sorting == null)
            {
                return;
            }

            // Resets all entries so that at most the chosen entry keeps an order.
            foreach (var item in SortList)
            {
                item.Order = Order.None;
            }

            sorting.Order = order;
            _quickTaskListDisplayOptionsVm.Sorting = sorting;
            // Saved before the base call, so the stored options already hold the new sort when the
            // base handles it.
            await TaskListService.SaveQuickTaskListDisplayOptions(Mapper.Map<QuickTaskListDisplayOptions>(_quickTaskListDisplayOptionsVm));
            await base.InvalidateSorting(sorting, order);
        }
    }
}
