/*
 * Sort sheet for task views backed by ITaskViewService; unlike the other providers it keeps no
 * options field and reads the options again in each method.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using Splat;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.TaskViews;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Sorting.DataProvider
{
    public class TaskSortingDataProvider : SortingDataProvider<TaskSortingTypeVm>
    {
        private ITaskViewService TaskViewService => Locator.Current.GetService<ITaskViewService>();

        public TaskSortingDataProvider(BaseViewModels.BaseViewModel owner) : base(owner)
        {
            Title = Resources.AppStrings.SortTasks;
            Description = Resources.AppStrings.ChooseSortOrderByTapping;
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            var options = await TaskViewService.GetOptions();

            var items = SortingVm<TaskSortingTypeVm>.FromEnum();
            // The view-model and service sort enums are distinct types, so they are matched by
            // integer value: a saved type whose value is 2 marks the entry whose value is also 2.
            // If none matches, no entry is marked.
            var selected = items.FirstOrDefault(x => (int)x.SortType == (int)options.Sorting.SortType);

            if (selected != null)
            {
                selected.Order = options.Sorting.Order;
            }

            Device.BeginInvokeOnMainThread(() => { SortList = new ObservableCollection<SortingVm<TaskSortingTypeVm>>(items); });
        }

        public override async Task InvalidateSorting(SortingVm<TaskSortingTypeVm> sorting, Order order)
        {
            if (sorting == null)
            {
                return;
            }

            foreach (var sortible in SortList)
                sortible.Order = Order.None;

            sorting.Order = order;

            // Fresh options are fetched so that only Sorting is replaced and the other saved
            // fields are written back unchanged.
            var options = await TaskViewService.GetOptions();
            options.Sorting = Mapper.Map<SortingVm<TaskSortingTypeVm>, Sorting<Services.App.Models.Common.TaskSortingType>>(sorting);
            await TaskViewService.SaveOptions(options);

            await base.InvalidateSorting(sorting, order);
        }
    }
}
