/*
 * Shows the topics of one knowledge base, each with its articles, or a single topic passed in, and
 * filters them by a debounced search term. Initialize records which base or topic to show.
 * LoadData increments a version counter, resolves the base if needed, fetches its topics for the
 * current term and, on the main thread, publishes them only if no newer load has started. Opening
 * an article marks it selected in its topic and pushes or modally opens the detail page; external
 * links open a URL instead. In landscape tablet mode UpdateSplitPage puts a ChooseKbViewModel
 * message into the detail pane, once per load or orientation change.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Models.KnowledgeBase;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.KnowledgeBase;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail;
using ZennoVex.ViewModels.KnowledgeBase.KbList.ChooseKb;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.KnowledgeBase.KbTopicsList
{
    public class KbTopicsListViewModel : BaseViewModel
    {
        #region private und protected fields

        private ObservableCollection<KbTopicVm> _topicSource = new ObservableCollection<KbTopicVm>();

        private string _searchTerm = string.Empty;

        private string _kbTitle;

        private string _kbDescription;

        private bool _isSearchKeyboardLock;

        private bool _isEmptyData;

        private bool _isSearchMode;

        /// <summary>
        /// Used only while no KbaseVm has been given; a string or long from Initialize replaces
        /// this default.
        /// </summary>
        private string _kbaseId = "0";

        /// <summary>
        /// Public callback, invoked on the main thread after the latest load has published its
        /// topics and before IsLoading is cleared.
        /// </summary>
        public Action OnTopicsLoaded;

        /// <summary>
        /// Once set, either from navigation data or from the first fetch, this is reused, so
        /// GetKbById runs at most once per instance.
        /// </summary>
        private KbaseVm _kbVm;

        private KbArticleVm _openedArticle;

        /// <summary>
        /// When set, LoadData shows only this topic and fetches nothing.
        /// </summary>
        private KbTopicVm _topic;

        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        /// <summary>
        /// Incremented by each load, so only the latest load applies its results.
        /// </summary>
        private int _loadVersion;

        /// <summary>
        /// Marks that UpdateSplitPage has already run for the current load, so the detail pane is
        /// not reopened on every later call; LoadData and OrientationChanged reset it.
        /// </summary>
        private bool _isStubSet;

        #endregion

        #region Constructors

        public KbTopicsListViewModel()
        {
            BackPageTitle = AppStrings.KnowledgeBase;
        }

        #endregion

        #region Bindable Properties

        public ObservableCollection<KbTopicVm> TopicSource
        {
            get => _topicSource;
            set
            {
                _topicSource = value;
                OnPropertyChanged();
            }
        }

        public string KbTitle
        {
            get => _kbTitle;
            set
            {
                _kbTitle = value;
                OnPropertyChanged();
            }
        }

        public string KbDescription
        {
            get => _kbDescription;
            set
            {
                _kbDescription = value;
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
                _searchTerm = value;

                IsSearchKeyboardLock = true;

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

        public KbTopicVm Topic
        {
            get => _topic;

            set
            {
                _topic = value;
                OnPropertyChanged();
            }
        }

        public ICommand OpenArticleCommand => new LockedCommand(OpenArticle);

        public ICommand SearchTapCommand => new LockedCommand(SearchTap);

        #endregion

        #region Services

        private IKnowledgeBaseService KnowledgeBaseService => Locator.Current.GetService<IKnowledgeBaseService>();

        #endregion

        #region ViewModel Event Handlers /protected

        /// <summary>
        /// The first matching type wins: a KbaseVm, an id given as a string or long, or a service
        /// KbTopic that is mapped into Topic. Any other value leaves the defaults.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            if (navigationData is KbaseVm)
            {
                _kbVm = (KbaseVm) navigationData;
                return;
            }

            if (navigationData is string)
            {
                _kbaseId = (string) navigationData;
                return;
            }

            if (navigationData is long)
            {
                _kbaseId = ((long)navigationData).ToString();
                return;
            }

            if (navigationData is Services.App.Models.KnowledgeBase.KbTopic)
            {
                Topic = Mapper.Map<Services.App.Models.KnowledgeBase.KbTopic, KbTopicVm>((Services.App.Models.KnowledgeBase.KbTopic) navigationData);;
            }
        }

        public override async Task<bool> HandleClose()
        {
            await NavigationService.CloseAsync(this);

            return true;
        }

        /// <summary>
        /// Each call takes a new version, resets selection and list state, loads the topics, and
        /// publishes only if it is still the newest call. Both the early return after the fetch and
        /// the finally block check the version, so a slow earlier load cannot overwrite a newer
        /// one.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();

            var version = Interlocked.Increment(ref _loadVersion);

            try
            {
                IsEmptyData = false;
                IsLoading = true;

                // Resetting the flag lets the finally block place the detail placeholder again for
                // this load.
                _isStubSet = false;

                // reset open article
                _openedArticle = null;

                SetSelectArticle(null);

                //set new observable collection instance to control SfListView ItemsSource reset.
                TopicSource = new ObservableCollection<KbTopicVm>();   

                IsSearchMode = !string.IsNullOrWhiteSpace(SearchTerm);

                // The loading stub is added to the detail pane only when the page is not modally
                // navigated.
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if(!IsModallyNavigated)
                        await NavigationService.AddStubLoadingToDetail();
                });

                // The fetch path runs only when no single topic was given; the topic branch below
                // ignores SearchTerm.
                if (Topic == null)
                {
                    // get Kbase
                    _kbVm ??= Mapper.Map<Services.App.Models.KnowledgeBase.Kbase, KbaseVm>(await KnowledgeBaseService.GetKbById(_kbaseId));

                    // A base that the service or the mapper returns as null leaves the list empty,
                    // so the finally block reports IsEmptyData.
                    if (_kbVm != null)
                    {
                        // set title and description
                        KbTitle = _kbVm.Title;

                        KbDescription = _kbVm.Description;

                        // get topics with articles
                        var topics = await KnowledgeBaseService.GetKbTopics(_kbVm.Id.ToString(), SearchTerm);

                        // A newer load has started during the request; returning still runs the
                        // finally block, whose own version check drops this publish.
                        if (version != Volatile.Read(ref _loadVersion))
                            return;

                        if (topics is {Count: > 0})
                        {
                            var vms = Mapper.Map<System.Collections.Generic.IList<Services.App.Models.KnowledgeBase.KbTopic>, System.Collections.Generic.IList<KbTopicVm>>(topics).ToList();

                            // Search results are expanded so the matching articles are visible
                            // without opening each topic.
                            if (IsSearchMode)
                                foreach (var kbTopicVm in vms)
                                    kbTopicVm.IsExpanded = true;

                            // The field is assigned without notification; the finally block
                            // announces TopicSource on the main thread.
                            _topicSource = new ObservableCollection<KbTopicVm>(vms);
                        }
                    }
                }
                else
                {
                    // A single given topic becomes the whole list, with no service call.
                    _topicSource = new ObservableCollection<KbTopicVm>(new []{Topic});
                }
            }
            finally
            {
                // set TopicSource 
                Device.BeginInvokeOnMainThread(async () =>
                {
                    if (version != Volatile.Read(ref _loadVersion))
                        return;

                    if (_topicSource.Count > 0)
                    {
                        IsEmptyData = false;
                        OnPropertyChanged(nameof(TopicSource));
                    }
                    else
                    {
                        IsEmptyData = true;
                    }
                    OnTopicsLoaded?.Invoke();
                    IsLoading = false;

                    // Same rule as in the knowledge base list: a load caused by typing on a
                    // platform other than iOS does not refresh the detail pane; IsLoading is
                    // cleared first because UpdateSplitPage returns early while loading.
                    if (!IsSearchMode || !IsSearchKeyboardLock || Device.RuntimePlatform == Device.iOS)
                        await UpdateSplitPage();

                    IsSearchKeyboardLock = false;                    
                });
            }
        }

        /// <summary>
        /// On the main thread, gives every topic the article as its selection if its ArticleList
        /// contains it, and null otherwise. For example, an article in topic B selects it in B and
        /// clears A and C; passing null clears all topics.
        /// </summary>
        private void SetSelectArticle(KbArticleVm selectedArticle)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                foreach (var suggestedItem in TopicSource)
                {
                    if (selectedArticle != null)
                        suggestedItem.SelectedArticle = suggestedItem.ArticleList.Contains(selectedArticle) ? selectedArticle : null;
                    else
                        suggestedItem.SelectedArticle = null;
                }
            });

        }

        #endregion

        #region methodes
        /// <summary>
        /// Debounces searches by 1000 ms the same way as the knowledge base list: each call cancels
        /// the pending delay, and only a delay that completes runs LoadData, here without checking
        /// whether the page is active.
        /// </summary>
        private void Search()
        {
            // Cancel the previous delay Task
            Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource()).Cancel();

            // Start a delay Task
            Task.Delay(TimeSpan.FromMilliseconds(1000), _throttleCts.Token)
                .ContinueWith(async x => { await LoadData(); },
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        private void SearchTap()
        {
            IsSearchKeyboardLock = false;
            Search();
        }

        #endregion

        #region command implementations

        /// <summary>
        /// Accepts a Xamarin.Forms tap event, using its Item, or a KbArticleVm directly. IsBusy is
        /// set before the argument check, and finally clears it even on the early return for null.
        /// </summary>
        public async Task OpenArticle(object param)
        {
            if (IsLoading || IsBusy)
                return;

            try
            {
                IsBusy = true;

                KbArticleVm articleVm = null;

                if (param is Xamarin.Forms.ItemTappedEventArgs)
                {
                    articleVm = (KbArticleVm)((Xamarin.Forms.ItemTappedEventArgs)param).Item;
                }
                else
                {
                    articleVm = param as KbArticleVm;
                }

                if (articleVm == null)
                    return;

                // Kept so a later UpdateSplitPage or close callback can reset the selection.
                _openedArticle = articleVm;


                // The article is highlighted in its topic only in landscape tablet mode.
                if (DeviceService.IsLandscapeTabletMode)
                    SetSelectArticle(articleVm);


                // The read flag is set locally; the server is told only for external links below.
                articleVm.IsRead = true;

                if (articleVm.IsExternalLink)
                {
                    // modal flag for external browser
                    await UrlHelper.OpenUrl(articleVm.ExternalURL, IsModallyNavigated);

                    await KnowledgeBaseService.SetArticleRead(articleVm.Id.ToString());

                    return;
                }

                ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail.KbArticleDetailViewModel vm;

                // A modally navigated page opens the detail modally, otherwise it pushes it. Both
                // setups copy the back title (base title, else topic title), the document or
                // article view type and the modal flag.
                if (IsModallyNavigated)
                {
                    vm = await NavigationService.OpenModalAsync<KbArticleDetailViewModel>(articleVm.Id, initVm =>
                    {
                        initVm.BackPageTitle = _kbVm?.Title ?? _topic.Title;

                        initVm.DetailTypeView = articleVm.IsDocument ? KbArticleDetailViewModel.DetailType.Document : KbArticleDetailViewModel.DetailType.Article;

                        initVm.IsModalMode = false;

                        initVm.IsModallyNavigated = IsModallyNavigated;

                        initVm.PageBar = PageBarType.NavigationBar;
                    });
                }
                else
                {
                    vm = await NavigationService.OpenAsync<KbArticleDetailViewModel>(articleVm.Id,
                        initVm =>
                        {
                            initVm.BackPageTitle = _kbVm?.Title ?? _topic.Title;

                            initVm.DetailTypeView = articleVm.IsDocument ? KbArticleDetailViewModel.DetailType.Document : KbArticleDetailViewModel.DetailType.Article;

                            initVm.IsModalMode = false;

                            initVm.IsModallyNavigated = IsModallyNavigated;

                            initVm.PageBar = PageBarType.NavigationBar;
                        }, true);
                }

                // After a close outside landscape tablet mode the selection is cleared; in
                // landscape tablet mode it stays, matching the article that remains in the detail
                // pane.
                if (vm != null)
                {
                    vm.OnCloseCallback = o =>
                    {
                        if (!DeviceService.IsLandscapeTabletMode)
                        {
                            _openedArticle = null;

                            SetSelectArticle(null);
                        }
                    };
                }
            }
            finally
            {
                IsBusy = false;
            }
        }
		
        /// <summary>
        /// Runs at most once until _isStubSet is reset, and never while loading, busy or modally
        /// navigated.
        /// </summary>
        public async Task UpdateSplitPage()
        {
            if (IsLoading || IsBusy || _isStubSet)
                return;

            if (IsModallyNavigated)
                return;

            // The flag is set before the landscape check, so a call in portrait also counts as
            // done until LoadData or OrientationChanged resets it.
            _isStubSet = true;

            if (!DeviceService.IsLandscapeTabletMode)
                return;

            // With topics present, any selection is cleared and the detail pane asks for an
            // article; with none it shows the no-data message.
            if (TopicSource.Count > 0)
            {
                // reset open article
                _openedArticle = null;

                SetSelectArticle(null);

                await NavigationService.OpenAsync<ChooseKbViewModel>(AppStrings.ChooseanArticle,
                    null, true);
            }
            else
            {
                await NavigationService.OpenAsync<ChooseKbViewModel>(AppStrings.NoDataFound,
                    null, true);
            }
        }

        #endregion

        #region PropertyChanged handlers
	
        public override async void OrientationChanged()
        {
            // Resetting the flag lets a rotation into landscape tablet mode place the detail
            // placeholder again.
            _isStubSet = false;

            await UpdateSplitPage();
        }

        #endregion
    }
}
