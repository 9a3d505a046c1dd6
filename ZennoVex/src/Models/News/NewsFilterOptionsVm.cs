/*
 * Filter state for the news list: keyword and owner choice lists, search text, category,
 * update-date range and paging values. Only the list setters and the date-range setter raise
 * change events. SearchTerm, Category, Skip, Take and IsModified are plain stored values.
 */
using System.Collections.Generic;
using ZennoVex.Resources;
using ZennoVex.Models.Common;
using ZennoVex.Services.App.Models.News;

namespace ZennoVex.Models.News
{
    public class NewsFilterOptionsVm : BaseVm
    {
        private List<NewsFilterConditionItemVm> _keywordsList = new List<NewsFilterConditionItemVm>();
        public List<NewsFilterConditionItemVm> KeywordsList
        {
            get => _keywordsList;
            set
            {
                _keywordsList = value;
                OnPropertyChanged();
            }
        }

        private List<NewsFilterConditionItemVm> _ownersList = new List<NewsFilterConditionItemVm>();
        public List<NewsFilterConditionItemVm> OwnersList
        {
            get => _ownersList;
            set
            {
                _ownersList = value;
                OnPropertyChanged();
            }
        }

        public string SearchTerm { get; set; }

        public NewsFacetValue Category { get; set; }

        private NewsFacetValue _dateUpdatedRange;
        public NewsFacetValue DateUpdatedRange
        {
            get => _dateUpdatedRange;
            set
            {
                _dateUpdatedRange = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A null Category means no category filter and shows the AllCategories text; otherwise the
        /// category title is shown.
        /// </summary>
        public string CategoryName => Category == null ? AppStrings.AllCategories : Category.Title;

        #region Paging internal
        public int Skip { get; set; }

        public int Take { get; set; }
        #endregion

        public bool IsModified { get; set; }

        public NewsFilterOptionsVm()
        {
            // CategoryName is computed from Category, whose auto-setter raises nothing, so the two
            // names are handed to RedeliverPropertyChanges together.
            this.RedeliverPropertyChanges(nameof(CategoryName), nameof(Category));
        }
    }
}
