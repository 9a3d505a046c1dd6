/*
 * Holds one attachment for display and for exchange with the API. It is filled from an API
 * attachment model or copied from another instance, and ConvertToDto turns it back into that
 * model. Url drives several derived values, so its setter also raises change notifications for
 * them. The picture to show comes from Source: for images it prefers a cached path, then a
 * thumbnail, then the full Url, and other files use the stored value. Equality works by Key or
 * FileName, so two separate instances that describe the same file compare equal.
 */
using System;
using System.IO;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using ZennoVex.Controls.PhotoCarouselView;
using ZennoVex.Services.Api.Models;
using Xamarin.Forms;

namespace ZennoVex.Models.Common
{
    public class AttachmentVm : BaseVm
    {
        /// <summary>
        /// Guards _isLoading so threads reading and writing the loading flag see a consistent
        /// value; the change notification is raised while the lock is held.
        /// </summary>
        private readonly object _lockerIsLoading = new object();

        private bool _isLoading;
        public bool IsLoading
        {
            get
            {
                lock (_lockerIsLoading)
                    return _isLoading;
            }
            set
            {
                lock (_lockerIsLoading)
                {
                    if (_isLoading != value)
                    {
                        _isLoading = value;
                        OnPropertyChanged();
                    }
                }
            }
        }

        #region -- Public properties --

        string _id;
        public string Id { get => _id; set { _id = value; OnPropertyChanged(); } }

        string _url;
        public string Url
        {
            get => _url;
            set
            {
                _url = value;
                OnPropertyChanged();
                // Source and IsLocal both read Url, so bindings to them are refreshed here as
                // well.
                OnPropertyChanged(nameof(Source));
                OnPropertyChanged(nameof(IsLocal));
            }
        }

        string _thumbnailUrl;
        public string ThumbnailUrl
        {
            get => _thumbnailUrl;
            set
            {
                _thumbnailUrl = value;
                OnPropertyChanged();
            }
        }

