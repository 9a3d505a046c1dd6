/*
 * Turns one RequirementModel into a bindable gallery entry, then works out its thumbnail, detail
 * text and file-availability flag from the completion state and any attached file. Setting
 * IsCompleted or Attachment runs UpdateAttachment. It rewrites DetailText and FileNotAvailable
 * only for completed items, and on every run it recomputes AttachmentThumbnail through
 * GetAttachmentImageName. Title is read from AssignedTo and LocationName, so both of their setters
 * also raise Title.
 */
using System;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Models.Tasks;
using Xamarin.Forms;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    public class AttachmentGalleryViewItem : BaseVm
    {
        private string _assignedTo;
        private DateTime? _completionDate;
        private string _locationName = string.Empty;
        private bool _fileNotAvailable = true;
        private string _completedByFullName = string.Empty;
        private bool _isCompleted;
        /// <summary>
        /// Assigning a string to an ImageSource uses the implicit conversion in Xamarin.Forms, so
        /// this placeholder is loaded by file name.
        /// </summary>
        private ImageSource _attachmentThumbnail = "gallery_no_attachment.png";
        private string _detailText = AppStrings.NotComplete;

        /// <summary>
        /// These are plain public fields, not properties, so assigning them raises no
        /// PropertyChanged. Any binding reads them once.
        /// </summary>
        public DateTime? CompletedAt;
        public long RequirementId;
        public long DistrTaskId;
        public long LocationId;
        public string CompletedBy = string.Empty;
        public bool DistributedToIndividuals;
        public string LocationShortName = string.Empty;
        public long Resolution;
        private AttachmentVm _attachment;

        /// <summary>
        /// With null data the constructor returns at once. The item keeps its defaults: the
        /// placeholder thumbnail, NotComplete text and FileNotAvailable true.
        /// </summary>
        public AttachmentGalleryViewItem(RequirementModel data)
        {
            if (data == null)
            {
                return;
            }
            RequirementId = data.RequirementId;
            DistrTaskId = data.DistributedTaskId;
            LocationId = data.LocationId;
            LocationName = data.LocationName;
            LocationShortName = data.LocationShortName;
            // IsCompleted is set through its property, so UpdateAttachment runs here. At this
            // point CompletedBy is not copied yet and Attachment is still null. A completed
            // requirement therefore shows CompleteFileNotAvailable and the placeholder until
            // Attachment is assigned.
            IsCompleted = Convert.ToBoolean(data.RequirementStatus);
            DistributedToIndividuals = data.DistributedToIndividuals;
            CompletedBy = data.CompletedBy;
            CompletedAt = data.CompletedAt;
            Resolution = data.Resolution;
            AssignedTo = data.AssignedTo;
        }

        /// <summary>
        /// The fallback to LocationName happens only when AssignedTo is null. An empty AssignedTo
        /// still wins and gives an empty Title.
        /// </summary>
        public string Title => AssignedTo ?? LocationName;

        public string AssignedTo {
            get => _assignedTo;
            set
            {
                _assignedTo = value;
                OnPropertyChanged("AssignedTo");
                OnPropertyChanged(nameof(Title));
            }
        }

        public string LocationName
        {
            get => _locationName;
            set
            {
                _locationName = value;
                OnPropertyChanged("LocationName");
                OnPropertyChanged(nameof(Title));
            }
        }

        public DateTime? CompletionDate
        {
            get => _completionDate;
            set
            {
                _completionDate = value;
                OnPropertyChanged("CompletionDate");
            }
        }

        public bool FileNotAvailable
        {
            get => _fileNotAvailable;
            set
            {
                _fileNotAvailable = value;
                OnPropertyChanged("FileNotAvailable");
            }
        }

        public string CompletedByFullName
        {
            get => _completedByFullName;
            set
            {
                _completedByFullName = value;
                OnPropertyChanged("CompletedByFullName");
            }
        }


        public bool IsCompleted
        {
            get => _isCompleted;
            set
            {
                _isCompleted = value;
                UpdateAttachment();
                OnPropertyChanged("IsCompleted");
            }
        }

        public ImageSource AttachmentThumbnail
        {
            get => _attachmentThumbnail;
            set
            {
                _attachmentThumbnail = value;
                OnPropertyChanged("AttachmentThumbnail");
            }
        }

        public string DetailText
        {
            get => _detailText;
            set
            {
                _detailText = value;
                OnPropertyChanged("DetailText");
            }
        }

        public AttachmentVm Attachment
        {
            get => _attachment;
            set
            {
                _attachment = value;
                UpdateAttachment();
                OnPropertyChanged("Attachment");
            }
        }

        /// <summary>
        /// The detail text and the availability flag are rewritten only while IsCompleted is true.
        /// When the item is not complete they keep whatever they last held. The thumbnail is
        /// recomputed in every case.
        /// </summary>
        private void UpdateAttachment()
        {
            if (IsCompleted)
            {
                if (Attachment != null)
                {
                    FileNotAvailable = false;
                    // CompletedBy and the attachment's creation date fill the UploadedByOnDate
                    // format. A null CreationTime passes null as the second argument.
                    DetailText = StringHelper.Format(AppStrings.UploadedByOnDate, CompletedBy,
                        Attachment.CreationTime?.ToDateTimeFormat(DateTimeFormatType.DateFormat));
                }
                else
                {
                    FileNotAvailable = true;
                    DetailText = AppStrings.CompleteFileNotAvailable;
                }
            }

            // When _attachment is null, the extension passed here is null. That does no harm,
            // because GetAttachmentImageName returns the placeholder before it reads the
            // extension.
            AttachmentThumbnail = GetAttachmentImageName(_attachment?.FileExtension);
        }

        /// <summary>
        /// Picks the thumbnail source. With no attachment the placeholder is used. An image
        /// attachment shows its own ThumbnailUrl only when the item is completed and the URL is not
        /// empty. A completed non-image attachment gets the gray icon for its extension. Every
        /// other case falls back to the placeholder.
        /// </summary>
        private string GetAttachmentImageName(string fileExt)
        {
            if (Attachment == null)
            {
                return "gallery_no_attachment.png";
            }

            if (Attachment.IsImage)
            {
                if (!IsCompleted || string.IsNullOrEmpty(Attachment.ThumbnailUrl))
                {
                    return "gallery_no_attachment.png";
                }
                return Attachment.ThumbnailUrl;
            }

            if (!IsCompleted)
            {
                return "gallery_no_attachment.png";
            }

            return AttachmentHelper.GetIconGrayForExt(fileExt);
        }
    }
}
