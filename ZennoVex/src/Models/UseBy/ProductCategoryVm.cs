/*
 * Progress summary for one product category. The counts and the percentage are stored and raise
 * notifications. The status, the remaining-items text and the status icon are derived on read from
 * AllCount and CompletedCount, with RemainingDetail and StatusIcon both branching on the derived
 * Status.
 */
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.UseBy
{
    public class ProductCategoryVm : IdVm
    {
        private string _name = string.Empty;

        private double _percentCompleted;

        private int _allCount;

        private int _completedCount;

        public ProductCategoryVm()
        {
            this.RedeliverPropertyChanges(nameof(Status), nameof(PercentCompleted));
            this.RedeliverPropertyChanges(nameof(RemainingDetail), nameof(PercentCompleted));
            this.RedeliverPropertyChanges(nameof(StatusIcon), nameof(PercentCompleted));
        }

        public string Name
        {
            get => _name;
            set
            {
                _name = value;
                OnPropertyChanged(nameof(Name));
            }
        }

        public string Code { get; set; }

        public double PercentCompleted
        {
            get => _percentCompleted;
            set
            {
                _percentCompleted = value;
                OnPropertyChanged(nameof(PercentCompleted));
            }
        }

        public int AllCount
        {
            get => _allCount;
            set
            {
                _allCount = value;
                OnPropertyChanged(nameof(AllCount));
            }
        }

        public int CompletedCount
        {
            get => _completedCount;
            set
            {
                _completedCount = value;
                OnPropertyChanged(nameof(CompletedCount));
            }
        }

        /// <summary>
        /// A CompletedCount of zero is tested first, so 0 of 0 reads NotStarted, not Complete.
        /// Example: 5 of 5 is Complete and 3 of 5 is InProgress.
        /// </summary>
        public ProductCategoryStatus Status =>
            CompletedCount == 0
            ? ProductCategoryStatus.NotStarted
            : (CompletedCount == AllCount
                ? ProductCategoryStatus.Complete
                : ProductCategoryStatus.InProgress);

        public string RemainingDetail
        {
            get
            {
                if (Status == ProductCategoryStatus.Complete)
                {
                    return AppStrings.Done;
                }

                // Remaining is AllCount minus CompletedCount. Example: 3 of 5 gives "2 " plus the
                // plural string, 4 of 5 gives the singular form, and 0 of 0 gives "0 " with the
                // plural.
                return AllCount - CompletedCount != 1
                    ? $"{AllCount - CompletedCount} {AppStrings.ItemsRemaining}"
                    : $"1 {AppStrings.ItemRemaining}";
            }
        }

        public string StatusIcon
        {
            get
            {
                switch (Status)
                {
                    case ProductCategoryStatus.InProgress:
                        return "use_by_in_progress.png";
                    case ProductCategoryStatus.Complete:
                        return "use_by_complete.png";
                    // The default covers NotStarted and any other status value.
                    default:
                        return "use_by_not_started.png";
                }
            }
        }
    }
}
