/*
 * Lists the articles of one knowledge base, filters them by a search term, and opens a tapped
 * article as an external link or as a detail page. Initialize stores either the base object or its
 * id. LoadData fetches the base if it was not passed in, then fetches the articles for the current
 * term, and publishes the results on the main thread. Each change to SearchTerm restarts a
 * one-second timer that calls LoadData again. On landscape tablets, UpdateSplitPage fills the
 * detail pane with a placeholder page, at most once between resets of _isStubSet by LoadData or
 * OrientationChanged.
 */
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Windows.Input;
using System.Threading.Tasks;
using System;
using System.Threading;

using Splat;
using Xamarin.Forms;

using ZennoVex.Models.KnowledgeBase;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Services.App.Services.KnowledgeBase;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail;
using ZennoVex.Services.App.Models.KnowledgeBase;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.ViewModels.KnowledgeBase.KbList.ChooseKb;

namespace ZennoVex.ViewModels.KnowledgeBase.KbArticlesList
{
    public class KbArticlesListViewModel : BaseViewModel
    {
        private string _kbTitle;
        public string KbTitle
        {
            get { return _kbTitle; }
            set
            {
                _kbTitle = value;
                OnPropertyChanged(nameof(KbTitle));
            }
        }

        private string _kbDescription;
        public string KbDescription
        {
            get { return _kbDescription; }
            set
            {
                _kbDescription = value;
                OnPropertyChanged(nameof(KbDescription));
            }
        }

        private ObservableCollection<KbArticleVm> _articlesSource = new ObservableCollection<KbArticleVm>();
        public ObservableCollection<KbArticleVm> ArticlesSource
        {
            get { return _articlesSource; }
            set
            {
                _articlesSource = value;
                OnPropertyChanged(nameof(ArticlesSource));
            }
        }

        private string _searchTerm = string.Empty;
        public string SearchTerm
        {
            get { return _searchTerm; }
            set
            {
                // An unchanged value returns early, so it does not restart the timer. The lock is
                // set before Search so that the reload that follows knows the user was typing.
                if (_searchTerm == value)
                    return;

                _searchTerm = value;
                IsSearchKeyboardLock = true;
                Search();
                OnPropertyChanged(nameof(SearchTerm));
            }
        }

        /// <summary>
        /// True while a reload was triggered by typing. When LoadData finishes, it reads this flag
        /// to decide whether to open the placeholder page, then clears it. SearchTap clears it
        /// first, so an explicit search always reaches UpdateSplitPage.
        /// </summary>
        private bool _isSearchKeyboardLock = false;
        public bool IsSearchKeyboardLock
        {
            get { return _isSearchKeyboardLock; }
            set
            {
                _isSearchKeyboardLock = value;
                OnPropertyChanged(nameof(IsSearchKeyboardLock));
            }
        }

        private bool _isEmptyData;
        public bool IsEmptyData
        {
            get { return _isEmptyData; }
            set
            {
                _isEmptyData = value;
                OnPropertyChanged(nameof(IsEmptyData));
            }
        }

        private bool _isSearchMode;
        public bool IsSearchMode
        {
            get { return _isSearchMode; }
            set
            {
                _isSearchMode = value;
                OnPropertyChanged(nameof(IsSearchMode));
            }
        }

        private KbArticleVm _selectedArticle;
        public KbArticleVm SelectedArticle
        {
            get { return _selectedArticle; }
            set
            {
                _selectedArticle = value;
                OnPropertyChanged(nameof(SelectedArticle));
            }
        }

        /// <summary>
        /// The service is resolved from the Splat locator on every access rather than cached.
        /// </summary>
        private IKnowledgeBaseService KnowledgeBaseService
        {
            get
            {
                return Locator.Current.GetService<IKnowledgeBaseService>();
            }
        }
        /// <summary>
        /// Used only when no KbaseVm was passed to Initialize.
        /// </summary>
        private string _kbaseId = $"0";
        private KbaseVm _kbVm;
        /// <summary>
        /// Replaced on each Search; cancelling the previous source drops its pending delay.
        /// </summary>
        private CancellationTokenSource _throttleCts = new CancellationTokenSource();

