/*
 * A knowledge-base article entry for lists, adding topic, creator, dates, read state, search
 * highlights and the article kind on top of KbItemVm.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.KnowledgeBase;

namespace ZennoVex.Models.KnowledgeBase
{
    public class KbArticleVm : KbItemVm
    {
        private bool _isRead;

        public string TopicName { get; set; }

        public string TopicId { get; set; }

        public string CreatorName { get; set; }

        public DateTime? CreatedAt { get; set; }

        public DateTime? UpdatedAt { get; set; }

        #region non logic properties

        public string DetailInfo
        {
            get
            {
                // Uses UpdatedAt when it has a value and CreatedAt otherwise, both under the
                // Updated label, which gives the By text, the creator name and the date in
                // parentheses.
                string date = UpdatedAt == null ? AppStrings.Updated + " " + CreatedAt.ToDateTimeFormat(DateTimeFormatType.DateFormat) : AppStrings.Updated + " " + UpdatedAt.ToDateTimeFormat(DateTimeFormatType.DateFormat);
                return AppStrings.By + " " + CreatorName + " (" + date + ")";
            }
        }

        public string Description { get; set; }

        /// <summary>
        /// Non-empty highlights are joined one per line and replace Description; null or empty
        /// highlights fall back to Description.
        /// </summary>
        public string GetDescription => DescriptionHighlights?.Count > 0 ? string.Join("\n", DescriptionHighlights) : Description;

        public bool IsRead
        {
            get => _isRead;
            set
            {
                _isRead = value;
                OnPropertyChanged(nameof(IsRead));
            }
        }

        public IList<string> DescriptionHighlights { get; set; } = new List<string>();

        #endregion

        #region article document

        public ArticleTypes ArticleType { get; set; }

        public string DocumentExtension { get; set; }

        public string ExternalURL { get; set; }

        /// <summary>
        /// Document and external link are told apart only by ArticleType; any other article kind
        /// makes both flags false.
        /// </summary>
        public bool IsDocument => ArticleType == ArticleTypes.document;

        public bool IsExternalLink => ArticleType == ArticleTypes.externallink;

        #endregion
    }
}
