/*
 * Holds a task view's sort choice; assigning Sorting stores it and raises a change notification so
 * bound views can refresh.
 */
using ZennoVex.Models.Common;

namespace ZennoVex.Models.TaskViews
{
    public class TaskViewDisplayOptionsVm : BaseVm
    {
        private SortingVm<TaskSortingTypeVm> _sorting;
        public SortingVm<TaskSortingTypeVm> Sorting
        {
            get => _sorting;
            set
            {
                _sorting = value;
                OnPropertyChanged(nameof(Sorting));
            }
        }
    }
}
