/*
 * A news item for lists and details. It holds the title, a description with search highlights, the
 * face image, category, keywords, view and comment counts, read state, dates, the creator, and a
 * creator icon loaded on demand. Several flags and the accessibility text are computed from other
 * properties on each read. The count setters also announce AccessibilityDetailsText, and the
 * constructor registers each computed flag with RedeliverPropertyChanges alongside its source
 * property.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Controls.SfListViewExtension;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using Xamarin.Forms;

namespace ZennoVex.Models.News
{
    public class NewsItemVm : Common.IdVm, IGroupVm
    {
        #region consts

        private const string DefaultNewsFaceImage = "loading_data_error.png";

        #endregion

        #region fields

        /// <summary>
        /// Starts as the loading-error image, so HasImage is true until FaceImage is set to null or
        /// whitespace.
        /// </summary>
        private string _faceImage = DefaultNewsFaceImage;
        private int _viewsCount;
        private bool _isRead;
        private ImageSource _creatorIcon;
        private int _commentsCount;

        #endregion

        #region constructors

        public NewsItemVm()
        {
            // Each call pairs a computed flag with the property it is derived from: IsShowComments
            // with CommentsCount, HasImage with FaceImage, and IsShowViews with ViewsCount.
            this.RedeliverPropertyChanges(nameof(IsShowComments), nameof(CommentsCount));
            this.RedeliverPropertyChanges(nameof(HasImage), nameof(FaceImage));
            this.RedeliverPropertyChanges(nameof(IsShowViews), nameof(ViewsCount));
        }

        #endregion

        #region properties
        
        #region logic properties

        public string Title { get; set; }

        public string Description { get; set; }

        public string GetDescription => DescriptionHighlights?.Count > 0 ? string.Join("\n", DescriptionHighlights) : Description;

        public string FaceImage
        {
            get => _faceImage;
            set
            {
                _faceImage = value;
                OnPropertyChanged(nameof(FaceImage));
            }
        }

        public bool HasImage => !string.IsNullOrWhiteSpace(FaceImage);

        public string CategoryName { get; set; }

        public IList<string> Keywords { get; set; }

        public int ViewsCount
        {
            get => _viewsCount;
            set
            {
                _viewsCount = value;
                OnPropertyChanged(nameof(ViewsCount));
                // The accessibility text includes this count, so it is announced as well;
                // CommentsCount does the same.
                OnPropertyChanged(nameof(AccessibilityDetailsText));
            }
        }

        public int CommentsCount
        {
            get => _commentsCount;
            set
            {
                _commentsCount = value;
                OnPropertyChanged(nameof(CommentsCount));
                OnPropertyChanged(nameof(AccessibilityDetailsText));
            }
        }

        public bool IsShowComments => CommentsCount > 0;

        public bool IsShowViews => ViewsCount > 0;

        public bool IsRead
        {
            get => _isRead;
            set
            {
                _isRead = value;
                OnPropertyChanged(nameof(IsRead));
            }
        }

        public DateTime CreatedAt { get; set; }

        public DateTime UpdatedAt { get; set; }

        public string CreatorId { get; set; }

        public string Creator { get; set; }

        public virtual ImageSource CreatorIcon
        {
            get
            {
                // The first non-null icon is cached; a null result is not, so the lookup runs
                // again on the next read.
                if (_creatorIcon != null)
                    return _creatorIcon;

                try
                {
                    _creatorIcon = AttachmentHelper.GetUserIconUrl(CreatorId);
                    return _creatorIcon;
                }
                catch (Exception e)
                {
                    // On failure the error is tracked and a placeholder image name is returned
                    // without caching it, so later reads try the lookup again.
                    e.TrackError();
                    return "no_account_photo.png";
                }
            }
            set
            {
                _creatorIcon = value;
                OnPropertyChanged(nameof(CreatorIcon));
            }
        }

        public int GroupKey { get; set; } = 0;

        public string GroupName { get; set; } = string.Empty;

        public IList<string> DescriptionHighlights { get; set; } = new List<string>();

        #endregion

        #region non logic properties

        /// <summary>
        /// Composes the creator, then the updated date formatted by a new DateTimeFormatConverter,
        /// then the views and comments. Each count part is empty when its count is zero but is
        /// still followed by ". "; for example, with ViewsCount 0 the views segment is just ". ".
        /// </summary>
        public string AccessibilityDetailsText => AppStrings.Creator + " " + Creator + ". " +
                                                  string.Format("{0} {1}. ", AppStrings.Updated,
                                                      new Converters.DateTimeFormatConverter().Convert(UpdatedAt,
                                                          typeof(string), null, null)) +
                                                  (IsShowViews ? ViewsCount + " " + AppStrings.Views : string.Empty) + ". " +
                                                  (IsShowComments ? CommentsCount + " " + AppStrings.Comments : string.Empty) + ". ";
        #endregion

        #endregion
    }
}
