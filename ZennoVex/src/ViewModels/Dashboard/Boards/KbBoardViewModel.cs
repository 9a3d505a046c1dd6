/*
 * Dashboard board that lists knowledge-base articles in two sections, Updated and Unread, with a
 * view picker that offers an All entry plus one entry per knowledge base. On the first LoadData
 * the knowledge bases are fetched through the knowledge-base service using the board's SearchTerm,
 * mapped into _kbaseList, and the picker is rebuilt. Selecting a view then runs DataUpdate, which
 * refills both sections from that cached list and notifies the dashboard. Later LoadData calls
 * whose active section already holds data skip the fetch and only rebuild the sections.
 * ReadArticle keeps the Unread section in step when an article is marked read.
 */
using AutoMapper;
using Splat;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Extensions;
using ZennoVex.Models.Dashboard;
using ZennoVex.Models.KnowledgeBase;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.KnowledgeBase;
using ZennoVex.Services.App.Services.KnowledgeBase;
using Xamarin.Forms;

namespace ZennoVex.ViewModels.Dashboard.Boards
{
    public class KbBoardViewModel : BaseBoardViewModel
    {
        /// <summary>
        /// Mapped knowledge bases from the last fetch. It is null before the first load and after a
        /// fetch that returns null. InitBoardViews and DataUpdate build everything from this cache.
        /// </summary>
        private List<KbaseVm> _kbaseList;

        /// <summary>
        /// Section Ids. DataUpdate and ReadArticle find sections by comparing against these, so the
        /// two values must stay distinct.
        /// </summary>
        public const string KbBoardSectionUnreadId = "KbBoardSectionUnreadId";
        public const string KbBoardSectionUpdatedId = "KbBoardSectionUpdatedId";

        /// <summary>
        /// Resolved from the Splat locator on every access rather than kept in a field.
        /// </summary>
        private IKnowledgeBaseService KnowledgeBaseService => Splat.Locator.Current.GetService<IKnowledgeBaseService>();

        public KbBoardViewModel(DashboardViewModel parent)
            : base(parent)
        {
            BoardName = AppStrings.KnowledgeBase;
            ActivatedIcon = "dashboard_btn_kb_active.png";
            DeactivatedIcon = "dashboard_btn_kb.png";
            // Placeholder view entry. InitBoardViews replaces this list with the All entry plus
            // one entry per knowledge base.
            ViewList = new ObservableCollection<BoardViewItem>
            {
                new BoardViewItem
                {
                    Title = AppStrings.KnowledgeBase
                }
            };
            // Updated is listed first, so the ActivateSection call below makes it the active
            // section.
            SectionList = new ObservableCollection<BoardSectionViewModel>
            {
                new BoardSectionViewModel(this)
                {
                    Id = KbBoardSectionUpdatedId,
                    Title = AppStrings.Updated
                },
                new BoardSectionViewModel(this)
                {
                    Id = KbBoardSectionUnreadId,
                    Title = AppStrings.Unread
                }
            };
            ActivateSection(SectionList?.FirstOrDefault());
        }

        public override async Task LoadData()
        {
            await base.LoadData();

            if (ActivatedSection == null) return;

            // The active section already has data or is marked loaded, so the sections are rebuilt
            // from the cached list without a new fetch.
            if(ActivatedSection.Data != null || ActivatedSection.IsLoaded)
            {
                DataUpdate();
                return;
            }

            try
            {
                // This return still runs the finally block, so the loading flags are cleared and
                // DataUpdated is posted even when nothing is fetched.
                if (IsLoaded) return;
                IsLoaded = false;

                IsNoData = false;
                ActivatedSection.IsLoading = true;
                await LoadKbData();
                IsLoaded = true;
            }
            catch (Exception ex)
            {
                // Failures are only written to the console. IsLoaded stays false, so a later
                // LoadData tries the fetch again.
                Console.WriteLine(ex.StackTrace);
            }
            finally
            {
                IsLoading = false;
                ActivatedSection.IsLoading = false;
                // The dashboard notification is queued onto the main thread instead of being
                // called directly.
                Device.BeginInvokeOnMainThread(() =>
                {
                    _dashboardViewModel?.DataUpdated(this);
                });
            }
        }

        /// <summary>
        /// While a search is running, the base class handles the reload. Otherwise clearing
        /// IsLoaded lets LoadData get past its board-level IsLoaded guard.
        /// </summary>
        public override async Task ReloadData()
        {
            if(IsOnGoingSearch)
            {
                await base.ReloadData();
                return;
            }

            IsLoaded = false;
            await LoadData();
        }

        private async Task LoadKbData()
        {
            // The cache is cleared and every section is marked unloaded before the fetch, so an
            // empty or failed fetch leaves no earlier articles behind.
            _kbaseList = null;
            if(SectionList != null)
            {
                foreach (var sectionVm in SectionList) {
                    sectionVm.IsLoaded = false;
                }
            }
            var kbaseList = await KnowledgeBaseService.GetKbDashboard(SearchTerm);
            if (kbaseList != null)
            {
                // The mapped IList is copied into a List, which becomes the cache.
                _kbaseList = new List<KbaseVm>((Mapper.Map<IList<Kbase>, IList<KbaseVm>>(kbaseList)));
            }

            // With no knowledge bases, the no-data state is set only when SearchTerm is empty, so
            // an empty search result is not reported as no data. The picker is still rebuilt with
            // just the All entry, and the sections stay unloaded.
            if (_kbaseList == null || _kbaseList.Count == 0)
            {
                IsNoData = string.IsNullOrEmpty(SearchTerm);
                InitBoardViews();
                return;
            }

            if (SectionList != null)
            {
                foreach (var sectionVm in SectionList) {
                    sectionVm.IsLoaded = true;
                }
            }

            InitBoardViews();
        }

