/*
 * Represents one comment with its author, text and attachments for display. Assigning Attachments
 * turns each attachment into a carousel item and posts the new carousel to the main thread. Images
 * use their Url and other files an icon for their extension. The tap handler in AttachmentTapped
 * is handed to every carousel item. The edit and delete options depend on the current user's
 * profile, the comment type and the read-only flag.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Services.UserProfiles;
using Xamarin.Forms;
using CarouselView.FormsPlugin.Abstractions;
using Splat;

namespace ZennoVex.Models.Common
{
    public class CommentVm : BaseVm
    {
        #region -- Fields --

        string _text = String.Empty;

        string _htmltext = string.Empty;

        UserVm _creator;

        double _heightOfAttachmentsBlock;

        DateTime? _createdAt;
        ObservableCollection<AttachmentVm> _attachments = new ObservableCollection<AttachmentVm>();

        ObservableCollection<CarouselImageData> _carouselAttachments =
            new ObservableCollection<CarouselImageData>();

        Action<CarouselImageData> _attachmentTapped;

        bool _isPublicComment;

        CommentType _type;

        /// <summary>
        /// The default menu offers Edit, then Delete.
        /// </summary>
        private IList<CommentActionVm> _actions = new List<CommentActionVm>()
            {CommentActionVm.Edit, CommentActionVm.Delete};

        string _annotation;
        
        private List<string> _deferredActionIds;

        private bool _isLocal;

        #endregion

        #region -- Public properties --

        public string Id { get; set; }

        public virtual string Text
        {
            get => _text;
            // Setting Text also overwrites HtmlText with the same value, so any separate HtmlText
            // must be assigned after Text.
            set
            {
                _text = value;
                HtmlText = value;
                OnPropertyChanged();
            }
        }

        public virtual string HtmlText
        {
            get => _htmltext;
            set
            {
                _htmltext = value;
                OnPropertyChanged();
            }
        }

        public string DistributedTaskComment { get; set; }

        public UserVm Creator
        {
            get => _creator;
            set
            {
                _creator = value;
                OnPropertyChanged();
                // CreatorName is read from Creator, so it is refreshed with it.
                OnPropertyChanged(nameof(CreatorName));
            }
        }

        public double HeightOfAttachmentsBlock
        {
            get => _heightOfAttachmentsBlock;
            set { _heightOfAttachmentsBlock = value; OnPropertyChanged(); }
        }

        public string CreatorName => Creator?.Name;

        public DateTime? CreatedAt { get => _createdAt; set { _createdAt = value; OnPropertyChanged(); } }

        public ObservableCollection<AttachmentVm> Attachments
        {
            get => _attachments;
            set
            {
                _attachments = value;
                OnPropertyChanged();
                // Rebuilds the carousel after the change is announced. The carousel itself is
                // replaced later on the main thread, so it is not yet updated when this setter
                // returns.
                OnAttachmentsLoaded();
            }
        }

        public ObservableCollection<CarouselImageData> CarouselAttachments
        {
            get => _carouselAttachments;
            set
            {
                _carouselAttachments = value;
                OnPropertyChanged();
            }
        }

        public Action<CarouselImageData> AttachmentTapped
        {
            get => _attachmentTapped;
            set
            {
                _attachmentTapped = value;
                // Carousel items copy the handler when built, so existing items are updated here;
                // items built afterwards read the current value.
                if (CarouselAttachments?.Count > 0)
                {
                    foreach (var j in CarouselAttachments)
                    {
                        j.OnTapped = _attachmentTapped;
                    }
                }
            }
        }

        public bool IsPublicComment
        {
            get => _isPublicComment;
            set
            {
                _isPublicComment = value;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Visible only to the comment's creator, found by comparing the creator id as a string
        /// with the current profile id, and only for store-visit comments that are not read-only.
        /// It is computed on each read and raises no notification of its own.
        /// </summary>
        public bool IsOptionsVisible =>
            Creator?.Id.ToString() == Locator.Current.GetService<IUserProfileService>().Profile.Id &&
            Type == CommentType.StoreVisit &&
            !IsReadOnly;

        public CommentType Type
        {
            get => _type;
            set
            {
                _type = value;
                OnPropertyChanged();
            }
        }

        public bool IsReadOnly { get; set; }

        public IList<CommentActionVm> Actions
        {
            get => _actions;
            set { _actions = value; OnPropertyChanged(); }
        }

        public string OwningEntityId { get; set; }

        public string GroupId { get; set; }

        public string Annotation
        {
            get => _annotation;
            set
            {
                _annotation = value;
                OnPropertyChanged();
            }
        }
        #endregion

        #region -- Private Helpers --

        void OnAttachmentsLoaded()
        {
            // A null or empty list returns early, leaving the previous carousel and height in
            // place.
            if (_attachments == null || _attachments.Count <= 0)
                return;

            var itemsTemp = new List<CarouselImageData>();
            foreach (var item in _attachments)
            {
                // Attachments shown in a comment are marked as not exportable.
                item.IsExportAvailible = false;
                var itemTemp = new CarouselImageData
                {
                    Key = item.Key,
                    Attachment = item,
                    IsShowCrossImage = false,
                    OnTapped = AttachmentTapped
                };

                // Images load from their Url; other files show an icon chosen by FileExtension.
                if (item.IsImage)
                    itemTemp.Url = item.Url;
                else
                    itemTemp.Source = (ImageSource) AttachmentHelper.GetIconForExt(item.FileExtension);

                itemsTemp.Add(itemTemp);
            }

            // The collection is replaced on the main thread because bindings to it update the UI.
            Device.BeginInvokeOnMainThread(() =>
            {
                CarouselAttachments = new ObservableCollection<CarouselImageData>(itemsTemp);
                if (CarouselAttachments?.Count > 0)
                {
                    // Reserves space for the attachments row once there is at least one item; this
                    // method never resets the height to zero.
                    HeightOfAttachmentsBlock = 70;
                }
            });
        }

        #endregion

        public bool IsLocal { get => _isLocal; set { _isLocal = value; OnPropertyChanged(); } }
        public string UniqueGuid { get; set; }
    }
}
