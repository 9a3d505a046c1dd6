/*
 * Shows one image for editing, received as navigation data in one of three forms: a remote URI,
 * any other image source, or raw bytes. For a URI it first drops the cached copy when online, then
 * downloads the image to the disk cache on a background task and swaps in the local file. OnSave
 * and OnReset are callbacks supplied from outside; Save and HandleClose invoke them. The edited
 * result arrives through ImageSaved, which closes this view model with the bytes and unwinds back
 * to PhotoCreatorViewModel.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using FFImageLoading;
using Xamarin.Forms;
using ZennoVex.Controls.ScaledCachedImage;
using ZennoVex.Extensions;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.PhotoCreator;
using Xamarin.Essentials;
using Device = Xamarin.Forms.Device;

namespace ZennoVex.ViewModels.ImageEditor
{
    public class ImageEditorViewModel : BaseViewModel
    {
        public override bool AllowOfflineExecution { get; set; } = true;

        private ImageSource _imgSource = string.Empty;
        public ImageSource ImgSource
        {
            get => _imgSource;
            set
            {
                _imgSource = value;
                OnPropertyChanged(nameof(ImgSource));
            }
        }

        private bool _isModified;
        public bool IsModified
        {
            get => _isModified;
            set
            {
                _isModified = value;
                OnPropertyChanged(nameof(IsModified));
                // SaveBtnColor is derived from IsModified, so its binding is refreshed here too.
                OnPropertyChanged(nameof(SaveBtnColor));
            }
        }

        public Action OnSave;
        public Action OnReset;

        public ImageEditorViewModel()
        { }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // UriImageSource is itself an ImageSource, so this check must come before the general
            // one, or remote images would be shown directly without the cache refresh.
            if (navigationData is UriImageSource uriImgSource)
            {
                // Runs off the calling thread, so ImgSource keeps its previous value until the
                // download completes.
                Task.Run(async () =>
                {
                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        // The cached entry is invalidated only when online; offline, the existing
                        // cached copy can still be loaded.
                        await ImageService.Instance.InvalidateCacheEntryAsync(uriImgSource.GetSelnerioCacheKey(), FFImageLoading.Cache.CacheType.All);
                    }

                    this.LoadFile(uriImgSource);
                });

                return;
            }

            if (navigationData is ImageSource imageSource)
            {
                ImgSource = imageSource;
                return;
            }

            if (navigationData is byte[] imageData)
            {
                // The factory wraps the same array in a new MemoryStream each time the source is
                // read.
                ImgSource = ImageSource.FromStream(() => new MemoryStream(imageData));
            }
        }

        /// <summary>
        /// Preloads the URL into the disk cache without a target view. On success it binds the
        /// cached file path; if no path is reported, it retries the whole load. Errors are only
        /// tracked, and ImgSource is left unchanged.
        /// </summary>
        private void LoadFile(UriImageSource uriImgSource)
        {
            ImageService.Instance
                .LoadUrl(uriImgSource.Uri.ToString())
                .WithCache(FFImageLoading.Cache.CacheType.Disk)
                .WithPriority(FFImageLoading.Work.LoadingPriority.Highest)
                .Success((information, result) =>
                {
                    Console.WriteLine("ImageEditorViewModel Success  " + information.Path);
                    Console.WriteLine("ImageEditorViewModel Success  FilePath " + information.FilePath);

                    if (!string.IsNullOrEmpty(information.FilePath))
                    {
                        // ImgSource raises a bound property change, so it is set on the main
                        // thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            ImgSource = ImageSource.FromFile(information.FilePath);
                        });
                    }
                    else
                    {
                        this.LoadFile(uriImgSource);
                    }
                })
                .Error(exception =>
                {
                    exception.TrackError();
                })
                .Preload();
        }

        public override void Dispose()
        {
            this.OnSave = null;
            this.OnReset = null;
            base.Dispose();
        }

        public override async Task<bool> HandleClose()
        {
            // With unsaved edits, closing resets them through OnReset and returns true without
            // running the base close logic.
            if (IsModified)
            {
                OnReset?.Invoke();
                return await Task.FromResult(true);
            }

            return await base.HandleClose();
        }

        public void ImageSaved(Stream stream)
        {
            // IsLoading stays true until both navigation steps finish, and Save checks it, so
            // repeated saves during that time are ignored.
            IsLoading = true;

            Device.BeginInvokeOnMainThread(async () =>
            {
                await this.NavigationService.CloseAsync(this, true, stream.ToArray());
                await this.NavigationService.UnwindModalStackWith<PhotoCreatorViewModel>();

                IsLoading = false;
            });
        }

        public override bool IsSaveBtnAvailable()
        {
            return IsModified;
        }

        public override Task Save()
        {
            // Does nothing while a save is in progress or when nothing has changed.
            if (!IsLoading && IsModified)
            {
                OnSave?.Invoke();
            }

            return Task.CompletedTask;
        }
    }
}
