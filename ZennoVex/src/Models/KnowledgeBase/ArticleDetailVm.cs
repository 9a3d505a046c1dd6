/*
 * Holds the detail of one knowledge-base article: its sections, creator, comment and view counts,
 * dates, and the time the current user last viewed it. Title, knowledge base name, sections and
 * both counts raise change notification. ViewerInfo builds the views line from ViewsCount and
 * CurrentUserLastViewAt each time it is read.
 */
using System;
using System.Collections.ObjectModel;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.KnowledgeBase
{
    public class ArticleDetailVm : Common.IdVm
    {
        private string _title;
        private string _knowledgeBaseName;
        private int _commentsCount;
        private int _viewsCount;
        private ObservableCollection<ArticleSectionVm> _sections = new ObservableCollection<ArticleSectionVm>();

        public string UniqueGuid { get; set; }

        public string Title
        {
            get => _title;
            set
            {
                _title = value;
                OnPropertyChanged(nameof(Title));
            }
        }

        public string KnowledgeBaseName
        {
            get => _knowledgeBaseName;
            set
            {
                _knowledgeBaseName = value;
                OnPropertyChanged(nameof(KnowledgeBaseName));
            }
        }

        public ObservableCollection<ArticleSectionVm> Sections
        {
            get => _sections;
            set
            {
                _sections = value;
                OnPropertyChanged(nameof(Sections));
            }
        }

        public UserVm Creator { get; set; } = new UserVm();

        public bool IsAllowComments { get; set; }

        public bool IsKBaseAllowComments { get; set; }

        public int CommentsCount
        {
            get => this._commentsCount;
            set
            {
                this._commentsCount = value;
                this.OnPropertyChanged(nameof(CommentsCount));
            }
        }

        /// <summary>
        /// The setter announces only ViewsCount, not ViewerInfo, which is computed from it.
        /// </summary>
        public int ViewsCount
        {
            get => this._viewsCount;
            set
            {
                this._viewsCount = value;
                this.OnPropertyChanged(nameof(ViewsCount));
            }
        }

        public DateTime CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }

        public string PrimaryLanguageIsoCode { get; set; }

        /// <summary>
        /// DateTime.MinValue is the default here, and ViewerInfo shows it as today.
        /// </summary>
        public DateTime CurrentUserLastViewAt { get; set; } = DateTime.MinValue;
        
        #region non logic properties

        public string ViewerInfo
        {
            get
            {
                // Uses the lower-cased singular label only for exactly one view; for example, 1
                // gives "1 " plus the View text and " | ", while 0 or 2 take the Views text.
                var viewsInfo = $"{ViewsCount} {(ViewsCount == 1 ? AppStrings.View.ToLower() : AppStrings.Views.ToLower())} | ";
                // A stored time is converted with ToLocalTime before its date is compared, so
                // today and yesterday follow the device's time zone; MinValue skips the conversion
                // and counts as today.
                var viewed = CurrentUserLastViewAt == DateTime.MinValue ? DateTime.Today : CurrentUserLastViewAt.ToLocalTime();
                // Today and yesterday get their own strings; any other day fills the
                // ViewedByYouDate template with the formatted date.
                if (viewed.Date == DateTime.Today)
                    viewsInfo += AppStrings.ViewedByYouToday;
                else if (viewed.Date == DateTime.Today.Date.AddDays(-1))
                    viewsInfo += AppStrings.ViewedByYouYesterday;
                else
                    viewsInfo += StringHelper.Format(AppStrings.ViewedByYouDate, viewed.Date.ToDateTimeFormat(DateTimeFormatType.DateFormat));
                return viewsInfo;
            }
        }

        #endregion
    }
}