        /// <summary>
        /// Rebuilds the view picker. A null-Id All entry comes first, then one entry per knowledge
        /// base whose Id is the base's Id as a string, which DataUpdate later matches against.
        /// </summary>
        private void InitBoardViews()
        {
            var itemList = new List<BoardViewItem>
            {
                new BoardViewItem
                {
                    Id = null,
                    Title = AppStrings.AllKnowledgeBases
                }
            };
            if (_kbaseList != null)
            {
                foreach (var kbase in _kbaseList)
                {
                    itemList.Add(new BoardViewItem
                    {
                        Id = kbase.Id.ToString(),
                        Title = kbase.Title
                    });
                }
            }
            ViewList = new ObservableCollection<BoardViewItem>(itemList);
            // The picker is offered only when at least one knowledge base sits beside the All
            // entry.
            IsViewSelectorAvailable = ViewList.Count > 1;
           
            // Selecting the first entry (All) goes through the SelectView override, which runs
            // DataUpdate.
            SelectView(ViewList?.FirstOrDefault());
        }

        public override void SelectView(BoardViewItem boardViewItem)
        {
            // Null selections are ignored. Otherwise the base selection is applied first, so
            // DataUpdate sees the new SelectedView.
            if (boardViewItem == null) return;

            base.SelectView(boardViewItem);

            DataUpdate();
        }

        /// <summary>
        /// Fills the Unread and Updated sections for the selected view from _kbaseList, sorted by
        /// UpdatedAt with the newest first, then notifies the dashboard.
        /// </summary>
        private void DataUpdate()
        {
            if (SelectedView == null) return;
            try
            {
                _dashboardViewModel?.ClearData();
                // A null Id means the All entry, so the articles of every knowledge base are
                // merged. Example: bases with 3 and 2 articles, one of them read, give Updated a
                // count of 5 and Unread a count of 4.
                if (SelectedView?.Id == null) // All
                {
                    var unreadArticles = _kbaseList.SelectMany(x => x.ArticleList).Where(x => !x.IsRead)
                        .OrderByDescending(x => x.UpdatedAt).ToList();
                    var unreadSection = SectionList.FirstOrDefault(x => x.Id == KbBoardSectionUnreadId);
                    if (unreadSection != null)
                    {
                        unreadSection.Data = new ObservableCollection<KbArticleVm>(unreadArticles);
                        unreadSection.CountValue = unreadArticles.Count;
                    }

                    // Updated takes every article whatever its read state.
                    var updatedArticles = _kbaseList.SelectMany(x => x.ArticleList).Select(x => x)
                        .OrderByDescending(x => x.UpdatedAt).ToList();
                    var updatedSection = SectionList.FirstOrDefault(x => x.Id == KbBoardSectionUpdatedId);
                    if (updatedSection != null)
                    {
                        updatedSection.Data = new ObservableCollection<KbArticleVm>(updatedArticles);
                        updatedSection.CountValue = updatedArticles.Count;
                    }
                }
                else
                {
                    var unreadSection = SectionList?.FirstOrDefault(x => x.Id == KbBoardSectionUnreadId);
                    if (unreadSection != null)
                    {
                        // The view Id is a string, so each knowledge base Id is compared through
                        // ToString. If none matches, kbase is null and the else branch gives the
                        // section an empty list and a zero count.
                        var kbase = _kbaseList.FirstOrDefault(x => x.Id.ToString() == SelectedView.Id);
                        var unreadArticles = kbase?.ArticleList
                            .Where(x => !x.IsRead).OrderByDescending(x => x.UpdatedAt).ToList();
                        if (unreadArticles != null)
                        {
                            unreadSection.Data = new ObservableCollection<KbArticleVm>(unreadArticles);
                            unreadSection.CountValue = unreadArticles.Count;
                        }
                        else
                        {
                            unreadSection.Data = new List<KbArticleVm>();
                            unreadSection.CountValue = 0;
                        }

                    }
                    var updatedSection = SectionList?.FirstOrDefault(x => x.Id == KbBoardSectionUpdatedId);
                    if (updatedSection != null)
                    {
                        var kbase = _kbaseList.FirstOrDefault(x => x.Id.ToString() == SelectedView.Id);
                        var updatedArticles = kbase?.ArticleList.OrderByDescending(x => x.UpdatedAt).ToList();
                        if (updatedArticles != null)
                        {
                            updatedSection.Data = new ObservableCollection<KbArticleVm>(updatedArticles);
                            updatedSection.CountValue = updatedArticles.Count;
                        }
                        else
                        {
                            updatedSection.Data = new List<KbArticleVm>();
                            updatedSection.CountValue = 0;
                        }
                    }
                }
                // Reached only when no exception occurs. On failure the error goes to TrackError,
                // and IsLoading and DataUpdated are not touched here.
                IsLoading = false;
                _dashboardViewModel?.DataUpdated(this);
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }

        /// <summary>
        /// Marks an unread article read and updates the Unread section: its count drops by one and
        /// the article is removed from its list. The Updated section keeps the article, now marked
        /// read.
        /// </summary>
        public void ReadArticle(KbArticleVm articleVm)
        {
            if (articleVm == null || articleVm.IsRead) return;

            articleVm.IsRead = true;

            var unreadSection = SectionList.FirstOrDefault(x => x.Id == KbBoardSectionUnreadId);
            if (unreadSection != null)
            {
                unreadSection.CountValue--;

                // Both the ObservableCollection and the plain List fallback set by DataUpdate
                // implement IList<KbArticleVm>, so this matches either one.
                if (unreadSection.Data is IList<KbArticleVm> unreadArticles)
                {
                    unreadArticles.RemoveAt(unreadArticles.IndexOf(articleVm));
                }
            }
        }

    }
}
