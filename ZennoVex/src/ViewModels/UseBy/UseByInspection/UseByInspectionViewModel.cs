/*
 * Drives the daily use-by checklist screen. Initialize works on a background task: it reads
 * settings, clears stored inspections when none exists for the current UTC time, then subscribes
 * to inspection data and to finished inspected-category deferred actions. Each inspection update
 * first fetches product statistics for each category. It then copies the data into the shared
 * Inspection object on the main thread and rebuilds titles, the three bound collections, the
 * availability flags and the completion statistics. Commands toggle categories, open category
 * checklists, add or remove products and submit. A toggled category stays IsProcessing until its
 * finished deferred action arrives.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.UseBy;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using ZennoVex.ViewModels.UseBy.UseByChecklist;
using ZennoVex.Services.App.Extensions;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.UseBy;
using Acr.UserDialogs;
using System.Windows.Input;
using ZennoVex.Services.App.Services.DeferredActions;
using Splat;
using ZennoVex.Services.App.Subscriptions;
using Xamarin.Forms;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

namespace ZennoVex.ViewModels.UseBy.UseByInspection
{
    public class UseByInspectionViewModel : UseByBaseViewModel
    {
        #region Private members

        /// <summary>
        /// OnInspectionLoaded updates this instance in place through CopyPropertiesFrom rather than
        /// replacing it, so bindings and callbacks that reference it keep seeing current data.
        /// </summary>
        private InspectionVm _inspection = new InspectionVm();
        private string _checklistForTitle = string.Empty;
        private string _dueTitle = string.Empty;
        private string _dueText = string.Empty;
        private ObservableCollection<InspectedCategoryVm> _inspectedCategories = new ObservableCollection<InspectedCategoryVm>();
        private ObservableCollection<ProductCategoryVm> _productCategories = new ObservableCollection<ProductCategoryVm>();
        private ObservableCollection<ProductVm> _addedProducts = new ObservableCollection<ProductVm>();
        private bool _isProductCategoriesAvailable;
        private bool _isInspectionCategoriesAvailable;
        private bool _isAddedProductAvailable;
        /// <summary>
        /// Assigned inside the background task in Initialize; it holds the subscription that feeds
        /// OnInspectionLoaded.
        /// </summary>
        private IDataChangeListener _inspectionListener;
        /// <summary>
        /// Resolved from the Splat locator on every access rather than cached.
        /// </summary>
        protected IDeferredActionService DeferredActionService => Locator.Current.GetService<IDeferredActionService>();
        #endregion

        #region Properties
        public InspectionVm Inspection
        {
            get { return _inspection; }
            set
            {
                _inspection = value;
                OnPropertyChanged();
            }
        }

        public string ChecklistForTitle
        {
            get { return _checklistForTitle; }
            set
            {
                _checklistForTitle = value;
                OnPropertyChanged();
            }
        }
        public string DueTitle
        {
            get { return _dueTitle; }
            set
            {
                _dueTitle = value;
                OnPropertyChanged();
            }
        }
        public string DueText
        {
            get { return _dueText; }
            set
            {
                _dueText = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<InspectedCategoryVm> InspectedCategories
        {
            get { return _inspectedCategories; }
            set
            {
                _inspectedCategories = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<ProductCategoryVm> ProductCategories
        {
            get { return _productCategories; }
            set
            {
                _productCategories = value;
                OnPropertyChanged();
            }
        }
        public ObservableCollection<ProductVm> AddedProducts
        {
            get { return _addedProducts; }
            set
            {
                _addedProducts = value;
                OnPropertyChanged();
            }
        }
        public bool IsProductCategoriesAvailable
        {
            get { return _isProductCategoriesAvailable; }
            set
            {
                _isProductCategoriesAvailable = value;
                OnPropertyChanged();
            }
        }
        public bool IsInspectionCategoriesAvailable
        {
            get { return _isInspectionCategoriesAvailable; }
            set
            {
                _isInspectionCategoriesAvailable = value;
                OnPropertyChanged();
            }
        }
        public bool IsAddedProductAvailable
        {
            get { return _isAddedProductAvailable; }
            set
            {
                _isAddedProductAvailable = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Filled from the inspection settings during Initialize; when true, Submit refuses to run
        /// until the inspection counts as fully completed.
        /// </summary>
        public bool IsRequiredFullCompletion { get; set; }

        /// <summary>
        /// Remembers which product category is open, so orientation changes and later loads in
        /// landscape tablet mode can reopen it; the checklist close callback also updates it.
        /// </summary>
        public ProductCategoryVm SelectedProductCategoryVm { get; set; }

        /// <summary>
        /// Computed from the status and raises no notification of its own, so code that changes
        /// data calls OnPropertyChanged(nameof(CanBeSubmitted)) afterwards.
        /// </summary>
        public bool CanBeSubmitted => _inspection.Status == InspectionStatusVm.InProgress;

        #endregion

        #region Commands

        /// <summary>
        /// Each read of these properties builds a new LockedCommand around its handler.
        /// </summary>
        public ICommand OpenProductCategoryCommand => new LockedCommand(OpenProductCategory);
        public ICommand ToggleInspectedCategoryCommand => new LockedCommand(ToggleInspectedCategory);
        public ICommand SubmitCommand => new LockedCommand(Submit);
        public ICommand RemoveAddedProductCommand => new LockedCommand(RemoveAddedProduct);
        #endregion Commands

        public UseByInspectionViewModel()
        {
            BarTitle = AppStrings.UseByDate;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // The loading stub is shown before the background task starts, so the page has a
            // placeholder while settings and data load.
            NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
            Task.Run(async() =>
            {
                var setting = await InspectionService.GetSettings();
                if (setting != null)
                {
                    IsRequiredFullCompletion = setting.IsRequiredFullCompletion;
                }

                // Deletion happens before subscribing, so the subscription starts after stored
                // inspections from another period have been cleared.
                var isExist = await InspectionService.IsExist(DateTime.UtcNow);
                if (!isExist)
                {
                    await InspectionService.DeleteAll();
                }

                // Later inspection changes arrive through OnInspectionLoaded, already mapped from
                // the Inspection model to InspectionVm.
                _inspectionListener = Subscribe<Inspection, InspectionVm>(InspectionService, OnInspectionLoaded);
                // Filters deferred actions by the inspected-category strategy id and by the
                // Finished status ordinal, passed as a string; each change delivers the matching
                // list to OnInspectedCategoryUpdated.
                this.SubscribeOnList<BaseDeferredAction>(
                    DeferredActionService,
                    OnInspectedCategoryUpdated,
                    DeferredActionService.DeferredActionsByTypeAndStatus,
                    true,
                    DeferredActionType.InspectedCategoryAction.ToStrategyId(),
                    DeferredActionStatus.Finished.Ordinal().ToString());
            });
        }

        /// <summary>
        /// Returns true in both branches, so the close is always reported as handled: an open
        /// popover is dismissed first, and otherwise the dashboard opens.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            if (IsPopoverVisible)
            {
                IsPopoverVisible = false;
                return true;
            }
            await NavigationService.MenuViewModel.OpenDashboard();
            return true;
        }

        /// <summary>
        /// Finishes optimistic toggles started by ToggleInspectedCategory. Each finished action's
        /// new state is mapped and matched by Id. Only entries still flagged IsProcessing are
        /// updated, so repeated deliveries of an already applied action change nothing.
        /// </summary>
        private void OnInspectedCategoryUpdated(IEnumerable<BaseDeferredAction> newData)
        {
            var deferredActions = newData?.ToList();
            // A null or empty delivery returns early.
            if (deferredActions == null || deferredActions.Count() == 0)
                return;

           
            foreach (var deferredAction in deferredActions)
            {
                var inspectedCategoryModel = deferredAction.GetNewState<InspectedCategory>();
                InspectedCategoryVm inspectedCategory = Mapper.Map<InspectedCategory, InspectedCategoryVm>(inspectedCategoryModel);
                // For example, a finished action for category "c1" with status Inspected clears
                // IsProcessing on the displayed "c1" and sets its status to Inspected.
                var model = InspectedCategories.FirstOrDefault(x => x.Id == inspectedCategory.Id);

                if (model != null && model.IsProcessing)
                {
                    model.IsProcessing = false;
                    model.Status = inspectedCategory.Status;
                    // UpdateStatistic reads the InspectedCategories collection, which already
                    // holds the new status. The matching entry in Inspection.InspectedCategories
                    // is then synced separately.
                    UpdateStatistic(Inspection);

                    model = Inspection.InspectedCategories.FirstOrDefault(x => x.Id == inspectedCategory.Id);
                    if (model != null)
                    {
                        model.IsProcessing = false;
                        model.Status = inspectedCategory.Status;
                    }
                }
               
            }

        }
        /// <summary>
        /// The result of SynchronizeAsync is not used here; the screen changes only through the
        /// subscriptions set up in Initialize.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();
            await InspectionService.SynchronizeAsync();
        }
        public override Task SetupToolBar()
        {
            // The toolbar is cleared first because OnInspectionLoaded calls this on every update,
            // and repeated calls would otherwise stack search buttons.
            ToolbarItems.Clear();

            // A missing or submitted inspection gets no search button, so products cannot be added
            // after submission.
            if (Inspection == null || Inspection.IsSubmitted)
            {
                return Task.CompletedTask;
            }

            var searchItem = new ToolbarButtonItem
            {
                Source = "bar_icon_magnifying_glass.png",
                OnTap = OpenSearchPage,
                ItemAutomationId = "ToolbarButtonItemSearch",
                ItemAutomationName = AppStrings.Search
            };

            ToolbarItems.Add(searchItem);

            return Task.CompletedTask;
        }


        /// <summary>
        /// Runs on whatever thread the subscription uses. Statistics are gathered there, and all
        /// bound state changes are made on the main thread.
        /// </summary>
        private async void OnInspectionLoaded(InspectionVm newData)
        {
            // Empty data is data that is null, has a blank Id, or whose category lists both have
            // Count 0. A null list does not count as empty: a null InspectedCategories with an
            // empty ProductCategories list still continues past this check.
            if (newData == null || string.IsNullOrWhiteSpace(newData.Id) || (newData.InspectedCategories?.Count == 0 && newData.ProductCategories?.Count == 0))
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    IsDataAvailable = false;
                    IsDataInitializing = false;
                    OnPropertyChanged(nameof(CanBeSubmitted));
                });
                    
                return;
            }

            // Statistics are awaited one category at a time and written onto newData's category
            // objects before they are copied into Inspection.
            if (newData.ProductCategories?.Count > 0)
            {
                foreach (var productCategory in newData.ProductCategories)
                {
                    //Get product statistic for each category
                    var productStatistic = await ProductService.GetStatisticByCategory(productCategory.Id);
                    productCategory.AllCount = productStatistic.AllCount;
                    productCategory.CompletedCount = productStatistic.CompletedCount;
                    productCategory.PercentCompleted = productStatistic.PercentCompleted;
                }
            }

            // Must use main thread to change data and view can be updated
            Device.BeginInvokeOnMainThread(async () =>
            {
                // Copying into the existing Inspection object must happen first, because every
                // line below reads from Inspection, not from newData.
                Inspection.CopyPropertiesFrom(newData);
                await SetupToolBar();
                ChecklistForTitle = $"{AppStrings.ChecklistFor} {Inspection.DueDateTime.ToDateTimeFormat(DateTimeFormatType.DateFormat)}";
                if (!Inspection.IsSubmitted)
                {
                    // Hours, Minutes and Seconds are the TimeSpan components, not totals. A
                    // remaining time of 2h15m shows the hour text for 2, and 0h45m shows the
                    // minute text for 45.
                    if (Inspection.RemainingTime.Hours > 0)
                    {
                        DueTitle = $"{AppStrings.TodayChecklistIsDue} {Inspection.RemainingTime.Hours.ToHourText()}";
                    }
                    else
                    {
                        DueTitle = $"{AppStrings.TodayChecklistIsDue} {Inspection.RemainingTime.Minutes.ToMinuteText()}";
                        // Only the local status changes. Because it leaves InProgress,
                        // CanBeSubmitted turns false once the notification below is raised.
                        if (Inspection.RemainingTime.Minutes == 0 && Inspection.RemainingTime.Seconds == 0)
                        {
                            //No update due to there maybe changed on another device
                            Inspection.Status = InspectionStatusVm.ManualSubmitted;
                        }
                    }
                }

                // This is a separate check rather than an else branch, so it reads the status as
                // it stands after the block above.
                if (Inspection.IsSubmitted)
                {
                    DueTitle = $"{AppStrings.TodayChecklistSubmitted}";
                } 

                // Combines the due time with the OnDate format string filled with the due date, so
                // the text gives both time and date of the deadline.
                DueText = $"{Inspection.DueDateTime.ToDateTimeFormat(DateTimeFormatType.TimeFormat)} {StringHelper.Format(AppStrings.OnDate, Inspection.DueDateTime.ToDateTimeFormat(DateTimeFormatType.DateFormat))}";

                // A new collection is built each time, with a null source list treated as empty.
                ProductCategories = new ObservableCollection<ProductCategoryVm>(Inspection.ProductCategories ?? Enumerable.Empty<ProductCategoryVm>());
                IsProductCategoriesAvailable = ProductCategories.Count > 0;
                // In landscape tablet mode, the first category opens only when nothing is selected
                // yet; later loads leave the user's current selection alone.
                if (IsProductCategoriesAvailable && DeviceService.IsLandscapeTabletMode && SelectedProductCategoryVm == null)
                {
                    //open first product category with blank if not product category is selected
                    SelectedProductCategoryVm = ProductCategories.First();
                    await OpenProductCategory(SelectedProductCategoryVm);
                }

                // Unlike ProductCategories and AddedProducts, this collection is merged into the
                // existing instance instead of being replaced.
                InspectedCategories.Merge(Inspection.InspectedCategories);
                // After submission, actions are disabled on each displayed category, so toggles
                // cannot start.
                if (InspectedCategories.Count > 0 && Inspection.IsSubmitted)
                {
                    foreach (var inspection in InspectedCategories)
                    {
                        inspection.IsActionsDisabled = true;
                    }
                }

                IsInspectionCategoriesAvailable = InspectedCategories.Count > 0;
                AddedProducts = new ObservableCollection<ProductVm>(Inspection.AddedProducts);
                IsAddedProductAvailable = AddedProducts.Count > 0;
                Inspection.PercentCompleted = newData.ServerPercentCompleted;
                // Runs after all three collections have been rebuilt, because UpdateStatistic
                // reads them rather than the Inspection lists.
                UpdateStatistic(Inspection);
                OnPropertyChanged(nameof(CanBeSubmitted));
                // Set last, so the page reports data only after every bound value above is in
                // place.
                IsDataAvailable = true;
            });
        }

        public override async void OrientationChanged()
        {
            base.OrientationChanged();
            // Turning into landscape tablet mode reopens the remembered category, or the first one
            // when none has been selected.
            if (IsProductCategoriesAvailable && DeviceService.IsLandscapeTabletMode)
            {
                if (SelectedProductCategoryVm == null)
                {
                    SelectedProductCategoryVm = ProductCategories.First();
                }
                await OpenProductCategory(SelectedProductCategoryVm);
            }
        }

        /// <summary>
        /// Calculates the inspect completion.
        /// </summary>
        private void UpdateStatistic(InspectionVm inspection)
        {
            // A null inspection leaves every statistic unchanged. Example: two product categories
            // with 10/4 and 5/5, three inspected categories with two marked Inspected, and two
            // added products with one completed give 20 in all, 12 completed and 60 percent.
            if (inspection == null)
            {
                return;
            }
            var all = 0;
            var completed = 0;

            // Calculate the statistic for product categories
            if (ProductCategories?.Count > 0)
            {
                foreach (var category in ProductCategories)
                {
                    // Product categories add their own item counts, taken from the statistics
                    // fetched in OnInspectionLoaded.
                    all += category.AllCount;
                    completed += category.CompletedCount;
                }
            }

            // Calculate the statistic for inspection categories
            if (InspectedCategories?.Count > 0)
            {
                foreach (var category in InspectedCategories)
                {
                    // Each inspected category counts as one unit, however many items it covers.
                    all += 1;
                    if (category.Status == InspectedCategoryAction.Inspected)
                    {
                        completed += 1;
                    }
                }
            }

            // Calculate the statistic for added products
            if (AddedProducts?.Count > 0)
            {
                // Each added product counts as one unit, and IsCompleted decides whether it counts
                // as done.
                all += AddedProducts.Count;
                completed += AddedProducts.Count(x => x.IsCompleted);
            }

            // Setup values to property
            inspection.AllCount = all;
            // An AllCount of zero gives 0 percent rather than a division by zero.
            inspection.CompletedCount = completed;

            // Calculate percent completed
            inspection.PercentCompleted = inspection.AllCount != 0 ? ((double)inspection.CompletedCount / (double)inspection.AllCount) * 100 : 0;
            inspection.OnPropertyChanged(nameof(CanBeSubmitted));
        }

        /// <summary>
        /// Opens the product category.
        /// </summary>
        /// <returns>The product category.</returns>
        /// <param name="param">Parameter.</param>
        private async Task OpenProductCategory(object param)
        {
            // Parameters that are not a ProductCategoryVm do nothing. The navigation data is the
            // category Id, and the init callback passes the inspection Id and the submitted flag
            // to the checklist.
            if (param is ProductCategoryVm model)
            {
                var vm = await NavigationService.OpenAsync<UseByChecklistViewModel>(model.Id, vmInit =>
                {
                    vmInit.InspectionId = _inspection.Id;
                    vmInit.IsSubmitted = _inspection.IsSubmitted;
                });

                if (vm != null)
                {
                    // The close callback expects the category Id as a string. It reselects the
                    // matching category, or null when none matches, and recomputes the statistics.
                    vm.OnCloseCallback = (arg) =>
                    {
                        SelectedProductCategoryVm = ProductCategories.FirstOrDefault(x => x.Id == (string)arg);
                        UpdateStatistic(Inspection);
                    };
                }
                // The selection is set after navigation returns, whether or not a view model came
                // back.
                SelectedProductCategoryVm = model;
            }
        }

        /// <summary>
        /// Toggles the inspected category.
        /// </summary>
        /// <returns>The inspected category.</returns>
        /// <param name="param">Parameter.</param>
        private async Task ToggleInspectedCategory(object param)
        {
            // A submitted inspection ignores toggles, and a null Inspection counts as not
            // submitted.
            if (Inspection?.IsSubmitted ?? false)
            {
                return;
            }

            if (param is InspectedCategoryVm inspectedCategory)
            {
                // While a toggle waits for its finished deferred action, further taps on that
                // category are ignored; OnInspectedCategoryUpdated clears the flag.
                if (inspectedCategory.IsProcessing)
                {
                    return;
                }

                inspectedCategory.IsProcessing = true;
                // The change shows at once before the service call. Unmarking clears the inspector
                // fields but leaves InspectedDateTime as it was.
                if (inspectedCategory.IsInspected)
                {
                    inspectedCategory.InspectedById = string.Empty;
                    inspectedCategory.InspectedByName = string.Empty;
                    inspectedCategory.Status = InspectedCategoryAction.NotInspected;  
                }
                else
                {
                    // Marking records the current user and the device's local time.
                    inspectedCategory.InspectedById = UserProfileService.Profile.Id;
                    inspectedCategory.InspectedByName = UserProfileService.Profile.Name;
                    inspectedCategory.InspectedDateTime = DateTime.Now;
                    inspectedCategory.Status = InspectedCategoryAction.Inspected;
                }
                // The service call runs on the thread pool with the new status; IsProcessing stays
                // set until the deferred action completes.
                await Task.Run(() => InspectionService.PerformInspectedCategoryAction(Inspection.Id, inspectedCategory.Id, inspectedCategory.Status));
            }
        }

        /// <summary>
		/// Opens the search page.
		/// </summary>
		private async void OpenSearchPage()
        {
            // Opens a modal selector whose provider gets LoadSearchProduct and the current
            // AddedProducts. On close, the selection is passed to UpdateProductList.
            await NavigationService.OpenModalAsync<ToggleItemSelectorViewModel>(
                new SimpleApiSearchMultiDataProvider(LoadSearchProduct, null, AddedProducts),
                vm =>
                {
                    vm.BarTitle = AppStrings.AddProducts;
                    vm.OnCloseCallback = UpdateProductList;
                    vm.EmptyListPlaceholder = AppStrings.NoProductsFound;
                    vm.ToggleOnPopupText = AppStrings.ProductAdded;
                    vm.ToggleOffPopupText = AppStrings.ProductRemoved;
                });
        }

        /// <summary>
        /// Loads the search product.
        /// </summary>
        /// <returns>The search product.</returns>
        /// <param name="parameters">Parameters.</param>
        private async Task<IEnumerable<INameDataVm>> LoadSearchProduct(object[] parameters)
        {
            // The first parameter must be a non-blank string. An empty array or a value such as "
            // " returns an empty list without calling the service.
            if (!(parameters.FirstOrDefault() is string searchText) || string.IsNullOrWhiteSpace(searchText))
            {
                return new List<ProductVm>();
            }

            var data = await InspectionService.SearchProducts(Inspection.Id, searchText);
            // The service results are mapped to ProductVm, so the selector receives items it can
            // compare with AddedProducts.
            return Mapper.Map<IList<Product>, IList<ProductVm>>(data);
        }

        /// <summary>
        /// Updates the product list.
        /// </summary>
        /// <returns>The product list.</returns>
        /// <param name="param">Parameter.</param>
        private void UpdateProductList(object param)
        {
            // Compares the selector result with AddedProducts by ProductId on a background task.
            // For example, a current {A, B} and a selection {B, C} remove A, add C and leave B
            // alone. Then the whole inspection is saved.
            Task.Run(async () =>
            {
                try
                {
                    if (param != null)
                    {
                        // Anything that is not an IEnumerable<INameDataVm> is skipped, and OfType
                        // drops items that are not ProductVm.
                        var newProductModels = param as IEnumerable<INameDataVm>;
                        if (newProductModels != null)
                        {
                            var updatedProducts = new List<ProductVm>(newProductModels.OfType<ProductVm>());

                            // Get removed products
                            if(AddedProducts?.Count > 0)
                            {
                                foreach (var item in AddedProducts)
                                {
                                    // Any current product missing from the selection is removed
                                    // from the inspection, and its Id is dropped from
                                    // AddedProductIds.
                                    if (updatedProducts.FirstOrDefault(x => x.ProductId == item.ProductId) == null)
                                    {
                                        // Remove product
                                        var product = Mapper.Map<ProductVm, Product>(item);
                                        await ProductService.RemoveProductFromInspection(Inspection.Id, product);
                                        if (Inspection.AddedProductIds.Contains(product.Id))
                                        {
                                            Inspection.AddedProductIds.Remove(product.Id);
                                        }
                                    }
                                }
                            }

                            // Save products
                            foreach (var item in updatedProducts)
                            {
                                // Only products not already in AddedProducts are added.
                                // AddedProducts itself is not changed in this method.
                                if (AddedProducts?.FirstOrDefault(x => x.ProductId == item.ProductId) == null)
                                {
                                    var product = Mapper.Map<ProductVm, Product>(item);
                                    await ProductService.AddProductToInspection(Inspection.Id, product);
                                    Inspection.AddedProductIds.Add(product.Id);
                                }
                            }

                            // Update inspection
                            var inspectionModel = Mapper.Map<InspectionVm, Inspection>(Inspection);

                            //To avoid update try again, status will be updated when success response returned from server
                            await InspectionService.Update(inspectionModel);
                        }
                    }
                }
                catch (Exception exc)
                {
                    // Exceptions are reported through TrackError and swallowed, so a failed add or
                    // remove does not fault the background task.
                    exc.TrackError();
                }
            });
        }

        /// <summary>
        /// Submit inspection
        /// </summary>
        public async Task Submit()
        {
            // Check if full complete is required for submit
            if (IsRequiredFullCompletion)
            {
                // With full completion required, the service check must pass and every inspected
                // category must be marked. A null category list passes the local check.
                if (!await InspectionService.CheckInspectionCompleted()
                   //All categories
                   || (Inspection.InspectedCategories?.Any(x => !x.IsInspected) ?? false))
                {
                    await UserDialogs.Instance.AlertAsync(AppStrings.FullCompleteRequired, AppStrings.Error, AppStrings.OK);
                    return;
                }
            }
            // No local state changes here; the call only sends the submit request for the current
            // inspection Id.
            await Task.Run(async () =>
            {
                await InspectionService.Submit(Inspection.Id);
            });
        }

        /// <summary>
        /// Removes the added product.
        /// </summary>
        /// <returns>The added product.</returns>
        /// <param name="param">Parameter.</param>
        private async Task RemoveAddedProduct(object param)
        {
            // Parameters that are not a ProductVm do nothing. Otherwise the product is removed
            // from the inspection, then the product record is deleted, then its Id is dropped and
            // the inspection is saved.
            await Task.Run(async () =>
            {
                if (param is ProductVm model)
                {

                    var product = Mapper.Map<ProductVm, Product>(model);
                    await ProductService.RemoveProductFromInspection(Inspection.Id, product);
                    await ProductService.Delete(product);
                    if (Inspection.AddedProductIds.Contains(product.Id))
                    {
                        Inspection.AddedProductIds.Remove(product.Id);
                    }
                    // The toast appears before the inspection update is sent, so it confirms the
                    // removal, not the save.
                    AppStrings.ProductRemoved.ToToast(ToastNotifier.ToastType.Info);
                    
                    // Update inspection
                    var inspectionModel = Mapper.Map<InspectionVm, Inspection>(Inspection);

                    //To avoid update try again, status will be updated when success response returned from server
                    await InspectionService.Update(inspectionModel);
                }
            });
        }
    }
}
