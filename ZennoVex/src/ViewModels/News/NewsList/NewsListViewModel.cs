/*
 * Drives a paged, searchable news list that is filled only through the news service subscription
 * made in Initialize. Each reload path (LoadData, RefreshData, Search, LoadMoreData and a category
 * change) follows the same order: write the filter options, save them to the service, invalidate
 * listeners, then synchronize. OnNewsLoaded then handles each list the subscription delivers. The
 * shared NewsFilterOptions.IsModified flag tells OnNewsLoaded what to do with it: ClearData sets
 * it so the list is replaced, and LoadMoreData clears it so the page is appended. On landscape
 * tablets the first item is opened in the detail pane automatically, or an empty stub is shown
 * when nothing is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using AutoMapper;
using Splat;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.News;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.News;
using ZennoVex.Services.App.Services.News;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail;
using ZennoVex.ViewModels.MainPage.StubPages;
using ZennoVex.ViewModels.News.NewsFilter;

namespace ZennoVex.ViewModels.News.NewsList
{
    public class NewsListViewModel : CachingBaseViewModel
    {
        //services
        private readonly INewsService _newsService = Locator.Current.GetService<INewsService>();

        //common
        private bool _isSearchKeyboardLock;
        /// <summary>
        /// Backing list bound to the view. OnNewsLoaded either replaces it wholesale or appends a
        /// page to it, and ClearData empties it.
        /// </summary>
        private ObservableList<NewsItemVm> _newsSource = new ObservableList<NewsItemVm>();
        /// <summary>
        /// Most reload paths replace this with a fresh mapped copy from GetFilterOptions, so a
        /// change made here lasts only if SaveFilter writes it back first.
        /// </summary>
        private NewsFilterOptionsVm _newsFilterOptions = new NewsFilterOptionsVm();

        //search 
        private string _searchTerm = string.Empty;

        //throttle
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        //selection
        private NewsItemVm _selectedNews;
        private NewsItemVm _selectedNewsItem;

        //loading
        private bool _isNewsRefreshing;
        private bool _isNewsMoreLoading;
        /// <summary>
        /// True only after a delivered page held at least PAGE_SIZE items. ClearData and an empty
        /// delivery reset it, and LoadMoreData refuses to run while it is false.
        /// </summary>
        private bool _isNewsMoreLoadAvailable;

        //pagination
        private int _pageNumber;
        /// <summary>
        /// Items per page, used both as Take and as the threshold that decides whether another page
        /// may exist.
        /// </summary>
        private const int PAGE_SIZE = 25;

        public ObservableList<NewsItemVm> NewsSource
        {
            get => _newsSource;
            set
            {
                _newsSource = value;
                OnPropertyChanged(nameof(NewsSource));
            }
        }

        public NewsFilterOptionsVm NewsFilterOptions
        {
            get => _newsFilterOptions;
            set
            {
                _newsFilterOptions = value;
                OnPropertyChanged(nameof(NewsFilterOptions));
            }
        }

        public string SearchTerm
        {
            get => _searchTerm;
            set
            {
                // An equal value returns early, so re-binding the same text does not restart the
                // search throttle.
                if (_searchTerm == value)
                {
                    return;
                }

                _searchTerm = value;
                // Marks the search as keyboard-driven. While this is set on a non-iOS platform,
                // ClearData skips adding the loading stub to the detail pane.
                IsSearchKeyboardLock = true;
                Search();
                OnPropertyChanged(nameof(SearchTerm));
            }
        }

        /// <summary>
        /// Set by typing in SearchTerm, and cleared again by SearchTap and by every OnNewsLoaded
        /// call.
        /// </summary>
        public bool IsSearchKeyboardLock
        {
            get => _isSearchKeyboardLock;
            set
            {
                _isSearchKeyboardLock = value;
                OnPropertyChanged(nameof(IsSearchKeyboardLock));
            }
        }

        public NewsItemVm SelectedNews
        {
            get => _selectedNews;
            set
            {
                _selectedNews = value;
                OnPropertyChanged(nameof(SelectedNews));
            }
        }

        public NewsItemVm SelectedNewsItem
        {
            get => _selectedNewsItem;
            set
            {
                _selectedNewsItem = value;
                OnPropertyChanged(nameof(SelectedNewsItem));
            }
        }

        public bool IsNewsRefreshing
        {
            get => _isNewsRefreshing;
            set
            {
                _isNewsRefreshing = value;
                OnPropertyChanged(nameof(IsNewsRefreshing));
            }
        }

        public bool IsNewsMoreLoading
        {
            get => _isNewsMoreLoading;
            set
            {
                _isNewsMoreLoading = value;
                OnPropertyChanged(nameof(IsNewsMoreLoading));
            }
        }

        public bool IsNewsMoreLoadAvailable
        {
            get => _isNewsMoreLoadAvailable;
            set
            {
                _isNewsMoreLoadAvailable = value;
                OnPropertyChanged(nameof(IsNewsMoreLoadAvailable));
            }
        }

        public bool IsNewsUpdating => IsLoading || IsNewsRefreshing || IsNewsMoreLoading;

        public ICommand ShowNewsCategorySelectorCommand => new LockedCommand(ShowNewsCategorySelector);
        public ICommand OpenNewsFilterCommand => new LockedCommand(ShowNewsFilterSelector);
        public ICommand LoadMoreCommand => new LockedCommand(LoadMoreData);
        public ICommand NewsSelectedCommand => new LockedCommand(NewsSelected);
        public ICommand SearchTapCommand => new LockedCommand(SearchTap);

        public NewsListViewModel()
        {
            BarTitle = AppStrings.News;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // ClearData starts in the background and is not awaited, so the listener and
            // subscription below may be attached while it is still running.
            Task.Run(async () => await ClearData());

            AddApiStateListenerToService(_newsService);

            // OnNewsLoaded receives the items mapped to NewsItemVm. It is the only method in this
            // class that puts items into NewsSource.
            this.SubscribeOnList<Services.App.Models.News.NewsItem, NewsItemVm>(_newsService, OnNewsLoaded, template: _newsService.FilteredDataSetTemplate);
        }

        /// <summary>
        /// Closing the news screen always navigates to the dashboard and reports the close as
        /// handled.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            await NavigationService.MenuViewModel.OpenDashboard();
            return true;
        }

        public override async Task LoadData()
        {
            // IsLoading stays true until OnNewsLoaded clears it, and UpdateSplitPage does nothing
            // while it is set.
            IsLoading = true;

            await base.LoadData();

            // ClearData resets paging and saves a first-page filter with IsModified true before
            // synchronizing, so the next delivery replaces the list instead of appending to it.
            await ClearData();
            await _newsService.InvalidateListeners();
            await _newsService.SynchronizeAll();
        }

        public override void OrientationChanged()
        {
            base.OrientationChanged();

            if (DeviceService.IsLandscapeTabletMode)
            {
                // Scheduled only in landscape tablet mode; the 500 ms wait runs before
                // UpdateSplitPage picks the first item.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    await Task.Delay(500);
                    await UpdateSplitPage();
                });
            }
        }

        /// <summary>
        /// Turns one delivered list into dated group rows, replaces or extends NewsSource with
        /// them, and ends the loading states.
        /// </summary>
        private void OnNewsLoaded(IList<NewsItemVm> newsList)
        {
            IsSearchKeyboardLock = false;

            // An empty delivery clears the loading and paging flags. It marks the screen as having
            // no data only when nothing was shown before, so an empty extra page keeps the
            // existing items.
            if (newsList == null || newsList.Count == 0)
            {
                NewsFilterOptions.IsModified = false;

                if (NewsSource.Count == 0)
                {
                    IsDataAvailable = false;
                }

                IsNewsMoreLoading = false;
                IsDataInitializing = false;
                IsNewsMoreLoadAvailable = false;
                IsLoading = false;

                UpdateSplitPage();
                return;
            }

            // Sorting newest first makes the date groups come out in descending date order.
            newsList = newsList.OrderByDescending(x => x.UpdatedAt).ToList();

            // Keys 1 and 2 are kept for Today and Yesterday, so the other groups continue from the
            // last shown key and never go below 5. Example: a fresh list with today, yesterday and
            // an older day gets keys 1, 2 and 7, because groupKey starts at 5 and rises after
            // every group. When appending, the first older group reuses the last shown key, so a
            // date split across two pages stays in one group.
            var groupKey = NewsSource?.LastOrDefault()?.GroupKey ?? 5;
            if (groupKey < 5)
            {
                groupKey = 5;
            }
            var grouppedList = newsList
                .GroupBy(g => g.UpdatedAt.Date)
                .Select(s => new NewsItemGroup(s.Key, s)).ToList();
            var sourceList = new List<NewsItemVm>();
            foreach (var group in grouppedList)
            {
                foreach (var item in group)
                {
                    // Here the group's GroupKey is the date produced by GroupBy, not the numeric
                    // key given to the items.
                    if (@group.GroupKey.Date == DateTime.Today)
                    {
                        item.GroupName = AppStrings.Today;
                        item.GroupKey = 1;
                    }
                    else if (@group.GroupKey.Date == DateTime.Today.AddDays(-1))
                    {
                        item.GroupName = AppStrings.Yesterday;
                        item.GroupKey = 2;
                    }
                    else
                    {
                        item.GroupName = @group.GroupKey.ToDateTimeFormat();
                        item.GroupKey = groupKey;
                    }

                    sourceList.Add(item);
                }

                groupKey++;
            }

            IsDataAvailable = true;
            // A full page means more may follow, and a shorter page stops LoadMoreData. Example:
            // 25 items enable paging, while 24 disable it.
            IsNewsMoreLoadAvailable = newsList.Count >= PAGE_SIZE;

            Device.BeginInvokeOnMainThread(async () =>
            {
                // IsModified (set by ClearData) or an empty list means a new query, so the
                // collection is rebuilt and the selection reset. Otherwise the page from
                // LoadMoreData is appended.
                if (NewsFilterOptions.IsModified || NewsSource.Count == 0)
                {
                    SelectedNews = null;

                    NewsFilterOptions.IsModified = false;
                    NewsSource = new ObservableList<NewsItemVm>(sourceList);

                    await Task.Delay(500);
                    // IsLoading must be false before UpdateSelectedNews runs, because
                    // UpdateSplitPage returns at once while loading.
                    IsLoading = false;

                    await UpdateSelectedNews();
                }
                else
                {
                    NewsSource.AddNewRange(sourceList);
                }

                IsNewsMoreLoading = false;
                IsLoading = false;
            });
        }

        private void RefreshData()
        {
            // A refresh is skipped while a full load or a page load is running, so the two cannot
            // interleave.
            if (IsLoading || IsNewsMoreLoading)
            {
                return;
            }

            Task.Run(async () =>
            {
                await ClearData();
                await _newsService.InvalidateListeners();
                await _newsService.SynchronizeAll();
            });
        }

        /// <summary>
        /// Resets paging and the filter to the first page with an empty search term, marks the
        /// filter IsModified and saves it. Passing cleanSearch as false keeps the typed SearchTerm,
        /// which Search relies on.
        /// </summary>
        private async Task ClearData(bool cleanSearch = true)
        {
            IsNewsMoreLoadAvailable = false;
            IsDataAvailable = false;

            _pageNumber = 0;

            NewsFilterOptions = Mapper.Map<NewsFilterOptions, NewsFilterOptionsVm>(await _newsService.GetFilterOptions());
            NewsFilterOptions.SearchTerm = string.Empty;
            NewsFilterOptions.Skip = 0;
            NewsFilterOptions.Take = PAGE_SIZE;
            NewsFilterOptions.IsModified = true;

            await SaveFilter();

            if (cleanSearch)
            {
                _searchTerm = string.Empty;
                OnPropertyChanged(nameof(SearchTerm));
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                NewsSource = new ObservableList<NewsItemVm>();
                // The list is emptied on the main thread. The loading stub is added unless a
                // keyboard-driven search is under way on a non-iOS platform.
                if (!IsSearchKeyboardLock || Device.RuntimePlatform == Device.iOS)
                {
                    await NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
                }
            });
        }

        private void Search()
        {
            // Throttle: each call swaps in a new token source and cancels the previous one, so
            // only the last call in a burst outlives its 1000 ms delay. Example: keystrokes at 0,
            // 300 and 700 ms produce one search at about 1700 ms.
            Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource()).Cancel();

            // OnlyOnRanToCompletion drops continuations whose delay was cancelled. The
            // continuation runs on the synchronization context captured when Search was called.
            Task.Delay(TimeSpan.FromMilliseconds(1000), _throttleCts.Token)
                .ContinueWith(async x =>
                {
                    // The search term is copied into the filter only after ClearData(false),
                    // because ClearData overwrites the filter's SearchTerm with an empty string.
                    await ClearData(false);

                    NewsFilterOptions.SearchTerm = SearchTerm;

                    await SaveFilter();

                    await _newsService.InvalidateListeners();
                    await _newsService.SynchronizeAll();
                },
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void SearchTap()
        {
            // An explicit search tap drops the keyboard lock, so ClearData shows the loading stub
            // on every platform.
            IsSearchKeyboardLock = false;
            Search();
        }

        private async Task LoadMoreData()
        {
            // Runs only when another page may exist and no other load is active.
            if (!IsNewsMoreLoadAvailable || IsLoading || IsNewsRefreshing || IsNewsMoreLoading)
            {
                return;
            }

            // When offline, the page counter is left unchanged, so the same page is requested on
            // the next attempt.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                IsNewsMoreLoading = false;
                return;
            }

            IsNewsMoreLoading = true;
            // Example: the first call sets page 1, giving Skip 25 and Take 25; the next call gives
            // Skip 50.
            _pageNumber++;

            // The filter is re-read from the service so the saved search term and category carry
            // over. Setting IsModified to false makes OnNewsLoaded append the page.
            NewsFilterOptions = Mapper.Map<NewsFilterOptions, NewsFilterOptionsVm>(await _newsService.GetFilterOptions());
            NewsFilterOptions.Skip = _pageNumber * PAGE_SIZE;
            NewsFilterOptions.Take = PAGE_SIZE;
            NewsFilterOptions.IsModified = false;

            await SaveFilter();

            await _newsService.InvalidateListeners();
            await _newsService.SynchronizeAll();
        }

        private async Task SaveFilter()
        {
            await _newsService.SaveFilterOptions(Mapper.Map<NewsFilterOptionsVm, NewsFilterOptions>(NewsFilterOptions));
        }

        private async Task ShowNewsCategorySelector()
        {
            // The first option stands for all categories. Picking it leaves selectedCategory null
            // unless a facet carries the same title, and a null category clears the filter.
            var categoiresToCompere = new List<string> { AppStrings.AllCategories };
            var categoryFacet = _newsService.GetCategoryFacet();

            // Without facet values, the action sheet is not shown at all.
            if (categoryFacet?.Values != null && categoryFacet.Values.Count > 0)
            {
                categoiresToCompere.AddRange(categoryFacet.Values.Select(x => x.Title));
            }
            else
            {
                return;
            }

            var action = await Acr.UserDialogs.UserDialogs.Instance.ActionSheetAsync(AppStrings.ChooseNewsCategory, AppStrings.Cancel, null, null, categoiresToCompere.ToArray());
            if (string.IsNullOrWhiteSpace(action) || string.Compare(action, AppStrings.Cancel, StringComparison.CurrentCultureIgnoreCase) == 0)
            {
                return;
            }

            var selectedCategory = categoryFacet.Values.FirstOrDefault(x => x.Title == action);

            // Nothing happens when the choice equals the current category, including picking all
            // categories while no category is set.
            if (selectedCategory == null && NewsFilterOptions.Category == null ||
                selectedCategory?.Title == NewsFilterOptions.Category?.Title)
            {
                return;
            }

            //search by new category
            await ClearData();
            // After ClearData saves a first-page filter, the service options are cleared and
            // re-read, and only the category is set on that fresh copy before it is saved and
            // refreshed.
            await _newsService.ClearFilterOptions();

            NewsFilterOptions = Mapper.Map<NewsFilterOptions, NewsFilterOptionsVm>(await _newsService.GetFilterOptions());
            NewsFilterOptions.Category = selectedCategory;

            await SaveFilter();

            RefreshData();
        }

        private async Task ShowNewsFilterSelector()
        {
            var filterViewModel = await NavigationService.OpenModalAsync<NewsFilterViewModel>();
            if (filterViewModel != null)
            {
                // The list reloads whenever the filter dialog closes, whatever it returns.
                filterViewModel.OnCloseCallback = _ => RefreshData();
            }
        }

        private async Task UpdateSelectedNews()
        {
            // The detail pane is reset only when the previous selection is missing from the
            // rebuilt list, so a surviving selection stays open.
            if (SelectedNews == null || !NewsSource.Contains(SelectedNews))
            {
                await UpdateSplitPage();
            }
        }

        protected virtual async Task NewsSelected(object param)
        {
            if (param == null)
            {
                return;
            }

            NewsItemVm news;
            // List taps arrive as Syncfusion event args, and only Record rows are accepted.
            // UpdateSplitPage passes a NewsItemVm directly.
            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs arg)
            {
                if (arg.ItemType != Syncfusion.ListView.XForms.ItemType.Record)
                    return;

                news = (NewsItemVm)arg.ItemData;
            }
            else
            {
                news = param as NewsItemVm;
            }

            if (news == null)
            {
                return;
            }

            //duplicate event, we already on required
            if (SelectedNews != null && SelectedNews.Equals(news))
            {
                return;
            }

            // Tablets in landscape keep the selection for highlighting. On other layouts, the
            // close callback below clears it.
            if (DeviceService.IsLandscapeTabletMode)
            {
                Device.BeginInvokeOnMainThread(() =>
                {
                    SelectedNews = news;
                });
            }

            // The detail opens by id. OnCommentUpdated writes the new comment count back to the
            // service so the list item matches.
            await NavigationService.OpenAsync<KbArticleDetailViewModel>(news.Id, initVm =>
            {
                initVm.IsRead = news.IsRead;
                initVm.BackPageTitle = AppStrings.News;
                initVm.DetailTypeView = KbArticleDetailViewModel.DetailType.News;
                initVm.OnCommentUpdated = count =>
                {
                    news.CommentsCount = count;
                    _newsService.UpdateNewsItem(Mapper.Map<NewsItemVm, Services.App.Models.News.NewsItem>(news));
                };

                initVm.OnCloseCallback = (o) =>
                {
                    if (!DeviceService.IsLandscapeTabletMode)
                    {
                        SelectedNews = null;
                    }
                };
            });

            // The read state and view count change on the local item after navigation, then are
            // pushed to the service as a mapped model.
            news.IsRead = true;
            news.ViewsCount++;

            _newsService.UpdateNewsItem(Mapper.Map<NewsItemVm, Services.App.Models.News.NewsItem>(news));
        }

        private async Task UpdateSplitPage()
        {
            // Acts only when not loading, in landscape tablet mode, and while this view model is
            // the active menu page. It then opens the first (newest) item, or shows the empty stub
            // when the list is empty.
            if (IsLoading)
            {
                return;
            }

            if (!DeviceService.IsLandscapeTabletMode || NavigationService.ActiveMenuType != GetType())
            {
                return;
            }

            var firstNews = NewsSource.FirstOrDefault();
            if (firstNews != null)
            {
                await NewsSelected(firstNews);
            }
            else
            {
                await NavigationService.AddStubEmptyToDetail(StubEmptyDetailTypes.Empty);
            }

        }
    }
}
