/*
 * Adds store-visit details to a distributed task: the visit, its type and location, the receiver
 * and conductor level ids, and whether the visit is private or a self-visit. Each property stores
 * its value and raises a change for itself alone, since nothing here is derived from another
 * property.
 */
using ZennoVex.Models.Common;
using ZennoVex.Models.StoreVisits;
using ZennoVex.Models.Tasks.DistributedTasks;

namespace ZennoVex.Models.Tasks.StoreVisitTasks
{
    public class StoreVisitTaskItem : DistributedTaskVm
    {

        private StoreVisitVm _storeVisit;
        public StoreVisitVm StoreVisit
        {
            get => _storeVisit;
            set
            {
                _storeVisit = value;
                OnPropertyChanged(nameof(StoreVisit));
            }
        }

        private string _storeVisitReceiverLevelId;
        /// <summary>
        /// Receiver and conductor level ids are stored as given, with no validation.
        /// </summary>
        public string StoreVisitReceiverLevelId
        {
            get => _storeVisitReceiverLevelId;
            set
            {
                _storeVisitReceiverLevelId = value;
                OnPropertyChanged(nameof(StoreVisitReceiverLevelId));
            }
        }

        private string _storeVisitConductorLevelId;
        public string StoreVisitConductorLevelId
        {
            get => _storeVisitConductorLevelId;
            set
            {
                _storeVisitConductorLevelId = value;
                OnPropertyChanged(nameof(StoreVisitConductorLevelId));
            }
        }

        private bool _isPrivateVisit;
        /// <summary>
        /// IsPrivateVisit and IsSelfVisit are independent flags; this class does not prevent both
        /// from being true.
        /// </summary>
        public bool IsPrivateVisit
        {
            get => _isPrivateVisit;
            set
            {
                _isPrivateVisit = value;
                OnPropertyChanged(nameof(IsPrivateVisit));
            }
        }

        private bool _isSelfVisit;
        public bool IsSelfVisit
        {
            get => _isSelfVisit;
            set
            {
                _isSelfVisit = value;
                OnPropertyChanged(nameof(IsSelfVisit));
            }
        }

        /// <summary>
        /// Kept separately from StoreVisit, and nothing here keeps the two in step.
        /// </summary>
        private LocationVm _storeVisitLocation;
        public LocationVm StoreVisitLocation
        {
            get => _storeVisitLocation;
            set
            {
                _storeVisitLocation = value;
                OnPropertyChanged(nameof(StoreVisitLocation));
            }
        }

        private StoreVisitTypeVm _storeVisitType;
        public StoreVisitTypeVm StoreVisitType
        {
            get => _storeVisitType;
            set
            {
                _storeVisitType = value;
                OnPropertyChanged(nameof(StoreVisitType));
            }
        }
    }
}
