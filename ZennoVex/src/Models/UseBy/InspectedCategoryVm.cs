/*
 * View model for one inspected category. Stored fields raise change notifications from their
 * setters. The display values (inspected text and date, product count text, inspected and deferred
 * flags) are computed on read from Status, ProductCount and the deferred id list. The constructor
 * pairs each computed value with a stored property it reads. The deferred id list and the
 * processing flag are coupled: emptying the list resets the flag, and IsProcessing stays true
 * while any deferred id remains.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.UseBy;

namespace ZennoVex.Models.UseBy
{
    public class InspectedCategoryVm : IdVm
    {
        private string _inspectedByName = string.Empty;
        private DateTime _inspectedDateTime;
        private InspectedCategoryAction _status;
        private long _productCount;
        private IList<string> _deferredActionIds;
        private bool _isActionsDisabled;
        private bool _isProcessing;

        public InspectedCategoryVm()
        {
            // Each pair names a computed property first and a stored property it reads second. The
            // computed getters have no setter and raise nothing themselves, so a new computed
            // property needs its own pair here.
            this.RedeliverPropertyChanges(nameof(InspectedText), nameof(Status));
            this.RedeliverPropertyChanges(nameof(InspectedDate), nameof(Status));
            this.RedeliverPropertyChanges(nameof(IsInspected), nameof(Status));
            this.RedeliverPropertyChanges(nameof(HasDeferredActions), nameof(Status));
            this.RedeliverPropertyChanges(nameof(ProductCountText), nameof(ProductCount));
        }

        public string Name { get; set; }
        public string InspectedById { get; set; }

        public string InspectedByName
        {
            get => _inspectedByName;
            set
            {
                _inspectedByName = value;
                OnPropertyChanged(nameof(InspectedByName));
            }
        }

        public DateTime InspectedDateTime
        {
            get => _inspectedDateTime;
            set
            {
                _inspectedDateTime = value;
                OnPropertyChanged(nameof(InspectedDateTime));
            }
        }

        public InspectedCategoryAction Status
        {
            get => _status;
            set
            {
                _status = value;
                OnPropertyChanged(nameof(Status));
            }
        }

        public long ProductCount
        {
            get => _productCount;
            set
            {
                _productCount = value;
                OnPropertyChanged(nameof(ProductCount));
            }
        }

        public string ProductCountText
        {
            get
            {
                if (ProductCount <= 0)
                {
                    return string.Empty;
                }

                // Example: 1 gives "(1 " plus the lower-cased singular string and ")", and 3 gives
                // the lower-cased plural form. Zero or negative counts return an empty string
                // above.
                return $"({ProductCount} {(ProductCount == 1 ? AppStrings.Product.ToLower() : AppStrings.Products.ToLower())})";
            }
        }

        public bool IsInspected => Status == InspectedCategoryAction.Inspected;

        public string InspectedText => IsInspected
            ? InspectedByName
            : AppStrings.NotInspected;

        public string InspectedDate => IsInspected
            ? InspectedDateTime.ToDateTimeFormat(DateTimeFormatType.DateTimeFormat)
            : AppStrings.NotInspected;

        #region HasDeferredActions members

        /// <summary>
        /// A null list and an empty list both count as no deferred actions.
        /// </summary>
        public bool HasDeferredActions => DeferredActionIds?.Any() ?? false;

        public IList<string> DeferredActionIds
        {
            get => _deferredActionIds;
            set
            {
                _deferredActionIds = value;
                OnPropertyChanged(nameof(DeferredActionIds));
                OnPropertyChanged(nameof(HasDeferredActions));

                // Once no deferred ids remain, the manual processing flag is cleared too, so
                // IsProcessing falls back to false. IsProcessing is raised either way because its
                // getter reads the list.
                if (!HasDeferredActions)
                {
                    _isProcessing = false;
                }

                OnPropertyChanged($"{nameof(IsProcessing)}");
            }
        }

        public bool IsActionsDisabled
        {
            get => _isActionsDisabled;
            set
            {
                _isActionsDisabled = value;
                OnPropertyChanged(nameof(IsActionsDisabled));
            }
        }

        #endregion

        public bool IsProcessing
        {
            // True while the flag is set or any deferred id remains, so setting false shows no
            // effect until the list empties. Example: flag false and list ["a"] reads true;
            // setting the list to empty then reads false.
            get => _isProcessing || HasDeferredActions;
            set
            {
                _isProcessing = value;
                OnPropertyChanged(nameof(IsProcessing));
            }
        }
    }
}
