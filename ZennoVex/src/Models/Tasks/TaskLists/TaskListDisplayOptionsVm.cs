/*
 * Defines the filter and sorting choices for task list screens, each stored as a bindable value
 * whose setter raises a change notification for its property. A generic base holds the status
 * filter, type filter, assignee and sorting that every list shares. The advanced, quick and
 * recurring variants fix the generic types, and the advanced and recurring ones add their own
 * filters. Several getters return a shared DefaultValue when nothing is stored, so an unset filter
 * reads as the "all" choice rather than null. AssigneeVm and RecurringCategoryItemVm are the item
 * types used by these filters.
 */
using Newtonsoft.Json;
using System;
using System.ComponentModel;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Splat;

namespace ZennoVex.Models.Tasks.TaskLists
{
    /// <summary>
    /// TSortingType is constrained to a non-nullable value type, so the sorting choice held by
    /// SortingVm is an enum or struct value rather than a reference.
    /// </summary>
    public class TaskListDisplayOptionsVm<TStatus, TType, TSortingType> : BaseVm
        where TSortingType : struct
    {
        private FilterVm<TStatus> _status;
        private FilterVm<TType> _type;
        private AssigneeVm _assignedTo;
        private SortingVm<TSortingType> _sorting;

        /// <summary>
        /// Virtual, unlike the other filters, so a derived options class can replace how the status
        /// filter is stored or notified.
        /// </summary>
        public virtual FilterVm<TStatus> Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public FilterVm<TType> Type
        {
            get => _type;
            set
            {
                _type = value;
                OnPropertyChanged(nameof(Type));
            }
        }

        public AssigneeVm AssignedTo
        {
            // Setting null is accepted and stored, but reads then return the shared
            // AssigneeVm.DefaultValue, so bindings never see a null assignee.
            get => _assignedTo ?? AssigneeVm.DefaultValue;
            set
            {
                _assignedTo = value;
                OnPropertyChanged(nameof(AssignedTo));
            }
        }

        public SortingVm<TSortingType> Sorting
        {
            get => _sorting;
            set
            {
                _sorting = value;
                OnPropertyChanged(nameof(Sorting));
            }
        }
    }

    /// <summary>
    /// Advanced lists add location, owner, assignee type, both department kinds and category to the
    /// base filters. Owner, the departments and Category fall back to their DefaultValue when
    /// unset, while Location and AssignedToType can read as null.
    /// </summary>
    public class AdvancedTaskListDisplayOptionsVm : TaskListDisplayOptionsVm<AdvancedTaskStatusVm, AdvancedTaskTypeVm, AdvancedTaskListSortingTypeVm>
    {
        private LocationVm _location;
        private UserVm _owner;
        private AdvancedTaskTypeVm _assignedToType;
        private CorporateDepartmentVm _corporateDepartment;
        private DistributionDepartmentVm _distributionDepartment;
        private TaskCategoryVm _category;

        public LocationVm Location
        {
            get => _location;
            set
            {
                _location = value;
                OnPropertyChanged(nameof(Location));
            }
        }

        public UserVm Owner
        {
            // Falls back to UserVm.DefaultValue when the field is null, the same pattern used for
            // AssignedTo in the base class.
            get => _owner ?? UserVm.DefaultValue;
            set
            {
                _owner = value;
                OnPropertyChanged(nameof(Owner));
            }
        }

        public AdvancedTaskTypeVm AssignedToType
        {
            get => _assignedToType;
            set
            {
                _assignedToType = value;
                OnPropertyChanged(nameof(AssignedToType));
            }
        }

        public CorporateDepartmentVm CorporateDepartment
        {
            get => _corporateDepartment ?? CorporateDepartmentVm.DefaultValue;
            set
            {
                _corporateDepartment = value;
                OnPropertyChanged(nameof(CorporateDepartment));
            }
        }

        public DistributionDepartmentVm DistributionDepartment
        {
            get => _distributionDepartment ?? DistributionDepartmentVm.DefaultValue;
            set
            {
                _distributionDepartment = value;
                OnPropertyChanged(nameof(DistributionDepartment));
            }
        }

        public TaskCategoryVm Category
        {
            get => _category ?? TaskCategoryVm.DefaultValue;
            set
            {
                _category = value;
                OnPropertyChanged(nameof(Category));
            }
        }
    }

    /// <summary>
    /// Quick task lists need only the shared filters, so this type only fixes the generic
    /// arguments.
    /// </summary>
    public class QuickTaskListDisplayOptionsVm : TaskListDisplayOptionsVm<QuickTaskListStatusVm, QuickTaskTypeVm, QuickTaskListSortingTypeVm>
    {
    }

    /// <summary>
    /// Uses object as the type parameter because recurring lists have no task type filter of their
    /// own; the inherited Type property is still present but untyped.
    /// </summary>
    public class RecurringTaskListDisplayOptionsVm : TaskListDisplayOptionsVm<RecurringTaskListStatusVm, object, RecurringTaskListSortingTypeVm>
    {
        private LocationVm _location;
        private RecurringCategoryItemVm _category;

        public LocationVm Location
        {
            get => _location;
            set
            {
                _location = value;
                OnPropertyChanged(nameof(Location));
            }
        }

        public RecurringCategoryItemVm Category
        {
            get => _category;
            set
            {
                _category = value;
                OnPropertyChanged(nameof(Category));
            }
        }
    }

    public class AssigneeVm : IdVm, INameDataVm
    {
        /// <summary>
        /// Starts as an empty string so Name is not null on a freshly created assignee.
        /// </summary>
        private string _name = string.Empty;

        public virtual string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        /// <summary>
        /// One static instance is shared by every options object that falls back to it, so changing
        /// its Name would change what all of them display.
        /// </summary>
        public static readonly AssigneeVm DefaultValue = new AssigneeVm
        {
            Name = AppStrings.All,
        };
    }

    public class RecurringCategoryItemVm : FilterVm<string>
    {
        public string Title { get; set; }

        /// <summary>
        /// Builds the display text from the title and the count, e.g. Title "Cleaning" with Count 4
        /// gives "Cleaning (4)".
        /// </summary>
        public override string Label => $"{Title} ({Count})";
    }
}
