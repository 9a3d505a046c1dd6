/*
 * Represents one location or department row in the breakdown of a distributed task. It holds view
 * and task counts, completion percentages, and an Items collection of nested rows of the same
 * type. Count and identity setters also raise the computed strings that depend on them, namely
 * Title, Statistic and TaskCountText. Equality is based on DistrTaskId, the location Id and
 * IsDepartment.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.DistributedTasks
{
    public class DistributedLocationVm : BaseVm
    {
        private LocationVm _location;
        private UserVm _executor;
        private int _viewCount;
        private int _totalTasksCount;
        private int _activeTasksCount;
        private int _completedTasksCount;
        private int _notApplicableTasksCount;
        private double _percentComplete;
        private double _percentValidated;
        private long _distrTaskId;
        private int _completedSubTasksCount;
        private int _closedSubTasksCount;
        private int _notApplicableSubTasksCount;
        private string _assignedToName = string.Empty;
        private int _index;
        /// <summary>
        /// Child rows start as an empty collection, so Items is not null unless a caller assigns
        /// null.
        /// </summary>
        private ObservableCollection<DistributedLocationVm> _items = new ObservableCollection<DistributedLocationVm>();
        private bool _isDataLoading;
        private bool _canBeOpened = true;

        public LocationVm Location
        {
            get => _location;
            set
            {
                _location = value;
                OnPropertyChanged("Location");
                OnPropertyChanged(nameof(Title));
            }
        }

        public UserVm Executor
        {
            get => _executor;
            set
            {
                _executor = value;
                OnPropertyChanged(nameof(Executor));
                OnPropertyChanged(nameof(Title));
            }
        }

        public string AssignedToName
        {
            get => _assignedToName;
            set
            {
                _assignedToName = value;
                OnPropertyChanged("AssignedToName");
            }
        }

        public int ViewCount
        {
            get => _viewCount;
            set
            {
                _viewCount = value;
                OnPropertyChanged(nameof(ViewCount));
                OnPropertyChanged(nameof(Statistic));
            }
        }

        public int TotalTasksCount
        {
            get => _totalTasksCount;
            set
            {
                _totalTasksCount = value;
                OnPropertyChanged(nameof(TotalTasksCount));
                OnPropertyChanged(nameof(Statistic));
                OnPropertyChanged(nameof(TaskCountText));
            }
        }

        public int ActiveTasksCount
        {
            get => _activeTasksCount;
            set
            {
                _activeTasksCount = value;
                OnPropertyChanged(nameof(ActiveTasksCount));
                OnPropertyChanged(nameof(Statistic));
            }
        }

        public int CompletedTasksCount
        {
            get => _completedTasksCount;
            set
            {
                _completedTasksCount = value;
                OnPropertyChanged(nameof(CompletedTasksCount));
                OnPropertyChanged(nameof(Statistic));
            }
        }

        public int NotApplicableTasksCount
        {
            get => _notApplicableTasksCount;
            set
            {
                _notApplicableTasksCount = value;
                OnPropertyChanged(nameof(NotApplicableTasksCount));
                OnPropertyChanged(nameof(Statistic));
            }
        }

        public double PercentComplete
        {
            get => _percentComplete;
            set
            {
                _percentComplete = value;
                OnPropertyChanged(nameof(PercentComplete));
            }
        }

        public double PercentValidated
        {
            get => _percentValidated;
            set
            {
                _percentValidated = value;
                OnPropertyChanged(nameof(PercentValidated));
            }
        }

        public long DistrTaskId
        {
            get => _distrTaskId;
            set
            {
                _distrTaskId = value;
                OnPropertyChanged(nameof(DistrTaskId));
            }
        }

        public int CompletedSubTasksCount
        {
            get => _completedSubTasksCount;
            set
            {
                _completedSubTasksCount = value;
                OnPropertyChanged(nameof(CompletedSubTasksCount));
            }
        }
        public int ClosedSubTasksCount
        {
            get => _closedSubTasksCount;
            set
            {
                _closedSubTasksCount = value;
                OnPropertyChanged(nameof(ClosedSubTasksCount));
            }
        }

        public int NotApplicableSubTasksCount
        {
            get => _notApplicableSubTasksCount;
            set
            {
                _notApplicableSubTasksCount = value;
                OnPropertyChanged(nameof(NotApplicableSubTasksCount));
            }
        }

        public ObservableCollection<DistributedLocationVm> Items
        {
            get => _items;
            set
            {
                _items = value;
                OnPropertyChanged(nameof(Items));
                OnPropertyChanged(nameof(Title));
            }
        }

        /// <summary>
        /// These auto-properties raise no PropertyChanged. Title and LocationTitle depend on
        /// IsDepartment and DepartmentName, so set these before the row is bound.
        /// </summary>
        public string ParentLocationId { get; set; }

        public List<int> ParentLocationsBreadcrumbs { get; set; }

        public string DepartmentName { get; set; }

        public string DistrDepartmentId { get; set; }

        public bool IsDepartment { get; set; }

        public int Index
        {
            get => _index;
            set
            {
                _index = value;
                OnPropertyChanged("Index");
            }
        }

        /// <summary>
        /// Department rows return DepartmentName. Any other row reads Location.Name with no null
        /// check, so Location must be set for non-department rows.
        /// </summary>
        public string LocationTitle
        {
            get
            {
                if (IsDepartment)
                {
                    return DepartmentName;
                }

                return Location.Name;
            }
        }

        /// <summary>
        /// Department rows take DepartmentName first. A row with a nonzero DistrTaskId shows
        /// AssignedToName. Otherwise the title is built from the location, and whitespace-only
        /// names count as missing. ShortName "A1" and Name "Main" give "A1 - Main", a Name alone
        /// gives "Main", and neither gives an empty string.
        /// </summary>
        public string Title
        {
            get
                {
                    if (IsDepartment)
                    {
                        return DepartmentName;
                    }
                    if (DistrTaskId != 0)
                    {
                        return AssignedToName;
                    }
                    var locationShortName = string.Empty;
                    var dash = string.Empty;
                    var locationName = string.Empty;
                    if (!string.IsNullOrWhiteSpace(Location?.ShortName))
                    {
                        locationShortName = Location.ShortName;
                    }
                    if (!string.IsNullOrWhiteSpace(Location?.Name))
                    {
                        locationName = Location?.Name ;
                    }
                    // The dash is added only when both parts are present, so a single part never
                    // carries a stray separator.
                    if(locationName.Length > 0 && locationShortName.Length > 0){
                        dash += " - ";
                    }
                    return locationShortName + dash + locationName;
                }
        }

        /// <summary>
        /// Only counts above one use the plural word. A count of 0 reads as "0" followed by the
        /// singular resource word.
        /// </summary>
        public string TaskCountText
        {
            get
            {
                if (TotalTasksCount > 1)
                {
                    return $"{TotalTasksCount} {AppStrings.Tasks.ToLower()}";
                }

                return $"{TotalTasksCount} {AppStrings.Task.ToLower()}";
            }
        }

        /// <summary>
        /// Joins four counts in a fixed order, each followed by its resource word in lower case:
        /// viewed, active, complete and n/a. For example, counts of 3, 2, 1 and 0 give the four
        /// numbers in that order, separated by commas. ToLower uses the current culture.
        /// </summary>
        public string Statistic
            => $"{ViewCount} {AppStrings.Viewed.ToLower()}, {ActiveTasksCount} {AppStrings.Active.ToLower()}, {CompletedTasksCount} {AppStrings.Complete.ToLower()}, {NotApplicableTasksCount} {AppStrings.NA.ToLower()}";

        public bool IsDataLoading
        {
            get => _isDataLoading;
            set
            {
                _isDataLoading = value;
                OnPropertyChanged("IsDataLoading");
            }
        }

        public bool CanBeOpened
        {
            get => _canBeOpened;
            set
            {
                _canBeOpened = value;
                OnPropertyChanged("CanBeOpened");
            }
        }

        /// <summary>
        /// A null, empty or "0" ParentLocationId all mean the row has no parent.
        /// </summary>
        public bool HasParentLocation
            => !string.IsNullOrEmpty(ParentLocationId) && ParentLocationId != "0";

        /// <summary>
        /// Returns false for null or for any other type. Location Ids are compared with
        /// object.Equals, so two rows with null Location and the same DistrTaskId and IsDepartment
        /// are equal. Collection lookups such as Contains or IndexOf use this method, so they match
        /// rows by these keys rather than by reference.
        /// </summary>
        public override bool Equals(object obj)
        {
            var locationDistrTask = obj as DistributedLocationVm;
            return locationDistrTask != null &&
                   Equals(locationDistrTask.DistrTaskId, DistrTaskId) &&
                   Equals(locationDistrTask.Location?.Id, Location?.Id)&& 
                   Equals(locationDistrTask.IsDepartment, IsDepartment);
        }
    }
}
