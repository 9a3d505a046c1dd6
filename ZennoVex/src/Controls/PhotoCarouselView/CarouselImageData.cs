/*
 * Holds the state of one image in the photo carousel and raises property-change notifications so
 * bound views refresh. Setting Url builds Source from it, and IsLoading is also copied onto the
 * linked attachment when one is set. Tap and delete behaviour come from the OnTapped action and
 * ImageDeleteCommand, which whoever creates the item supplies.
 */
using System;
using System.Runtime.CompilerServices;
using System.Windows.Input;
using Xamarin.Forms;
using ZennoVex.Models.Common;


namespace ZennoVex.Controls.PhotoCarouselView
{
    public class CarouselImageData : BaseVm
    {
        private bool _isLoading;
        private ImageSource _source;
        /// <summary>
        /// The cross image starts visible (true) until a caller hides it.
        /// </summary>
        private bool _isShowCrossImage = true;
        private string _url;
        private string _key;
        private AttachmentVm _attachment;
        /// <summary>
        /// Each instance gets a fresh Guid unless a caller overwrites it.
        /// </summary>
        public Guid ImageId { get; set; } = Guid.NewGuid();
        public string FileName { get; set; } = string.Empty;

        public bool IsShowCrossImage
        {
            get => _isShowCrossImage;
            set
            {
                _isShowCrossImage = value;
                OnPropertyChanged();
            }
        }

        public ICommand ImageDeleteCommand { get; set; }

        public bool IsLoading
        {
            get => _isLoading;
            set
            {
                _isLoading = value;
                // The value is copied only if Attachment is already set; assigning Attachment
                // later does not copy the current IsLoading onto it.
                if (Attachment != null)
                    Attachment.IsLoading = value;
                OnPropertyChanged();
            }
        }

        public ImageSource Source
        {
            get => _source;
            set
            {
                _source = value;
                OnPropertyChanged();
            }
        }

        public string Url
        {
            get => _url;
            set
            {
                _url = value;
                // A null Url leaves Source at its previous value rather than clearing it.
                if (_url != null)
                    try
                    {
                        // new Uri throws for relative or malformed strings; the catch logs the
                        // exception, Source keeps its old value, and _url still holds the rejected
                        // string.
                        Source = ImageSource.FromUri(new Uri(_url));
                    }
                    catch (Exception e)
                    {
                        Console.WriteLine(e);
                    }

                OnPropertyChanged();
            }
        }

        public string Key
        {
            get => _key;
            set
            {
                _key = value;
                OnPropertyChanged();
            }
        }

        public AttachmentVm Attachment
        {
            get => _attachment;
            set
            {
                _attachment = value;
                OnPropertyChanged();
            }
        }

        public long AttachmentID { get; set; }
        public DateTime? createdAt { get; set; }
        public Action<CarouselImageData> OnTapped { get; set; }
    }
}