        string _source;
        public string Source
        {
            // For images the first non-blank value of CachedSource, ThumbnailUrl and Url wins; an
            // image with no cached copy but a thumbnail shows the thumbnail. Non-images always
            // return the stored _source.
            get
            {
                if (IsImage && !string.IsNullOrWhiteSpace(CachedSource))
                    return CachedSource;
                if (IsImage && !string.IsNullOrWhiteSpace(ThumbnailUrl))
                    return ThumbnailUrl;
                if (IsImage && !string.IsNullOrWhiteSpace(Url))
                    return Url;

                return _source;
            }
            set
            {
                // The value is always stored, but no notification is raised when it is unchanged.
                // It is also skipped for an image with a Url, because the getter then ignores
                // _source and the visible value does not change.
                var isSameValue = Equals(_source, value);
                _source = value;
                if ((IsImage && !string.IsNullOrWhiteSpace(Url)) || isSameValue)
                    return;
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// Takes top priority in Source for images, but setting it raises no notification for
        /// either property.
        /// </summary>
        public string CachedSource { get; set; }

        string _creatorName;
        public string CreatorName { get => _creatorName; set { _creatorName = value; OnPropertyChanged(); } }

        string _key;
        public string Key { get => _key; set { _key = value; OnPropertyChanged(); } }

        string _fileName;
        public string FileName { get => _fileName; set { _fileName = value; OnPropertyChanged(); } }

        string _owningEntityId;
        public string OwningEntityId
        {
            get => _owningEntityId;
            set { _owningEntityId = value; OnPropertyChanged(); }
        }

        DateTime? _creationTime;

        public DateTime? CreationTime
        {
            get => _creationTime;
            set { _creationTime = value; OnPropertyChanged(); }
        }

        bool _isExportAvailible = true;

        /// <summary>
        /// Plain property without notification; CommentVm turns it off for attachments shown in its
        /// carousel.
        /// </summary>
        public bool IsExportAvailible { get => _isExportAvailible; set => _isExportAvailible = value; }

        string _fileExtension;

        public string FileExtension
        {
            // On first read with no extension set, derives it from FileName ("scan.pdf" gives
            // ".pdf") and keeps it in the field. Later FileName changes then do not alter it, and
            // the derived value raises no notification.
            get
            {
                if (string.IsNullOrWhiteSpace(_fileExtension))
                    if (!string.IsNullOrWhiteSpace(FileName))
                        _fileExtension = Path.GetExtension(FileName);
                return _fileExtension;
            }
            set
            {
                _fileExtension = value;
                OnPropertyChanged();
            }
        }

        byte[] _imageData;

        public byte[] ImageData
        {
            get => _imageData;
            set { _imageData = value; OnPropertyChanged(); OnPropertyChanged(nameof(ImageDataSource)); }
        }

        public ImageSource ImageDataSource
        {
            get
            {
                // A new MemoryStream over the current bytes is made each time the image source
                // asks for a stream, so the stream can be read again; null bytes give no source.
                if (ImageData != null)
                    return ImageSource.FromStream(() => new MemoryStream(ImageData));

                return null;
            }
        }

        string _displayName;

        public string DisplayName
        {
            get
            {
                // A blank display name falls back to FileName.
                if (string.IsNullOrWhiteSpace(_displayName))
                    return FileName;
                return _displayName;
            }
            set { _displayName = value; OnPropertyChanged(); }
        }

        bool _isImage;

        public bool IsImage { get => _isImage; set { _isImage = value; OnPropertyChanged(); } }

        bool _isPdf;

        public bool IsPdf { get => _isPdf; set { _isPdf = value; OnPropertyChanged(); } }

        public string Type { get; set; }

        bool _isEditable = true;
        public Boolean IsEditable
        {
            set { _isEditable = value; OnPropertyChanged();OnPropertyChanged(nameof(IsReplaceable)); }
            get { return _isEditable; }
        }

        bool _canBeReplaced = true;
        public Boolean CanBeReplaced
        {
            set { _canBeReplaced = value; OnPropertyChanged();OnPropertyChanged(nameof(IsReplaceable));}
            get { return _canBeReplaced; }
        }

        ICommand _replaceCommand;
        public ICommand ReplaceCommand
        {
            get => _replaceCommand;
            set { _replaceCommand = value; OnPropertyChanged(); }
        }

        ICommand _deleteCommand;
        public ICommand DeleteCommand
        {
            get => _deleteCommand;
            set { _deleteCommand = value; OnPropertyChanged(); }
        }

        UserVm _user;
        public UserVm User { get => _user; set { _user = value; OnPropertyChanged(); } }

        #endregion

        #region -- Public helpers --

        /// <summary>
        /// Counts as local whenever no remote Url has been assigned.
        /// </summary>
        public bool IsLocal => Url == null;

        public string ContentType { get; set; }

        public string ClientSynchronizationGuid { get; set; }

        #endregion


        #region == Lifecycle ==

        public AttachmentVm()
        {
        }

        public AttachmentVm(ZennoVexApiModelsAttachmentModel data)
        {
            // A null model leaves every property at its default.
            if (data == null)
                return;

            // A missing id becomes "0" rather than null.
            Id = data.Id.GetValueOrDefault().ToString();
            Url = data.AttachmentUrl;
            FileName = data.FileName;
            FileExtension = data.FileExtension;
            IsImage = data.IsImage.GetValueOrDefault();
        }

        /// <summary>
        /// Copies from backing fields, except DisplayName, which goes through its getter. A copy of
        /// an attachment with no display name therefore gets FileName as an explicit display name.
        /// </summary>
        public AttachmentVm Copy()
        {
            return new AttachmentVm
            {
                Id = _id,
                Source = _source,
                Url = _url,
                Key = _key,
                FileName = _fileName,
                FileExtension = _fileExtension,
                IsImage = _isImage,
                IsPdf = _isPdf,
                DisplayName = DisplayName
            };
        }

        public ZennoVexApiModelsAttachmentModel ConvertToDto()
        {
            // An empty or non-numeric Id fails to parse and is sent as 0.
            long.TryParse(_id, out var id);

            return new ZennoVexApiModelsAttachmentModel
            {
                Id = id,
                FileName = _fileName,
                DisplayName = DisplayName,
                FileExtension = _fileExtension,
                AttachmentUrl = _url
            };
        }

        public override bool Equals(object obj)
        {
            if (obj is AttachmentVm otherAttachment)
            {
                // Key takes precedence: when both have keys they decide alone, even if the file
                // names differ. File names are compared only when either key is missing, and when
                // neither pair is complete equality falls back to reference identity.
                if (otherAttachment.Key != null && Key != null)
                {
                    return Equals(otherAttachment.Key, Key);
                }
                else if (otherAttachment.FileName != null && FileName != null)
                {
                    return Equals(otherAttachment.FileName, FileName);
                }
            }

            return base.Equals(obj);
        }

        /// <summary>
        /// Attachments with a Key or FileName share one hash, since Equals may match them by
        /// either field.
        /// </summary>
        public override int GetHashCode()
        {
            if (Key == null && FileName == null)
                return base.GetHashCode();
            return 0;
        }

        #endregion

        /// <summary>
        /// Replacement is offered only for editable images that may be replaced; the IsEditable and
        /// CanBeReplaced setters raise this property.
        /// </summary>
        public bool IsReplaceable => IsEditable && IsImage && CanBeReplaced;
    }
}
