/*
 * Display options for the quick walk list: status filter, sorting, location, creator and search
 * text. Every member except SearchTerm raises a change event when assigned.
 */
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.QuickWalks
{
    public class QuickWalkDisplayOptionsVm : BaseVm
    {
        /// <summary>
        /// One static instance is shared by every options object, with Id -1 and the All text.
        /// Changing its properties changes it for every holder.
        /// </summary>
        public static readonly UserVm All = new UserVm { Name = AppStrings.All, Id = -1 };

        private QuickWalkFilterVm _filter;
        public QuickWalkFilterVm Filter
        {
            get { return _filter; }
            set { _filter = value; OnPropertyChanged(); }
        }

        private SortingVm<QuickWalkSortingTypeVm> _sorting;
        public SortingVm<QuickWalkSortingTypeVm> Sorting
        {
            get { return _sorting; }
            set { _sorting = value; OnPropertyChanged(); }
        }

        private LocationVm _location;
        public LocationVm Location
        {
            get { return _location; }
            set { _location = value; OnPropertyChanged(); }
        }

        public string SearchTerm { get; set; }

        private UserVm _creator;

        public UserVm Creator
        {
            get { return _creator; }
            set { _creator = value; OnPropertyChanged(); }
        }
    }
}
