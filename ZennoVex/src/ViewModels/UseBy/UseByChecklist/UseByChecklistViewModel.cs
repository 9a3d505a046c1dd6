/*
 * Runs the product checklist for one category of an inspection: it lists that category's products,
 * moves to the previous, next or a chosen category, and keeps a sort order for each product
 * subgroup. Initialize takes the category id from the navigation data and calls
 * ChecklistSubscribe. That method drops the existing inspection and product subscriptions, then on
 * the main thread clears the product list and the subgroup sort map before subscribing again.
 * OnInspectionLoaded fills the per-category counters and the previous/next state. OnProductsLoaded
 * accepts only products of the current category: it orders each subgroup by name on the first
 * batch and merges later batches into the existing list.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Models.UseBy;
using ZennoVex.Services.App.Models.UseBy;
using ZennoVex.Services.App.Subscriptions;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.UseBy.UseByChecklist
{
    public class UseByChecklistViewModel : UseByBaseViewModel
    {
        private ProductCategoryVm _currentCategory = new ProductCategoryVm();
        private ObservableCollection<ProductVm> _productsList = new ObservableCollection<ProductVm>();

        private bool _isSortingPopoverVisible;

        private string _prevCategoryName = string.Empty;
        private bool _isPrevCategoryAvailable;

        private string _nextCategoryName = string.Empty;
        private bool _isNextCategoryAvailable;

        private bool _isCategoryListAvailable;

        private bool _isCategoriesPopoverVisible;

        private ObservableCollection<ProductCategoryVm> _categoriesList = new ObservableCollection<ProductCategoryVm>();
        
        /// <summary>
        /// Passed to the product subscription when ChecklistSubscribe's queued block runs, so it
        /// must be set by then.
        /// </summary>
        public string InspectionId;
        /// <summary>
        /// Id of the category on screen. It filters the product subscription, decides which product
        /// batches are accepted and locates the category for previous/next moves.
        /// </summary>
        private string _currentCategoryId { get; set; }

        /// <summary>
        /// Maps a product GroupKey to that subgroup's sort type. An entry is added as ByName the
        /// first time a group is seen, and the map is replaced on every resubscribe.
        /// </summary>
        private Dictionary<int, SubcategorySortType> _subcategoryDictionary = new Dictionary<int, SubcategorySortType>();

        private IDataChangeListener inspectionSubscriber;
        private IDataChangeListener productSubscriber;

        /// <summary>
        /// The setter raises no property change. When the value changes, it pushes the value into
        /// IsActionsDisabled on every listed product, and products that arrive later get it in
        /// OnProductsLoaded.
        /// </summary>
        public bool IsSubmitted
        {
            get => _isSubmitted;
            set
            {
                if (value != _isSubmitted)
                {
                    _isSubmitted = value;

                    foreach (var product in ProductsList)
                    {
                        product.IsActionsDisabled = IsSubmitted;
                    }
                }
            }
        }

        public ProductCategoryVm CurrentCategory
        {
            get => _currentCategory;
            set
            {
                _currentCategory = value;
                OnPropertyChanged();
            }
        }

        public ObservableCollection<ProductVm> ProductsList
        {
            get => _productsList;
            set
            {
                _productsList = value;
                OnPropertyChanged();
            }
        }

        public bool IsSortingPopoverVisible
        {
            get => _isSortingPopoverVisible;
            set
            {
                _isSortingPopoverVisible = value;
                // The shared IsPopoverVisible flag is set as well, so that HandleClose and the
                // base popup handling see this popover.
                IsPopoverVisible = value;

                OnPropertyChanged();
            }
        }

        public string PrevCategoryName
        {
            get => _prevCategoryName;
            set
            {
                _prevCategoryName = value;
                OnPropertyChanged();
            }
        }

        public bool IsPrevCategoryAvailable
        {
            get => _isPrevCategoryAvailable;
            set
            {
                _isPrevCategoryAvailable = value;
                OnPropertyChanged();
            }
        }

        public string NextCategoryName
        {
            get => _nextCategoryName;
            set
            {
                _nextCategoryName = value;
                OnPropertyChanged();
            }
        }

        public bool IsNextCategoryAvailable
        {
            get => _isNextCategoryAvailable;
            set
            {
                _isNextCategoryAvailable = value;
                OnPropertyChanged();
            }
        }

        public bool IsCategoryListAvailable
        {
            get => _isCategoryListAvailable;
            set
            {
                _isCategoryListAvailable = value;
                OnPropertyChanged();
            }
        }

        public bool IsCategoriesPopoverVisible
        {
            get => _isCategoriesPopoverVisible;
            set
            {
                _isCategoriesPopoverVisible = value;
                IsPopoverVisible = value;

                OnPropertyChanged();
            }
        }

        public ObservableCollection<ProductCategoryVm> CategoriesList
        {
            get => _categoriesList;
            set
            {
                _categoriesList = value;
                OnPropertyChanged();
            }
        }

        public override bool IsSynchronizing => ProgressService.IsProgress;

        private bool _isSubmitted;

        /// <summary>
        /// Each read of these properties creates a new LockedCommand.
        /// </summary>
        public ICommand MoveToPrevCategoryCommand => new LockedCommand(MoveToPrevCategory);

        public ICommand MoveToNextCategoryCommand => new LockedCommand(MoveToNextCategory);

        public ICommand SelectCategoryCommand => new LockedCommand(SelectCategory);

        public enum SubcategorySortType
        {
            ByName,
            ByCode
        }

        public UseByChecklistViewModel()
        {
            BackPageTitle = AppStrings.UseByDate;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Navigation data that is not a string leaves the current category id unchanged.
            if (navigationData is string str)
            {
                _currentCategoryId = str;
            }

            ChecklistSubscribe();
        }

        public override async Task<bool> HandleClose()
        {
            // A back action with a popover open only hides the popover. Returning true in both
            // cases tells the caller the close was handled.
            if (IsPopoverVisible)
            {
                IsPopoverVisible = false;
                return true;
            }

            await NavigationService.CloseAsync(this);

            return true;
        }

        public override async Task LoadData()
        {
            // Errors from loading or syncing are tracked and not rethrown. The data reaches the
            // view through the subscription callbacks, not through this method.
            try
            {
                await base.LoadData();
                await InspectionService.SynchronizeAsync();
            }
            catch (System.Exception ex)
            {
                ex.TrackError();
            }
        }

        private async void OnInspectionLoaded(InspectionVm newData)
        {
            // Missing data, a blank id or no categories all end initialization in the no-data
            // state.
            if (newData == null || string.IsNullOrWhiteSpace(newData.Id) || (newData.ProductCategories?.Count ?? 0) == 0)
            {
                IsDataInitializing = false;
                IsDataAvailable = false;
                return;
            }

            foreach (var categoryItem in newData.ProductCategories)
            {
                // Counters are fetched one category at a time, each awaited before the next.
                var counters = await ProductService.GetStatisticByCategory(categoryItem.Id);

                categoryItem.AllCount = counters.AllCount;
                categoryItem.CompletedCount = counters.CompletedCount;
                categoryItem.PercentCompleted = counters.PercentCompleted;
            }

            IsSubmitted = newData.IsSubmitted;

            Device.BeginInvokeOnMainThread(() =>
            {
                IsPrevCategoryAvailable = false;
                IsNextCategoryAvailable = false;
                IsCategoryListAvailable = false;

                CategoriesList = new ObservableCollection<ProductCategoryVm>(newData.ProductCategories);

                // With a single category, every navigation flag stays false. With [A, B, C] and
                // current B, both flags are true and the names become A and C. With current A,
                // only next is available and its name becomes B.
                if (newData.ProductCategories.Count > 1)
                {
                    IsCategoryListAvailable = true;

                    if (CategoriesList[0].Id == _currentCategoryId)
                    {
                        IsPrevCategoryAvailable = false;
                        IsNextCategoryAvailable = true;
                    }
                    else if (CategoriesList.LastOrDefault()?.Id == _currentCategoryId)
                    {
                        IsPrevCategoryAvailable = true;
                        IsNextCategoryAvailable = false;
                    }
                    else
                    {
                        IsPrevCategoryAvailable = true;
                        IsNextCategoryAvailable = true;
                    }

                    var currenctCategoryIndex = CategoriesList.ToList().FindIndex(x => x.Id == _currentCategoryId);

                    // The index checks keep the name lookups inside the list bounds.
                    if (IsPrevCategoryAvailable)
                    {
                        if (currenctCategoryIndex > 0)
                        {
                            PrevCategoryName = CategoriesList[currenctCategoryIndex - 1].Name;
                        }
                    }

                    if (IsNextCategoryAvailable)
                    {
                        if (currenctCategoryIndex + 1 < CategoriesList.Count)
                        {
                            NextCategoryName = CategoriesList[currenctCategoryIndex + 1].Name;
                        }
                    }
                }

                // This is null when the id is not in the list, and OnProductsLoaded then ignores
                // every batch.
                CurrentCategory = CategoriesList.FirstOrDefault(x => x.Id == _currentCategoryId);

                IsDataAvailable = true;
            });
        }

        private void OnProductsLoaded(IList<ProductVm> newData)
        {
            if (newData == null)
            {
                return;
            }

            if (CurrentCategory == null)
            {
                return;
            }

            // A batch containing any product from another category is dropped, which keeps data
            // from a category just left out of the list.
            if (newData.Any(x => x.CategoryId != _currentCategoryId))
            {
                return;
            }

            // New data hides the action popover unless the calendar popover is open.
            if (!IsCalendarPopoverVisible)
            {
                IsActionPopoverVisible = false;
            }

            foreach (var product in newData)            
            {
                product.IsActionsDisabled = IsSubmitted;

                if (!_subcategoryDictionary.ContainsKey(product.GroupKey))
                {
                    _subcategoryDictionary.Add(product.GroupKey, SubcategorySortType.ByName);
                }
            }

            // Runs only for the first batch. It reorders newData in place so that each subgroup
            // forms one name-sorted block starting at its first item's position. For example,
            // [b1(g1), x(g2), a1(g1)]: g1 starts at 0 and sorts to [a1, b1]; a1 is removed and
            // inserted at 0, then b1 at 1, giving [a1, b1, x].
            if (ProductsList?.Count == 0 && newData.Count > 0)
            {
                if (_subcategoryDictionary?.Count > 0)
                {
                    foreach (var dictItem in _subcategoryDictionary)
                    {
                        var subcategory_item = newData.FirstOrDefault(x => x.GroupKey == dictItem.Key);
                        var currentIndex = newData.IndexOf(subcategory_item);

                        var subcategoryList = newData.Where(x => x.GroupKey == dictItem.Key).OrderBy(x => x.Name).ToList();

                        foreach (var item in subcategoryList)
                        {
                            newData.Remove(item);
                            newData.Insert(currentIndex, item);
                            currentIndex++;
                        }
                    }
                }
            }

            // The first batch replaces the list on the main thread. Later batches are merged into
            // the existing collection on a background task.
            if (ProductsList.Count == 0)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    ProductsList = new ObservableCollection<ProductVm>(newData);
                });
            }
            else
            {
                Task.Run(() =>
                {
                    ProductsList.Merge(newData);
                });
            }

            IsDataAvailable = true;
        }

        private void ChecklistSubscribe()
        {
            if (inspectionSubscriber != null)
            {
                Unsubscribe(InspectionService, inspectionSubscriber);
            }

            if (productSubscriber != null)
            {
                Unsubscribe(ProductService, productSubscriber);
            }

            // The callback receives the id of the category about to be loaded.
            OnCloseCallback?.Invoke(_currentCategoryId);

            // The reset is queued on the main thread, and the new subscriptions are made after it
            // so that their data is never merged into the old list.
            Device.BeginInvokeOnMainThread(() =>
            {
                ProductsList = new ObservableCollection<ProductVm>();
                _subcategoryDictionary = new Dictionary<int, SubcategorySortType>();

                inspectionSubscriber = Subscribe<Inspection, InspectionVm>(InspectionService, OnInspectionLoaded);
                productSubscriber = SubscribeOnList<Product, ProductVm>(ProductService, OnProductsLoaded, ProductService.ProductsByInspectionIdAndCategoryId, false, InspectionId, _currentCategoryId);
            });
        }

        private void MoveToPrevCategory()
        {
            // Taps during loading are ignored, so a move cannot start while a load is in progress.
            if (IsLoading)
            {
                return;
            }

            // The move is by position in CategoriesList, relative to the category currently shown.
            var currentCategoryIndex = CategoriesList.ToList().FindIndex(x => x.Id == CurrentCategory.Id);
            _currentCategoryId = CategoriesList[currentCategoryIndex - 1].Id;

            ChecklistSubscribe();
        }

        private void MoveToNextCategory()
        {
            if (IsLoading)
            {
                return;
            }

            var currentCategoryIndex = CategoriesList.ToList().FindIndex(x => x.Id == CurrentCategory.Id);
            _currentCategoryId = CategoriesList[currentCategoryIndex + 1].Id;

            ChecklistSubscribe();
        }

        private void SelectCategory(object param)
        {
            ProductCategoryVm productVm = null;

            // A list tap passes ItemTappedEventArgs and other callers pass the category itself.
            // The explicit cast throws if the tapped item is not a ProductCategoryVm.
            if (param is ItemTappedEventArgs itemTopped)
            {
                productVm = (ProductCategoryVm) itemTopped.Item;
            }
            else
            {
                productVm = param as ProductCategoryVm;
            }

            if (productVm == null)
            {
                return;
            }

            IsCategoriesPopoverVisible = false;

            _currentCategoryId = productVm.Id;
            ChecklistSubscribe();
        }

        public override void PopupBackgroundTap()
        {
            base.PopupBackgroundTap();
            // A background tap also closes the category list, which the base handler is not relied
            // on to do.
            IsCategoriesPopoverVisible = false;
        }

        /// <summary>
        /// Moves each sorted product with ObservableCollection.Move to successive positions
        /// starting at the subgroup's first index. The subgroup stays in place as one block, and
        /// the view gets move notifications rather than a reset.
        /// </summary>
        public void SortSubcategory(int subcategoryIndex, SubcategorySortType sortType)
        {
            var firstItem = ProductsList.FirstOrDefault(x => x.GroupKey == subcategoryIndex);
            var currentIndex = ProductsList.IndexOf(firstItem);

            var subcategoryProducts = ProductsList.Where(x => x.GroupKey == subcategoryIndex).ToList();

            if (sortType == SubcategorySortType.ByName)
            {
                subcategoryProducts = subcategoryProducts.OrderBy(x => x.Name).ToList();
            }
            else if (sortType == SubcategorySortType.ByCode)
            {
                // Sorting by length first orders numeric-like codes by size, for example "10",
                // "9", "100" becomes "9", "10", "100".
                subcategoryProducts = subcategoryProducts.OrderBy(x => x.Code.Length).ThenBy(x => x.Code).ToList();
            }

            foreach (var item in subcategoryProducts)
            {
                var index = ProductsList.IndexOf(item);

                ProductsList.Move(index, currentIndex);
                currentIndex++;
            }

            // The sort type is recorded only for groups already in the map, that is, groups seen
            // in a loaded batch.
            if (_subcategoryDictionary.ContainsKey(subcategoryIndex))
            {
                _subcategoryDictionary.Remove(subcategoryIndex);
                _subcategoryDictionary.Add(subcategoryIndex, sortType);
            }
        }

        /// <summary>
        /// An unknown subgroup reports ByName, the same default given to a group when it is first
        /// seen.
        /// </summary>
        public SubcategorySortType GetSortTypeForSubcategory(int subcategoryIndex)
        {
            if (_subcategoryDictionary.ContainsKey(subcategoryIndex))
            {
                return _subcategoryDictionary[subcategoryIndex];
            }
            else
            {
                return SubcategorySortType.ByName;
            }
        }
    }
}
