/*
 * View model for one product row in a grouped, markable list. Setters store values and raise
 * notifications only when the value changes. On read, PrimaryAction and SecondaryActions are
 * overridden by the deferred id list and the completion State, so the stored actions appear only
 * when neither applies. Assigning a subcategory copies its order index and name into the grouping
 * fields. The constructor ties the date and inspector texts to their source properties and builds
 * the single-item undo list shown while actions are deferred.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Xamarin.Forms;
using System.Linq;
using ZennoVex.Services.App.Models.UseBy;

namespace ZennoVex.Models.UseBy
{
    public class ProductVm : IdVm, IMultiMarkedNameDataItem, INameDataVm, IGroupVm
    {
        private ProductSubcategoryVm _subcategory;

        private ProductActionVm _primaryAction;

        private IList<ProductActionVm> _secondaryActions = new List<ProductActionVm>();

        private DateTime? _useByDate;

        private string _inspectedByName;

        private ProductStateVm _state;

        private bool _isActionsDisabled;

        private DateTime? _useByDateHistoryUndo;
        private string _inspectedByIdHistoryUndo;
        private string _inspectedByNameHistoryUndo;
        private ProductActionVm _primaryActionHistoryUndo;
        private IList<ProductActionVm> _secondaryActionsHistoryUndo;

        private bool _isMarked;

        public int GroupKey { get; set; }
        public string Name { get; set; }
        public string Code { get; set; }

        public ProductSubcategoryVm Subcategory
        {
            get => _subcategory;
            set
            {
                // This is a reference check, so reassigning the same instance does nothing.
                // Setting null clears the reference but leaves GroupKey and GroupName at their
                // previous values, and neither of those raises a notification.
                if (!ReferenceEquals(_subcategory, value))
                {
                    _subcategory = value;
                    OnPropertyChanged(nameof(Subcategory));

                    if (_subcategory != null)
                    {
                        GroupKey = _subcategory.OrderIndex;
                        GroupName = _subcategory.Name;
                    }
                }
            }
        }

        public ProductActionVm PrimaryAction
        {
            get
            {
                // Order of precedence: any deferred id shows Processing. Otherwise a Done, Reduced
                // or OffShow state maps to its matching action. Any other state, including None,
                // returns the stored action.
                if (HasDeferredActions)
                {
                    return ProductActionVm.Processing;
                }

                if (IsCompleted)
                {
                    switch (State)
                    {
                        case ProductStateVm.Done:
                            return ProductActionVm.Done;
                        case ProductStateVm.Reduced:
                            return ProductActionVm.Reduced;
                        case ProductStateVm.OffShow:
                            return ProductActionVm.OffShown;
                    }
                }

                return _primaryAction;
            }
            set
            {
                if (value != _primaryAction)
                {
                    _primaryAction = value;
                    // The notification is posted to the main thread, so it arrives after the
                    // setter returns. The comparison is made against the stored field, not against
                    // the value the getter returns.
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        OnPropertyChanged(nameof(PrimaryAction));
                    });
                }
            }
        }

        public IList<ProductActionVm> SecondaryActions
        {
            // While actions are deferred, the undo list from the constructor replaces the stored
            // list. A list assigned in the meantime is kept and shows once the deferred ids clear.
            get => HasDeferredActions ? _undoAction : _secondaryActions;
            set
            {
                if (value != _secondaryActions)
                {
                    _secondaryActions = value;
                    OnPropertyChanged(nameof(SecondaryActions));
                }
            }
        }

        public DateTime? UseByDate
        {
            get => _useByDate;
            set
            {
                if (_useByDate != value)
                {
                    _useByDate = value;
                    OnPropertyChanged(nameof(UseByDate));
                }
            }
        }

        public string InspectedById { get; set; }

        public string InspectedByName
        {
            get => _inspectedByName;
            set
            {
                if (_inspectedByName != value)
                {
                    _inspectedByName = value;
                    OnPropertyChanged(nameof(InspectedByName));
                }
            }
        }

        public ProductStateVm State
        {
            get => _state;
            set
            {
                if (_state != value)
                {
                    _state = value;
                    OnPropertyChanged(nameof(State));
                }
            }
        }

        /// <summary>
        /// A missing date reads as "-".
        /// </summary>
        public string UseByDateText => UseByDate == null 
            ? "-"
            : UseByDate.ToDateTimeFormat(DateTimeFormatType.DateFormat);

        public string InspectedByText => IsCompleted
            ? InspectedByName
            : AppStrings.NotInspected;

        /// <summary>
        /// Any state other than None counts as completed, which also drives InspectedByText and the
        /// PrimaryAction mapping.
        /// </summary>
        public bool IsCompleted => State != ProductStateVm.None;

        public bool IsActionsDisabled
        {
            get => _isActionsDisabled;
            set
            {
                if (_isActionsDisabled != value)
                {
                    _isActionsDisabled = value;
                    OnPropertyChanged(nameof(IsActionsDisabled));
                }
            }
        }

        /// <summary>
        /// Set by the Subcategory setter; this is a plain property with no notification.
        /// </summary>
        public string GroupName { get; set; } = string.Empty;

        public bool IsMarked
        {
            get => _isMarked;
            set
            {
                if (_isMarked != value)
                {
                    _isMarked = value;
                    OnPropertyChanged(nameof(IsMarked));
                }
            }
        }

        public string InspectionId { get; set; }

        public string CategoryId { get; set; }
        public string ProductId { get; set; }

        public ProductVm()
        {
            // Each pair names a computed text first and a property whose change affects it second.
            // The computed getters raise nothing themselves.
            this.RedeliverPropertyChanges(nameof(InspectedByText), nameof(InspectedByName));
            this.RedeliverPropertyChanges(nameof(UseByDateText), nameof(UseByDate));
            this.RedeliverPropertyChanges(nameof(InspectedByText), nameof(State));
            this.RedeliverPropertyChanges(nameof(InspectedByText), nameof(PrimaryAction));
            this.RedeliverPropertyChanges(nameof(UseByDateText), nameof(PrimaryAction));

            _undoAction = new List<ProductActionVm> { ProductActionVm.Undo };
        }

        #region Deferred actions members

        public bool HasDeferredActions => DeferredActionIds?.Any() ?? false;

        private IList<string> _deferredActionIds;
        private IList<ProductActionVm> _undoAction;

        public IList<string> DeferredActionIds
        {
            get => _deferredActionIds;
            set
            {
                // For a List<T>, Equals is reference equality, so the same instance mutated in
                // place raises nothing, while a new list with the same ids does. PrimaryAction and
                // SecondaryActions are raised too because both getters read this list.
                if (!Equals(_deferredActionIds, value))
                {
                    _deferredActionIds = value;
                    OnPropertyChanged(nameof(DeferredActionIds));
                    OnPropertyChanged(nameof(HasDeferredActions));
                    OnPropertyChanged(nameof(PrimaryAction));
                    OnPropertyChanged(nameof(SecondaryActions));
                }
            }
        }

        #endregion
    }
}
