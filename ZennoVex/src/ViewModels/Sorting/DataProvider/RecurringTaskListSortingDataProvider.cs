/*
 * Sort sheet for recurring task lists, backed by ITaskListService. LoadData maps the saved
 * recurring display options into a field, builds one entry per sort type and restores the saved
 * entry's state. InvalidateSorting later writes the user's choice back into that same field. It
 * then saves it through the service and lets the base class close the owner. LoadData therefore
 * has to run before any choice is made.
 */
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using AutoMapper;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using Splat;
using ZennoVex.Models.Tasks.TaskLists;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.Tasks.TaskLists;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Sorting.DataProvider
{
    public class RecurringTaskListSortingDataProvider : SortingDataProvider<RecurringTaskListSortingTypeVm>
    {
        private ITaskListService TaskListService => Locator.Current.GetService<ITaskListService>();
        private RecurringTaskListDisplayOptionsVm _recurringTaskListDisplayOptionsVm;

        public RecurringTaskListSortingDataProvider(BaseViewModels.BaseViewModel owner) : base(owner)
        {
            Title = Resources.AppStrings.SortTasks;
            Description = Resources.AppStrings.ChooseSortOrderByTapping;
        }

        public override async Task LoadData()
        {
            await base.LoadData();
            _recurringTaskListDisplayOptionsVm = Mapper.Map<Services.App.Models.Tasks.TaskLists.RecurringTaskListDisplayOptions, RecurringTaskListDisplayOptionsVm>(await TaskListService.GetRecurringTaskListDisplayOptions());

            var items = SortingVm<RecurringTaskListSortingTypeVm>.FromEnum();
            // The saved sorting's properties, such as its order, are copied onto the matching
            // entry so the sheet shows the current choice.
            items.FirstOrDefault(x => Equals(x, _recurringTaskListDisplayOptionsVm.Sorting)).CopyPropertiesFrom(_recurringTaskListDisplayOptionsVm.Sorting);

            // A new collection is assigned on the main thread so the bound list is replaced as a
            // whole.
            Device.BeginInvokeOnMainThread(() => { SortList = new ObservableCollection<SortingVm<RecurringTaskListSortingTypeVm>>(items); });
        }

        public override async Task InvalidateSorting(SortingVm<RecurringTaskListSortingTypeVm> sorting, Order order)
        {
            if (sorting == null)
            {
                return;
            }

            // Orders are reset on all entries so that exactly the chosen one carries an order.
            foreach (var sortible in SortList)
                sortible.Order = Order.None;

            sorting.Order = order;
            _recurringTaskListDisplayOptionsVm.Sorting = sorting;
            // The whole options object is saved, so any fields other than Sorting are kept as they
            // were loaded.
            await TaskListService.SaveRecurringTaskListDisplayOptions(Mapper.Map<RecurringTaskListDisplayOptionsVm, Services.App.Models.Tasks.TaskLists.RecurringTaskListDisplayOptions>(_recurringTaskListDisplayOptionsVm));

            await base.InvalidateSorting(sorting, order);
        }
    }
}
