/*
 * Lists the knowledge bases and, when a search term is set, a grouped search result: matching
 * knowledge bases (group key 1) followed by matching articles (group key 2). A change to
 * SearchTerm goes through a debounced Search that calls LoadData. LoadData fetches the base list
 * once, filters it locally, asks the service for articles, and then on the main thread publishes
 * the active collection, sets IsEmptyData and may call UpdateSplitPage. In landscape tablet mode
 * UpdateSplitPage fills the detail pane with the first article found or a ChooseKbViewModel
 * message. Taps reach OpenKbase or OpenArticle, and every entry point returns early while
 * IsLoading or IsBusy is set.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using Syncfusion.ListView.XForms;
using ZennoVex.Helpers;
using ZennoVex.Models.KnowledgeBase;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.KnowledgeBase;
using ZennoVex.Services.App.Services.KnowledgeBase;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Dashboard;
using ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail;
using ZennoVex.ViewModels.KnowledgeBase.KbArticlesList;
using ZennoVex.ViewModels.KnowledgeBase.KbList.ChooseKb;
using ZennoVex.ViewModels.KnowledgeBase.KbTopicsList;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.KnowledgeBase.KbList
{
    public class KbListViewModel : BaseViewModel
    {
        #region private und protected fields

        /// <summary>
        /// Cache of the home knowledge bases; LoadData calls the service only while this is empty,
        /// so an empty or null reply leads to a new request on the next load.
        /// </summary>
        private ObservableCollection<KbaseVm> _kbSource = new ObservableCollection<KbaseVm>();

        private string _searchTerm = string.Empty;

        /// <summary>
        /// Set when the user types a term and cleared when a load finishes or a search is started
        /// by tap; while it is set on a non-iOS platform, a search-mode load does not call
        /// UpdateSplitPage.
        /// </summary>
        private bool _isSearchKeyboardLock;

        private bool _isEmptyData;

        private bool _isSearchMode;

        /// <summary>
        /// A new instance is created at the start of every LoadData, so its identity also shows
        /// which load the results belong to.
        /// </summary>
        private ObservableList<KbItemVm> _searchSource = new ObservableList<KbItemVm>();

        /// <summary>
        /// Swapped for a fresh source on each Search; cancelling the old one stops the pending
        /// delay from reaching LoadData.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        private KbItemVm _selectedKbItem;

        /// <summary>
        /// Last article opened here, restored as the selection when the orientation changes back to
        /// landscape tablet mode during a search.
        /// </summary>
        private KbArticleVm _openedArticle;

        #endregion

        #region Constructors

        public KbListViewModel()
        {
            BarTitle  = AppStrings.KnowledgeBase;
        }

        #endregion

        #region Bindable Properties

        public ObservableCollection<KbaseVm> KbSource
        {
            get => _kbSource;
            set
            {
                _kbSource = value;
                OnPropertyChanged();
            }
        }

        public string SearchTerm
        {
            get => _searchTerm;

            set
            {
                // An unchanged value returns here, so rebinding the same text starts no new
                // search.
                if (_searchTerm == value)
                {
                    return;
                }

                // The lock is set before the search is scheduled, so the load it triggers already
                // sees the lock.
                IsSearchKeyboardLock = true;

                _searchTerm = value;
                Search();
                OnPropertyChanged();
            }
        }

        public bool IsSearchKeyboardLock
        {
            get => _isSearchKeyboardLock;

            set
            {
                _isSearchKeyboardLock = value;
                OnPropertyChanged();
            }
        }

        public bool IsEmptyData
        {
            get => _isEmptyData;

            set
            {
                _isEmptyData = value;
                OnPropertyChanged();
            }
        }

        public bool IsSearchMode
        {
            get => _isSearchMode;

            set
            {
                _isSearchMode = value;
                OnPropertyChanged();
            }
        }

        public ObservableList<KbItemVm> SearchSource
        {
            get => _searchSource;

            set
            {
                _searchSource = value;
                OnPropertyChanged();
            }
        }

        public KbItemVm SelectedKbItem
        {
            get => _selectedKbItem;

            set
            {
                _selectedKbItem = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Each read of these properties builds a new LockedCommand around the handler.
        /// </summary>
        public ICommand TapKbCommand => new LockedCommand(TapKbase);

        public ICommand TapKbItemCommand => new LockedCommand(TapKbItem);
        
        public ICommand SearchTapCommand => new LockedCommand(SearchTap);
        #endregion

        #region Services
        
        /// <summary>
        /// Resolved from the Splat locator on every access rather than stored.
        /// </summary>
        private IKnowledgeBaseService KnowledgeBaseService => Locator.Current.GetService<IKnowledgeBaseService>();

        #endregion

        #region ViewModel Event Handlers /protected

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // The loading stub is queued onto the main thread, so it runs after Initialize has
            // returned.
            Device.BeginInvokeOnMainThread(() =>
            {
                NavigationService.AddStubLoadingToDetail();
            });
        }

        /// <summary>
        /// Closing this list navigates to the dashboard and reports the close as handled.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            await NavigationService.OpenAsync<DashboardViewModel>();

            return true;
        }

        public override void OnAppearing()
        {
            base.OnAppearing();

            // UpdateSplitPage returns at once while a load is running, so this only has an effect
            // once data has been published.
            Device.BeginInvokeOnMainThread(async () =>
            {
                await UpdateSplitPage();
            });
        }

        /// <summary>
        /// Resets the state, fills the cache or the search list, and leaves publishing to the
        /// finally block. The finally block runs even if a service call throws, so IsLoading is
        /// always cleared; the exception itself still propagates.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();

            try
            {
                IsEmptyData = false;
                IsLoading = true;

                SelectedKbItem = null;

                SearchSource = new ObservableList<KbItemVm>();

                // A term made only of whitespace counts as no search, so the full knowledge base
                // list is shown.
                IsSearchMode = !string.IsNullOrWhiteSpace(SearchTerm);

                if (KbSource.Count == 0)
                {
                    var kbs = await KnowledgeBaseService.GetKbHome();

                    if (kbs is {Count: > 0})
                    {
                        // The field is assigned without notification; the finally block raises the
                        // KbSource change once the final state is known.
                        _kbSource = new ObservableCollection<KbaseVm>(
                            Mapper.Map<System.Collections.Generic.IList<Services.App.Models.KnowledgeBase.Kbase>,
                                System.Collections.Generic.IList<KbaseVm>>(kbs));
                    }
                }

                if (IsSearchMode)
                {
                    foreach (var kb in KbSource)
                    {
                        // Case-insensitive substring match; for example, the term "net" matches a
                        // title "Network Setup".
                        if (kb.Title.IndexOf(SearchTerm, StringComparison.OrdinalIgnoreCase) >= 0)
                        {
                           // Knowledge bases are added before any article, so the list has all
                           // base matches first, then all article matches.
                           kb.GroupKey = 1;
                           kb.GroupName = AppStrings.KnowledgeBase;
                          _searchSource.Add(kb);
                        }
                    }

                    // The instance is captured before the await so a newer LoadData, which
                    // replaces _searchSource, can be detected afterwards.
                    var searchSource = _searchSource;

                    var articles = await KnowledgeBaseService.GetKbArticles(string.Empty, SearchTerm);

                    // If another load started during the request, the references differ and these
                    // articles are discarded rather than mixed into the newer result.
                    if (articles != null && articles.Count > 0 && ReferenceEquals(searchSource, _searchSource))
                    {
                        var vms = Mapper
                            .Map<System.Collections.Generic.IList<KbArticle>,
                                System.Collections.Generic.IList<KbArticleVm>>(articles).ToList();

                        foreach (var kbArticleVm in vms)
                        {
                            kbArticleVm.GroupKey = 2;
                            kbArticleVm.GroupName = AppStrings.Articles;
                        }

                        _searchSource.AddRange(vms);
                    }
                }
            }
            finally
            {
                // Publishing is queued on the main thread. In search mode the search list is
                // announced, otherwise the cached bases are; an empty list sets IsEmptyData
                // instead.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (IsSearchMode)
                    {
                        if (_searchSource.Count > 0)
                        {
                            IsEmptyData = false;
                            OnPropertyChanged(nameof(SearchSource));
                        }
                        else
                        {
                            IsEmptyData = true;
                        }
                    }
                    else
                    {
                        if (_kbSource.Count > 0)
                        {
                            IsEmptyData = false;
                            OnPropertyChanged(nameof(KbSource));
                        }
                        else
                        {
                            IsEmptyData = true;
                        }
                    }

                    // IsLoading is cleared before UpdateSplitPage runs, because that method
                    // returns early while loading.
                    IsLoading = false;
                                        
                   // The detail pane is refreshed unless the search came from typing on a platform
                   // other than iOS; in that one case the lock holds it back.
                   if(!IsSearchMode || !IsSearchKeyboardLock || Device.RuntimePlatform == Device.iOS)
                        await UpdateSplitPage();

                    // Cleared after each load, so the next load triggered by a tap or by
                    // navigation refreshes the detail pane.
                    IsSearchKeyboardLock = false;
                });
            }
        }


        #endregion

        #region methodes

        /// <summary>
        /// Debounces searches by 1000 ms: if the term changes to "a" and then to "ab" within that
        /// time, the first delay is cancelled and only the second one runs LoadData.
        /// OnlyOnRanToCompletion skips cancelled delays, and the continuation runs on the
        /// synchronization context of the caller of Search.
        /// </summary>
        private void Search()
        {
            // Cancel the previous delay Task
            Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource()).Cancel();

            // Start a delay Task
            Task.Delay(TimeSpan.FromMilliseconds(1000), _throttleCts.Token)
                .ContinueWith(async x =>
                    {
                        // A view model that is no longer active skips the load.
                        if (!IsActive)
                            return;

                        // execute search
                        await LoadData();

                    },
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Clears the keyboard lock so the resulting load refreshes the detail pane, and restarts
        /// the debounce even if the term has not changed.
        /// </summary>
        private void SearchTap()
        {
            IsSearchKeyboardLock = false;
            Search();
        }


        #endregion

        #region command implementations

        /// <summary>
        /// Accepts either a Syncfusion tap event, using its ItemData, or a KbaseVm passed directly;
        /// null and knowledge bases with zero articles are ignored.
        /// </summary>
        private async Task TapKbase(object param)
        {
            if (IsLoading || IsBusy)
                return;

            KbaseVm kbaseVm = null;

            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs)
            {
                kbaseVm = (KbaseVm) ((Syncfusion.ListView.XForms.ItemTappedEventArgs) param).ItemData;
            }
            else
            {
                kbaseVm = param as KbaseVm;
            }

            if (kbaseVm == null || kbaseVm.ArticlesCount == 0)
                return;


            await OpenKbase(kbaseVm);
        }

        private async Task TapKbItem(object param)
        {
            if (IsLoading || IsBusy)
                return;

            KbItemVm itemVm = null;

            if (param is Syncfusion.ListView.XForms.ItemTappedEventArgs)
            {
                // Taps on anything other than a record row are ignored, so only data items open.
                if (((Syncfusion.ListView.XForms.ItemTappedEventArgs)param).ItemType != ItemType.Record)
                    return;

                itemVm = (KbItemVm) ((Syncfusion.ListView.XForms.ItemTappedEventArgs) param).ItemData;
            }
            else
            {
                itemVm = param as KbItemVm;
            }

            // A KbItemVm that is neither a KbaseVm nor a KbArticleVm, or null, does nothing.
            if (itemVm is KbaseVm)
            {
                await OpenKbase((KbaseVm) itemVm);
            }
            else if (itemVm is KbArticleVm)
            {
                await OpenArticle((KbArticleVm) itemVm);
            }

        }

        
        /// <summary>
        /// Opens the articles list for Default bases and the topics list for WithTopics bases; any
        /// other type opens nothing. IsBusy is cleared in finally, so a failed navigation does not
        /// block later taps.
        /// </summary>
        private async Task OpenKbase(KbaseVm kbaseVm)
        {
            if (IsLoading || IsBusy || kbaseVm == null)
                return;

            try
            {
                IsBusy = true;

                // The KbaseVm itself is passed as navigation data, which lets the target page use
                // it without fetching the base again.
                switch (kbaseVm.KbaseType)
                {
                    case KbaseTypes.Default:

                        await NavigationService.OpenAsync<KbArticlesListViewModel>(kbaseVm);

                        break;
                    case KbaseTypes.WithTopics:

                        await NavigationService.OpenAsync<KbTopicsListViewModel>(kbaseVm);

                        break;
                }
                
            }
            finally
            {
                IsBusy = false;
            }
        }

        private async Task OpenArticle(KbArticleVm articleVm)
        {
            if (IsLoading || IsBusy || articleVm == null)
                return;

            try
            {
                // In landscape tablet mode the tapped article is selected on the main thread, so
                // the list highlights what the detail pane shows.
                IsBusy = true;

                 // set both mode open article
                 if(DeviceService.IsLandscapeTabletMode)
                    Device.BeginInvokeOnMainThread(() =>
                    {
                        SelectedKbItem = articleVm;
                    });
                         

                _openedArticle = articleVm;

                // The read flag is set locally first; the server is told only in the external link
                // branch below.
                articleVm.IsRead = true;

                // External articles open their URL, are marked read through the service, and never
                // get a detail page.
                if (articleVm.IsExternalLink)
                {
                    await UrlHelper.OpenUrl(articleVm.ExternalURL, IsModallyNavigated);

                    await KnowledgeBaseService.SetArticleRead(articleVm.Id.ToString());

                    return;
                }

                // Internal articles open the detail view by id, which is shown as a document or as
                // an article depending on IsDocument.
                await NavigationService.OpenAsync<KbArticleDetailViewModel>(articleVm.Id,
                    initVm => { initVm.DetailTypeView = articleVm.IsDocument ? KbArticleDetailViewModel.DetailType.Document : KbArticleDetailViewModel.DetailType.Article;}, true);
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Fills the detail pane only when nothing is loading, the device is in landscape tablet
        /// mode, this list is the active menu, and the page is not modally navigated.
        /// </summary>
        public async Task UpdateSplitPage()
        {
            if (IsLoading)
                return;

            if (!DeviceService.IsLandscapeTabletMode || NavigationService.ActiveMenuType != GetType())
                return;

            if (IsModallyNavigated)
                return;

             if (IsSearchMode)
             {
                 // Because base matches come first, the first item is an article only when no
                 // knowledge base matched. For example, a term matching one base and three
                 // articles shows the choose-an-article message, not the first article.
                 if (SearchSource.Count > 0)
                 {
                     // open frst article in search results
                     var rst = SearchSource.FirstOrDefault() as KbArticleVm;

                     if (rst != null)
                     {
                         await OpenArticle(rst);
                     }
                     else
                     {
                         await NavigationService.OpenAsync<ChooseKbViewModel>(AppStrings.ChooseanArticle,
                             null, true);
                     }
                 }
                 else
                 {
                     // Search mode with no results shows the no-data message.
                     await NavigationService.OpenAsync<ChooseKbViewModel>(AppStrings.NoDataFound,
                         null, true);
                 }
             }
             else
             {
                 // Outside search mode the detail pane always asks the user to choose a knowledge
                 // base.
                 await NavigationService.OpenAsync<ChooseKbViewModel>(AppStrings.ChooseaKnowledgeBase,
                     null, true);
             }
        }

        #endregion

        #region PropertyChanged handlers

        /// <summary>
        /// During a search the selection follows the layout: the last opened article in landscape
        /// tablet mode, nothing otherwise. The detail pane is then refreshed.
        /// </summary>
        public override async void OrientationChanged()
        {
            if(IsSearchMode)
                SelectedKbItem = DeviceService.IsLandscapeTabletMode ? _openedArticle : null;

            await UpdateSplitPage();
        }

        #endregion
    }
}
