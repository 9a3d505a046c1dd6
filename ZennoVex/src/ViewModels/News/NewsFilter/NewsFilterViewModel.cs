/*
 * Edits the news filter: the date-updated range, the keywords and the creators. Initialize loads
 * the stored options from the news service, maps them into a view-model copy and derives three
 * display strings from it. Each selector command opens a modal list built from one service facet.
 * The modal's close callback writes the chosen items back into NewsFilterOptions and refreshes the
 * strings. Nothing is persisted until ResetFilter or UpdateFilter calls SaveFilter. The modals
 * share one "All" item, whose marked flag is reset before each opens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Extensions;
using ZennoVex.Models.News;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.News;
using ZennoVex.Services.Navigation;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Popups.Selectors;
using ZennoVex.ViewModels.Popups.Selectors.DataProvider;
using ZennoVex.ViewModels.Popups.Selectors.Models;
using Realms;
using Splat;
using ZennoVex.Helpers;

namespace ZennoVex.ViewModels.News.NewsFilter
{
    public class NewsFilterViewModel : BaseViewModel
    {
        private NewsFilterOptionsVm _newsFilterOptions = new NewsFilterOptionsVm();
        public NewsFilterOptionsVm NewsFilterOptions
        {
            get => _newsFilterOptions;
            set
            {
                _newsFilterOptions = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Keywords and creators show "-" until UpdateValues first runs, while the updated range
        /// starts as All.
        /// </summary>
        private string _keywordsValue = "-";
        public string KeywordsValue
        {
            get => _keywordsValue;
            set
            {
                _keywordsValue = value;
                OnPropertyChanged();
            }
        }

        private string _creatorsValue = "-";
        public string CreatorsValue
        {
            get => _creatorsValue;
            set
            {
                _creatorsValue = value;
                OnPropertyChanged();
            }
        }

        private string _updatedValue = AppStrings.All;
        public string UpdatedValue
        {
            get => _updatedValue;
            set
            {
                _updatedValue = value;
                OnPropertyChanged();
            }
        }

        public override bool AllowOfflineExecution { get; set; } = true;

        private readonly INewsService _newsService;

        /// <summary>
        /// Each command property builds a new LockedCommand on every read rather than caching one
        /// instance.
        /// </summary>
        public ICommand ResetFilterCommand => new LockedCommand(ResetFilter);

        public ICommand UpdateFilterCommand => new LockedCommand(UpdateFilter);

        public ICommand OpenUpdatedRangeSelectorCommand => new LockedCommand(OpenUpdatedRangeSelector);

        public ICommand OpenKeywordsSelectorCommand => new LockedCommand(OpenKeywordsSelector);

        public ICommand OpenCreatorsSelectorCommand => new LockedCommand(OpenCreatorsSelector);

        /// <summary>
        /// Passed as the default entry to all three selectors. Its Id "-1" matches no facet value,
        /// so choosing it clears the date range in UpdatedRangeSelected.
        /// </summary>
        private readonly MarkedNameItemVm _defaultNewsFilterCondition = new MarkedNameItemVm
            {Id = "-1", Name = AppStrings.All, IsMarked = true};

        public NewsFilterViewModel()
        {
            _newsService = Locator.Current.GetService<INewsService>();
        }
        
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // Not awaited, so Initialize returns before the options arrive, and the properties
            // change from a pool thread. A null result keeps the default empty options and the
            // initial display strings.
            Task.Run(async () =>
            {
                var newsFilterOptions = await _newsService.GetFilterOptions();
                if (newsFilterOptions != null)
                {
                    NewsFilterOptions = Mapper.Map<Services.App.Models.News.NewsFilterOptions, NewsFilterOptionsVm>(newsFilterOptions);
                    UpdateValues();
                }
            });
        }

        /// <summary>
        /// Turns the options into display text. Keywords named "A" and "B" give "A, B", and an
        /// empty list gives AppStrings.All. Both lists must be non-null, because their Count is
        /// read directly.
        /// </summary>
        private void UpdateValues()
        {
            UpdatedValue = string.Empty;
            if (NewsFilterOptions.DateUpdatedRange == null)
            {
                UpdatedValue = AppStrings.All;
            }
            else
            {
                UpdatedValue = NewsFilterOptions.DateUpdatedRange.Title;
            }
            
            KeywordsValue = string.Empty;
            if (NewsFilterOptions.KeywordsList.Count > 0)
            {
                KeywordsValue = string.Join(", ", NewsFilterOptions.KeywordsList.Select(x => x.Name));
            }
            else
            {
                KeywordsValue = AppStrings.All;
            }
            
            CreatorsValue = string.Empty;
            if (NewsFilterOptions.OwnersList.Count > 0)
            {
                CreatorsValue = string.Join(", ", NewsFilterOptions.OwnersList.Select(x => x.Name));
            }
            else
            {
                CreatorsValue = AppStrings.All;
            }
        }

        /// <summary>
        /// Maps the view-model copy back to the service model. Selector changes stay in memory only
        /// until this runs.
        /// </summary>
        private async Task SaveFilter()
        {
            await _newsService.SaveFilterOptions(Mapper
                .Map<NewsFilterOptionsVm, Services.App.Models.News.NewsFilterOptions>(NewsFilterOptions));
        }

        /// <summary>
        /// Clears the stored options in the service and reloads the reset values. It then saves
        /// them back marked as modified and refreshes the text. Unlike Initialize, it does not
        /// check the reloaded options for null.
        /// </summary>
        private async Task ResetFilter()
        {
            await _newsService.ResetFilterOptions();
            
            var resetNewsFilterOptions = await _newsService.GetFilterOptions();
            NewsFilterOptions = Mapper.Map<Services.App.Models.News.NewsFilterOptions, NewsFilterOptionsVm>(resetNewsFilterOptions);
            // Set before SaveFilter so the saved copy carries the flag.
            NewsFilterOptions.IsModified = true;
            
            await SaveFilter();
            UpdateValues();
        }

        /// <summary>
        /// Saves the edited options, then closes this page with a true result.
        /// </summary>
        private async Task UpdateFilter()
        {
            NewsFilterOptions.IsModified = true;
            await SaveFilter();
            
            await NavigationService.CloseAsync(this, true);
        }

        private async Task OpenUpdatedRangeSelector()
        {
            var dateUpdatedFacet = _newsService.GetFacetById("dateUpdated"); 
            // All is shown as marked exactly when no range is chosen.
            _defaultNewsFilterCondition.IsMarked = NewsFilterOptions.DateUpdatedRange == null;

            var rangeList = new List<MarkedNameItemVm>();
            if (dateUpdatedFacet?.Values.Count > 0)
            {
                // Walks the facet backwards, so values [Jan, Feb, Mar] are listed Mar, Feb, Jan.
                for (var i = dateUpdatedFacet.Values.Count-1; i >= 0; i--)
                {
                    var value = dateUpdatedFacet.Values[i];
                    // Titles are written onto the facet values themselves. A blank title falls
                    // back to the Id, and a date-parsable Id is replaced by its month-year form.
                    // Later reads of the facet therefore see the rewritten titles.
                    if (string.IsNullOrWhiteSpace(value.Title))
                    {
                        value.Title = value.Id;
                    }

                    if(DateTime.TryParse(value.Id, out var dateValue))
                    {
                        value.Title = dateValue.ToMonthYear();
                    }
                    
                    // An entry is marked only if its Id equals the current range's Id.
                    rangeList.Add(new MarkedNameItemVm
                    {
                        Id = value.Id, Name = value.Title, 
                        IsMarked = value.Id == NewsFilterOptions.DateUpdatedRange?.Id
                    });
                }
            }

            await NavigationService.OpenModalAsync<MarkedItemSelectorViewModel>(new SimpleLocalSearchDataProvider(
                    _ =>
                    {
                        // The search argument is ignored and the prebuilt list is always returned;
                        // search is disabled in the modal anyway.
                        return Task.Run(() => (IEnumerable<INameDataVm>) rangeList);
                    },
                    _defaultNewsFilterCondition),
                initVm =>
                    {
                        initVm.BarTitle = AppStrings.Updated;
                        initVm.SearchEnabled = false;
                        initVm.OnCloseCallback = UpdatedRangeSelected;
                    }
            );
        }
        
        /// <summary>
        /// A parameter that is not a MarkedNameItemVm, null included, leaves the range unchanged.
        /// Otherwise the range becomes the facet value with the same Id. For All (Id "-1") none
        /// matches, so the range becomes null and the text shows All.
        /// </summary>
        public void UpdatedRangeSelected(object param)
        {
            if (!(param is MarkedNameItemVm selectedValue))
            {
                return;
            }
            
            var dateUpdatedFacet = _newsService.GetFacetById("dateUpdated");
            NewsFilterOptions.DateUpdatedRange = dateUpdatedFacet?.Values?.FirstOrDefault(x=>x.Id == selectedValue.Id);
            
            UpdateValues();
        }
        
        private async Task OpenKeywordsSelector()
        {
            // All is marked only while no keyword is selected.
            _defaultNewsFilterCondition.IsMarked = NewsFilterOptions.KeywordsList.Count == 0;

            await NavigationService.OpenModalAsync<ToggleItemSelectorViewModel>(
                new SimpleLocalSearchMultiDataProvider(LoadKeywords, _defaultNewsFilterCondition, NewsFilterOptions.KeywordsList),
                initVm =>
                    {
                        initVm.BarTitle = AppStrings.Keywords;
                        initVm.OnCloseCallback = UpdateKeywordsList;
                        initVm.EmptyListPlaceholder = AppStrings.NoKeywordsFound;
                    }
            );
        }
        
        /// <summary>
        /// The first parameter, if it is a string, is the search text. A missing, non-string or
        /// blank value lists every facet value. Matching is a case-insensitive substring test under
        /// the current culture, so "eco" matches "Economy".
        /// </summary>
        private Task<IEnumerable<INameDataVm>> LoadKeywords(object[] parameters)
        {
            var searchValue = parameters.FirstOrDefault() as string;
            
            var creatorFacet = _newsService.GetFacetById("keywords.keyword");
            var result = new List<NewsFilterConditionItemVm>();
            if (creatorFacet?.Values.Count > 0)
            {
                foreach (var value in creatorFacet.Values)
                {
                    if (string.IsNullOrWhiteSpace(searchValue) || value.Title.Contains(searchValue, StringComparison.CurrentCultureIgnoreCase))
                    {
                        result.Add(new NewsFilterConditionItemVm{ Id = value.Id, Name = value.Title, Count = value.Count});
                    }
                }
            }

            return Task.FromResult(result.AsEnumerable<INameDataVm>());
        }
        
        /// <summary>
        /// The list is cleared first, so a null parameter or one that is not a
        /// List&lt;INameDataVm&gt; leaves no keywords. Only NewsFilterConditionItemVm entries
        /// survive, so the All item is dropped, and choosing only All gives an empty list.
        /// </summary>
        public void UpdateKeywordsList(object param)
        {
            NewsFilterOptions.KeywordsList.Clear();
            if (param == null)
            {
                UpdateValues();
                return;
            }

            if (param is List<INameDataVm> selectedKeywords)
            {
                var newsFilterConditionItemsVm = new List<NewsFilterConditionItemVm>(selectedKeywords.OfType<NewsFilterConditionItemVm>());

                if (newsFilterConditionItemsVm.Any())
                {
                    // Replaced with a fresh copy instead of reusing the selector's list.
                    NewsFilterOptions.KeywordsList =  new List<NewsFilterConditionItemVm>(newsFilterConditionItemsVm);
                }
            }

            UpdateValues();
        }
        
        /// <summary>
        /// Same flow as the keywords selector, but it uses the API-search provider over the
        /// creators list.
        /// </summary>
        private async Task OpenCreatorsSelector()
        {
            _defaultNewsFilterCondition.IsMarked = NewsFilterOptions.OwnersList.Count == 0;
            
            await NavigationService.OpenModalAsync<ToggleItemSelectorViewModel>(
                new SimpleApiSearchMultiDataProvider(LoadCreators, _defaultNewsFilterCondition, NewsFilterOptions.OwnersList),
                initVm =>
                {
                    initVm.BarTitle = AppStrings.Creators;
                    initVm.OnCloseCallback = UpdateCreatorsList;
                    initVm.EmptyListPlaceholder = AppStrings.NoOwnersFound;
                }
            );
        }
        
        /// <summary>
        /// Filters the "creator.keyword" facet the same way LoadKeywords filters its facet, copying
        /// Id, Title and Count.
        /// </summary>
        private Task<IEnumerable<INameDataVm>> LoadCreators(object[] parameters)
        {
            var searchValue = parameters.FirstOrDefault() as string;

            var creatorFacet = _newsService.GetFacetById("creator.keyword");
            var result = new List<NewsFilterConditionItemVm>();
            if (creatorFacet?.Values.Count > 0)
            {
                foreach (var value in creatorFacet.Values)
                {
                    if (string.IsNullOrWhiteSpace(searchValue) || value.Title.Contains(searchValue, StringComparison.CurrentCultureIgnoreCase))
                    {
                        result.Add(new NewsFilterConditionItemVm{ Id = value.Id, Name = value.Title, Count = value.Count });
                    }
                }
            }

            return Task.FromResult(result.AsEnumerable<INameDataVm>());
        }
        
        /// <summary>
        /// Mirrors UpdateKeywordsList for OwnersList. A null or unrecognised parameter, or a
        /// selection of only All, leaves no creators.
        /// </summary>
        public void UpdateCreatorsList(object param)
        {
            NewsFilterOptions.OwnersList.Clear();
            
            if (param == null)
            {
                UpdateValues();
                return;
            }

            if (param is List<INameDataVm> selectedCreators)
            {
                var newsFilterConditionItemsVm = new List<NewsFilterConditionItemVm>(selectedCreators.OfType<NewsFilterConditionItemVm>());
                if (newsFilterConditionItemsVm.Any())
                {
                    NewsFilterOptions.OwnersList = new List<NewsFilterConditionItemVm>(newsFilterConditionItemsVm);
                }
            }

            UpdateValues();
        }
    }
}