        /// <summary>
        /// Kept apart from SelectedArticle so that OrientationChanged can restore the highlight on
        /// returning to landscape tablet mode.
        /// </summary>
        private KbArticleVm _openedArticle;
        private bool _isStubSet;

        public KbArticlesListViewModel()
        {
            this.BackPageTitle = AppStrings.KnowledgeBase;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);
            // Any other type leaves the id at "0". For example, a boxed int 5 does not match
            // `long`, so the base with id "0" is requested.
            if (navigationData is KbaseVm kbVm)
            {
                _kbVm = kbVm;
            }
            else if (navigationData is string id)
            {
                _kbaseId = id;
            }
            else if (navigationData is long idLong)
            {
                _kbaseId = idLong.ToString();
            }
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            try
            {
                IsEmptyData = false;
                IsLoading = true;

                // Selection and placeholder state are reset on every load, including each search
                // reload.
                _isStubSet = false;
                _openedArticle = null;
                SelectedArticle = null;

                // The list is emptied so stale results vanish while loading.
                ArticlesSource = new ObservableCollection<KbArticleVm>();
                IsSearchMode = !string.IsNullOrWhiteSpace(SearchTerm);

                if (_kbVm == null)
                {
                    Kbase kb = await KnowledgeBaseService.GetKbById(_kbaseId);
                    // If the service or mapping yields null, title and articles stay unset and the
                    // list ends empty.
                    _kbVm = Mapper.Map<Kbase, KbaseVm>(kb);
                }

                if (_kbVm != null)
                {
                    KbTitle = _kbVm.Title;
                    KbDescription = _kbVm.Description;

                    var requestedTerm = SearchTerm;
                    var articleList = await KnowledgeBaseService.GetKbArticles(_kbVm.Id.ToString(), requestedTerm);
                    // Results for a term the user has since replaced are not shown.
                    if (requestedTerm == SearchTerm && articleList != null && articleList.Count > 0)
                    {
                        // This assigns the field and bypasses the setter, so bindings learn of the
                        // new list only when the finally block raises the change.
                        _articlesSource = new ObservableCollection<KbArticleVm>(Mapper.Map<IList<KbArticle>, IList<KbArticleVm>>(articleList));
                    }
                }
            }
            finally
            {
                // This runs even when a service call throws; the exception still leaves LoadData,
                // but loading state is cleared on the main thread.
                Device.BeginInvokeOnMainThread( async () => {
                    OnPropertyChanged(nameof(ArticlesSource));
                    IsEmptyData = _articlesSource.Count == 0;
                    IsLoading = false;

                    // Example: with "abc" typed on Android, search mode and the lock are both
                    // true, so the pane is left alone. On iOS, or after SearchTap clears the lock,
                    // the pane is updated.
                    if (!IsSearchMode || !IsSearchKeyboardLock || Device.RuntimePlatform == Device.iOS)
                    {
                        await UpdateSplitPage();
                    }
                    IsSearchKeyboardLock = false;
                });
            }
        }

        public override async Task<bool> HandleClose()
        {
            await NavigationService.CloseAsync(this);
            return true;
        }

