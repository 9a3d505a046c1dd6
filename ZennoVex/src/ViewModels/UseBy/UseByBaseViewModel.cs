/*
 * Base view-model for use-by date inspection screens: it runs an action popover and a calendar
 * popover and passes the chosen product actions to the product service. UseByProductActionInvoke
 * stores the product and action in private fields, then either calls the service at once (reduce,
 * off-show, undo) or opens the calendar. A later calendar tap runs SelectedEnterDate, which reads
 * those stored fields to send the date. After each awaited action call except undo, the product is
 * stamped with the signed-in user's id and name. Both services report API state here, and errors
 * of the UbdSpecific kind are shown as a plain message.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using Syncfusion.SfCalendar.XForms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.UseBy;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.App.Services.UseBy;
using ZennoVex.Services.Api.Core;
using ZennoVex.ViewModels.BaseViewModels;

namespace ZennoVex.ViewModels.UseBy
{
    public class UseByBaseViewModel : CachingBaseViewModel
    {
        /// <summary>
        /// Both services are resolved from the Splat locator when the object is built; Initialize
        /// then registers them as sources of API state.
        /// </summary>
        protected IInspectionService InspectionService = Splat.Locator.Current.GetService<IInspectionService>();
        protected IProductService ProductService = Splat.Locator.Current.GetService<IProductService>();

        public UseByBaseViewModel()
        {
        }

        #region Data Properties

        private bool _isActionPopoverVisible;
        public bool IsActionPopoverVisible
        {
            get => _isActionPopoverVisible;
            set
            {
                _isActionPopoverVisible = value;
                // The shared IsPopoverVisible flag follows whichever popover was set last, so
                // closing either one clears it even if the other is still open.
                IsPopoverVisible = value;
                OnPropertyChanged(nameof(IsActionPopoverVisible));
            }
        }

        private bool _isCalendarPopoverVisible;

        public bool IsCalendarPopoverVisible
        {
            get => _isCalendarPopoverVisible;
            set
            {
                _isCalendarPopoverVisible = value;
                IsPopoverVisible = value;
                OnPropertyChanged(nameof(IsCalendarPopoverVisible));
                // Closing always parks the move-to date at a fixed past date; both opening paths
                // set it again to the first of a real month.
                if (!_isCalendarPopoverVisible)
                {
                    CalendarMoveToDate = new DateTime(2000, 1, 1);
                }
            }
        }

        public string CalendarTitleDate
        {
            get
            {
                // Month view shows month and year; any other view mode shows only the year, e.g.
                // "2024".
                if (CalendarViewMode == ViewMode.MonthView)
                {
                    return CalendarDisplayDate.ToMonthYear();
                }

                return CalendarDisplayDate.Year.ToString();
            }
        }

        public ViewMode CalendarViewMode
        {
            get => _calendarViewMode;
            set
            {
                _calendarViewMode = value;
                OnPropertyChanged(nameof(CalendarViewMode));
            }
        }

        public DateTime? CalendarSelectedDate
        {
            get => _calendarSelectedDate;
            set
            {
                _calendarSelectedDate = value;
                OnPropertyChanged(nameof(CalendarSelectedDate));
                // The title and month-navigation flags are computed from the display date, but
                // they are also re-announced when the selection changes.
                OnPropertyChanged(nameof(CalendarTitleDate));
                OnPropertyChanged(nameof(IsCalendarAvailablePrevMonth));
                OnPropertyChanged(nameof(IsCalendarAvailableNextMonth));
            }
        }

        public DateTime CalendarMoveToDate
        {
            get => _calendarMoveToDate;
            set
            {
                _calendarMoveToDate = value;
                OnPropertyChanged(nameof(CalendarMoveToDate));
            }
        }

        public DateTime CalendarDisplayDate
        {
            get => _calendarDisplayDate;
            set
            {
                _calendarDisplayDate = value;
                OnPropertyChanged(nameof(CalendarDisplayDate));
                OnPropertyChanged(nameof(CalendarTitleDate));
                OnPropertyChanged(nameof(IsCalendarAvailablePrevMonth));
                OnPropertyChanged(nameof(IsCalendarAvailableNextMonth));
            }
        }

        /// <summary>
        /// Captured once when the object is created, so it does not move forward if the screen
        /// stays open past midnight.
        /// </summary>
        public DateTime CalendarMinDate { get; } = DateTime.Today;

        public DateTime CalendarMaxDate
        {
            get => _calendarMaxDate;
            set
            {
                _calendarMaxDate = value;
                OnPropertyChanged(nameof(CalendarMaxDate));
            }
        }

        /// <summary>
        /// Compares the first day of the shown month with today. If today is 15 March, March gives
        /// 1 March &gt; 15 March, which is false, so going back is blocked. April gives true.
        /// </summary>
        public bool IsCalendarAvailablePrevMonth => new DateTime(CalendarDisplayDate.Year, CalendarDisplayDate.Month, 1)
                                                    > CalendarMinDate.Date;

        /// <summary>
        /// Both sides are reduced to the first of their month. With the default max of
        /// DateTime.MaxValue, every month before December 9999 allows moving forward.
        /// </summary>
        public bool IsCalendarAvailableNextMonth => new DateTime(CalendarDisplayDate.Year, CalendarDisplayDate.Month, 1)
                                                    < new DateTime(CalendarMaxDate.Year, CalendarMaxDate.Month, 1);

        private bool _isNoDateVisible;

        public bool IsNoDateVisible
        {
            get => _isNoDateVisible;
            set
            {
                _isNoDateVisible = value; 
                OnPropertyChanged(nameof(IsNoDateVisible));
            }
        }

        #endregion

        #region Commands

        /// <summary>
        /// Each read of these properties builds a new LockedCommand instance.
        /// </summary>
        public ICommand ToggleCalendarPopoverCommand => new LockedCommand(ToggleCalendarPopover);

        public ICommand PopupBackgroundTapCommand => new LockedCommand(PopupBackgroundTap);

        public ICommand CalendarCellTappedCommand => new LockedCommand(CalendarCellTapped);

        #endregion

        #region Base

        /// <summary>
        /// A UbdSpecific error becomes a message-type warning and returns false without reaching
        /// the base handler; every other state goes to the base handler.
        /// </summary>
        protected override bool OnApiStateChanged(object sender, ApiState apistate)
        {
            if (apistate?.ApiErrorInfo?.ApiError == ApiError.UbdSpecific)
            {
                WarningType = WarningTypes.Message;
                Message = apistate.ApiErrorInfo.Message;
                return false;
            }

            return base.OnApiStateChanged(sender, apistate);
        }

        /// <summary>
        /// The base setup runs first, then both services get their API state listeners.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            AddApiStateListenerToService(InspectionService);
            AddApiStateListenerToService(ProductService);
        }

        #endregion

        #region Commands Implementation

        private void ToggleCalendarPopover()
        {
            IsCalendarPopoverVisible = !IsCalendarPopoverVisible;
        }

        public virtual void PopupBackgroundTap()
        {
            IsCalendarPopoverVisible = false;
        }

        #endregion
        
        #region SelectActions
        /// <summary>
        /// The selection, move-to and display dates all start at today; the max date starts
        /// unbounded, and the view mode starts at the enum's default value.
        /// </summary>
        private DateTime? _calendarSelectedDate = DateTime.Today;
        private DateTime _calendarMoveToDate = DateTime.Today;
        private DateTime _calendarDisplayDate = DateTime.Today;
        private ViewMode _calendarViewMode;
        private DateTime _calendarMaxDate = DateTime.MaxValue;

        /// <summary>
        /// Set by UseByProductActionInvoke and read later by SelectedEnterDate, so a calendar tap
        /// acts on the product and action chosen last.
        /// </summary>
        private ProductVm _selectedProduct;
        private ProductActionVm _selectedProductAction;

        /// <summary>
        /// Does nothing if no product has been chosen yet. The date is written to the product
        /// before the service call, and it may be null.
        /// </summary>
        public async Task SelectedEnterDate(DateTime? date)
        {
            if (_selectedProduct == null)
            {
                return;
            }

            var product = _selectedProduct;

            product.UseByDate = date;

            IsCalendarPopoverVisible = false;

            // A stored action of EnterDate sends EnterDate; any other stored action, in practice
            // the discard path, sends DiscardAndEnterDate.
            await ProductService.PerformAction(product.Id,
                _selectedProductAction == ProductActionVm.EnterDate
                    ? ProductAction.EnterDate
                    : ProductAction.DiscardAndEnterDate,
                product.UseByDate);

            CompleteProduct(product);
        }

        public async Task UseByProductActionInvoke(ProductVm product, ProductActionVm action)
        {
            // A null product or Done returns early and leaves the previous selection unchanged.
            if (product == null)
            {
                return;
            }

            if (action == ProductActionVm.Done)
            {
                return;
            }

            _selectedProduct = product;
            _selectedProductAction = action;

            // The action popover is closed before dispatching, because the enter-date and discard
            // paths open the calendar popover next.
            IsActionPopoverVisible = false;

            switch (action)
            {
                case ProductActionVm.EnterDate:
                    // Enter-date and discard only prepare the calendar and are not awaited; their
                    // service call happens later, through SelectedEnterDate.
                    InvokeEnterDateAction(product);
                    break;
                case ProductActionVm.Reduce:
                    await InvokeReduceAction(product);
                    break;
                case ProductActionVm.DiscardAndEnterDate:
                    InvokeDiscardAction(product);
                    break;
                case ProductActionVm.OffShow:
                    await InvokeOffShowAction(product);
                    break;
                case ProductActionVm.Undo:
                    await InvokeUndo(product);
                    break;
                default:
                    break;
            }
        }

        private async void InvokeEnterDateAction(ProductVm product)
        {
            // Preselects the product's date, raised to today if it is in the past. A date three
            // days ago becomes today, and null stays null, so no day is selected.
            CalendarSelectedDate = product.UseByDate != null
                ? (product.UseByDate.Value.Date >= DateTime.Today
                    ? product.UseByDate.Value.Date
                    : DateTime.Today)
                : (DateTime?)null;

            var day = CalendarSelectedDate ?? DateTime.Today;
            // Jumps the calendar to the first day of the selected month, or of the current month
            // when there is no selection.
            CalendarMoveToDate = new DateTime(day.Year, day.Month, 1);
            IsNoDateVisible = false;
            IsCalendarPopoverVisible = true;
        }

        private async Task InvokeReduceAction(ProductVm product)
        {
            await ProductService.PerformAction(product.Id, ProductAction.Reduce, product.UseByDate);
            CompleteProduct(product);
        }

        private void InvokeDiscardAction(ProductVm product)
        {
            CalendarSelectedDate = product.UseByDate != null
                ? (product.UseByDate.Value.Date >= DateTime.Today
                    ? product.UseByDate.Value.Date
                    : DateTime.Today)
                : (DateTime?)null;

            // Unlike enter-date, discard always opens on the current month whatever date is
            // preselected, and it shows the no-date option.
            var day = DateTime.Today;
            CalendarMoveToDate = new DateTime(day.Year, day.Month, 1);
            IsNoDateVisible = true;
            IsCalendarPopoverVisible = true;
        }

        private async Task InvokeOffShowAction(ProductVm product)
        {
            await ProductService.PerformAction(product.Id, ProductAction.OffShow, null);
            CompleteProduct(product);
        }

        private async Task InvokeUndo(ProductVm product)
        {
            // Undo does not call CompleteProduct, so the inspector fields are left as they are.
            await ProductService.UndoLocalAction(product.Id);
        }

        private void CompleteProduct(ProductVm product)
        {
            // Without a loaded profile the product is not stamped.
            if (product == null || UserProfileService.Profile == null)
            {
                return;
            }

            product.InspectedById = UserProfileService.Profile.Id;
            product.InspectedByName = UserProfileService.Profile.Name;
        }

        private async Task CalendarCellTapped(object obj)
        {
            // Arguments of any other type are ignored, as are taps on days before CalendarMinDate.
            if (obj is CalendarTappedEventArgs args)
            {
                var date = args.DateTime;
                if (date.Date >= CalendarMinDate.Date)
                {
                    await SelectedEnterDate(date);
                }
            }
        }
        #endregion
        
        #region Events Implementations

        public override void OrientationChanged()
        {
            base.OrientationChanged();
            // Only the shared flag is cleared; the separate action and calendar flags keep their
            // values.
            IsPopoverVisible = false;
        }

        #endregion
    }
}
