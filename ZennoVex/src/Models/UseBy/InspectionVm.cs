/*
 * Holds one use-by inspection's state for binding: progress counts and percentages, status, and
 * the product and category lists. Each settable property raises its own change notification.
 * InspectedText and IsSubmitted are not stored; they are computed on every read from Status and
 * the two counts. The constructor ties these computed properties to the properties they read.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.UseBy;

namespace ZennoVex.Models.UseBy
{
    /// <summary>
    /// View model for one use-by inspection, holding overall progress and its categories.
    /// </summary>
    public class InspectionVm : IdVm
    {
        /// <summary>
        /// This starts as Loading, so InspectedText shows the loading message until a real status
        /// is set.
        /// </summary>
        private InspectionStatusVm _status = InspectionStatusVm.Loading;

        private double _percentCompleted;

        private double _serverPercentCompleted;

        private int _allCount;

        private int _completedCount;

        private List<ProductCategoryVm> _productCategories;

        public InspectionVm()
        {
            // Each call names a computed property first and a property it reads second. The four
            // calls cover every source that InspectedText and IsSubmitted read, so a new source
            // added to either getter needs another call here.
            this.RedeliverPropertyChanges(nameof(InspectedText), nameof(AllCount));
            this.RedeliverPropertyChanges(nameof(InspectedText), nameof(CompletedCount));
            this.RedeliverPropertyChanges(nameof(IsSubmitted), nameof(Status));
            this.RedeliverPropertyChanges(nameof(InspectedText), nameof(Status));
        }

        public DateTime DueDateTime { get; set; }

        public TimeSpan RemainingTime { get; set; }

        public DateTime? LastModificationDate { get; set; }

        public double PercentCompleted
        {
            get => _percentCompleted;
            set
            {
                _percentCompleted = value;
                OnPropertyChanged(nameof(PercentCompleted));
            }
        }

        /// <summary>
        /// This is stored apart from PercentCompleted. Nothing in this class copies one into the
        /// other, and IsFullyCompleted reads only PercentCompleted.
        /// </summary>
        public double ServerPercentCompleted
        {
            get => _serverPercentCompleted;
            set
            {
                _serverPercentCompleted = value;
                OnPropertyChanged(nameof(ServerPercentCompleted));
            }
        }

        public int AllCount
        {
            get => _allCount;
            // Like the other notifying setters here, this notifies on every assignment, even when
            // the new value equals the old one.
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

        public List<ProductCategoryVm> ProductCategories
        {
            get => _productCategories;
            set
            {
                _productCategories = value;
                OnPropertyChanged(nameof(ProductCategories));
            }
        }

        /// <summary>
        /// This starts as an empty list, while InspectedCategories and AddedProductIds stay null
        /// until assigned. None of these three auto-properties raises a change notification.
        /// </summary>
        public List<ProductVm> AddedProducts { get; set; } = new List<ProductVm>();

        public List<InspectedCategoryVm> InspectedCategories { get; set; }

        public List<string> AddedProductIds { get; set; }

        public bool IsSubmitted
        {
            get
            {
                // Only the two submitted statuses give true. Loading and every other status give
                // false.
                return Status == InspectionStatusVm.ManualSubmitted
                       || Status == InspectionStatusVm.AutoSubmitted;
            }
        }

        /// <summary>
        /// Exact equality on a double, so 99.999 does not count as fully completed.
        /// </summary>
        public bool IsFullyCompleted => PercentCompleted == 100;

        public InspectionStatusVm Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public string InspectedText
        {
            get
            {
                if (Status == InspectionStatusVm.Loading)
                {
                    return AppStrings.LoadingData;
                }

                // With exactly one product, the remaining count is passed instead of the completed
                // count. For example, AllCount 1 and CompletedCount 0 gives 1, while AllCount 5
                // and CompletedCount 2 gives 2 and 5.
                return AllCount != 1
                    ? StringHelper.Format(AppStrings.OfProducts, CompletedCount, AllCount)
                    : StringHelper.Format(AppStrings.OfProduct, AllCount - CompletedCount);
            }
        }
    }
}