        private void Search()
        {
            // Exchange returns the old source, which is cancelled. Typing "a", "ab", "abc" within
            // a second cancels the first two delays, so one LoadData runs for "abc" a second after
            // the last keystroke.
            Interlocked.Exchange(ref _throttleCts, new CancellationTokenSource()).Cancel();
            // OnlyOnRanToCompletion skips the continuation for cancelled delays. The reload runs
            // on the synchronization context captured from the caller of Search.
            Task.Delay(TimeSpan.FromMilliseconds(1000), _throttleCts.Token)
                .ContinueWith(
                    async _ => { await LoadData(); },
                    CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// A new LockedCommand is built on every read of this property.
        /// </summary>
        public ICommand OpenArticleCommand => new LockedCommand(OpenArticle);

        public async Task OpenArticle(object param)
        {
            // Taps are ignored while a list loads or another article is opening.
            if (IsLoading || IsBusy) return;

            try
            {
                IsBusy = true;
                KbArticleVm articleVm = null;
                // A list tap wraps the article in its event args. A bare parameter of another type
                // becomes null, and the method returns.
                if (param is ItemTappedEventArgs itemTappedArgs)
                {
                    articleVm = (KbArticleVm)itemTappedArgs.Item;
                }
                else
                {
                    articleVm = param as KbArticleVm;
                }
                if (articleVm == null)
                    return;

                _openedArticle = articleVm;
                if (DeviceService.IsLandscapeTabletMode)
                {
                    Device.BeginInvokeOnMainThread(() => SelectedArticle = articleVm);
                }
                // The article is marked read locally. Only external links report this to the
                // service here, after the URL has been opened.
                articleVm.IsRead = true;

                if (articleVm.IsExternalLink)
                {
                    await UrlHelper.OpenUrl(articleVm.ExternalURL, isModalMode: IsModallyNavigated);
                    await KnowledgeBaseService.SetArticleRead($"{articleVm.Id}");
                    return;
                }

                KbArticleDetailViewModel initVm = null;
                // Both branches configure the detail view model the same way and differ only in
                // modal versus stacked navigation.
                if (IsModallyNavigated)
                {
                    initVm = await NavigationService.OpenModalAsync<KbArticleDetailViewModel>(articleVm.Id, (vm) =>
                    {
                        vm.BackPageTitle = _kbVm.Title;
                        vm.DetailTypeView = articleVm.IsDocument ? KbArticleDetailViewModel.DetailType.Document : KbArticleDetailViewModel.DetailType.Article;
                    });
                }
                else
                {
                    initVm = await NavigationService.OpenAsync<KbArticleDetailViewModel>(articleVm.Id, (vm) =>
                    {
                        vm.BackPageTitle = _kbVm.Title;
                        vm.DetailTypeView = articleVm.IsDocument ? KbArticleDetailViewModel.DetailType.Document : KbArticleDetailViewModel.DetailType.Article;
                    });
                }

                if (initVm != null)
                {
                    // When the detail page closes, the selection is cleared except in landscape
                    // tablet mode, where the pane keeps showing the article.
                    initVm.OnCloseCallback = new CloseCallbackDelegate((val) =>
                    {
                        if (!DeviceService.IsLandscapeTabletMode)
                        {
                            SelectedArticle = _openedArticle = null;
                        }
                    });
                }
            }
            finally
            {
                // Reset on every exit, including the early return for a null article.
                IsBusy = false;
            }
        }

        public ICommand SearchTapCommand => new LockedCommand(SearchTap);
        private void SearchTap()
        {
            // An explicit search clears the lock, so the placeholder page may open after the
            // reload.
            IsSearchKeyboardLock = false;
            Search();
        }

        public async Task UpdateSplitPage()
        {
            // Skipped during loading or opening, after a placeholder was already shown, outside
            // landscape tablet mode, or in modal navigation.
            if (IsLoading || IsBusy || _isStubSet)
                return;

            if (!DeviceService.IsLandscapeTabletMode)
                return;

            if (IsModallyNavigated)
                return;

            // Set before the awaits, so calls arriving meanwhile return at the first guard.
            _isStubSet = true;
            if (ArticlesSource.Count > 0)
            {
                SelectedArticle = _openedArticle = null;
                // The message string is passed as navigation data for the placeholder page to
                // show.
                await NavigationService.OpenAsync<ChooseKbViewModel>(AppStrings.ChooseanArticle, null);
            }
            else
            {
                await NavigationService.OpenAsync<ChooseKbViewModel>(AppStrings.NoDataFound, null);
            }
        }

        public override async void OrientationChanged()
        {
            // A rotation allows a fresh placeholder. The highlight is restored only if the device
            // is now in landscape tablet mode.
            _isStubSet = false;
            this.SelectedArticle = DeviceService.IsLandscapeTabletMode ? _openedArticle : null;
            await UpdateSplitPage();
        }
    }
}
