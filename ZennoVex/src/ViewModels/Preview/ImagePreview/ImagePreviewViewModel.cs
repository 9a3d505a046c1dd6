/*
 * Shows a single image and lets it be opened in the image editor when CanBeEdited is set.
 * Initialize accepts an AttachmentVm, a URL string or an ImageSource. It picks what to display
 * from the network state and the attachment's fields, and gives AttachmentModel a display name and
 * URL for sharing. While online it also clears the image loader's cache entry for that URL in the
 * background. The toolbar adds an edit button to the base share button. When the editor closes
 * with a path, the shown image is swapped and the path is reported through OnImageEdited.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using FFImageLoading;
using FFImageLoading.Cache;
using Xamarin.Forms;
using Xamarin.Essentials;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.ViewModels.ImageEditor;
using ZennoVex.ViewModels.BaseViewModels;


namespace ZennoVex.ViewModels.Preview.ImagePreview
{
    public class ImagePreviewViewModel : PreviewViewModel
    {
        #region -- Public properties --

        private bool _canBeEdited;

        private ImageSource _imgSource = (ImageSource)string.Empty;
        public ImageSource ImgSource
        {
            get => _imgSource;
            set
            {
                _imgSource = value;
                OnPropertyChanged(nameof(ImgSource));
            }
        }

        public bool CanBeEdited
        {
            get => _canBeEdited;
            set
            {
                _canBeEdited = value;
                OnPropertyChanged(nameof(CanBeEdited));
            }
        }
        #endregion

        #region -- AllowOfflineExecution method implementation --

        /// <summary>
        /// Lets the preview open without a network; Initialize then shows the attachment's cached
        /// source.
        /// </summary>
        public override bool AllowOfflineExecution => true;

        #endregion

        #region -- Commands --

        /// <summary>
        /// Each read builds a new command object.
        /// </summary>
        public ICommand OpenImageEditorCommand => new LockedCommand(OpenImageEditor);

        #endregion

        #region -- Callback --

        /// <summary>
        /// Receives the path of the edited image after the editor closes; cleared in Dispose.
        /// </summary>
        public Action<string> OnImageEdited;

        #endregion

        #region -- Constructor --

        public ImagePreviewViewModel() : base()
        {
            BarTitle = AppStrings.Attachment;
            BackPageTitle = AppStrings.Back;

            ///hide button save for image preview
            IsSaveBtnVisible = false;
        }

        public async override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

			// With an AttachmentVm, an empty Url is first filled from Source, so the steps below
			// and sharing have an address.
			if (navigationData is AttachmentVm attachmentModel)
			{
                ///fix: image in sharing file does not exist url cashed
                if (string.IsNullOrEmpty(attachmentModel.Url))
                {
                    attachmentModel.Url = attachmentModel.Source;
                }

                // Offline, the loader's cache entry for the cached source is removed and the image
                // is shown from that source. Online, the URL is shown first, and ImageData, when
                // present, overrides it.
                if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                {
                    await ImageService.Instance.InvalidateCacheEntryAsync(attachmentModel.CachedSource,
                    CacheType.All, false);
                    ImgSource = attachmentModel.CachedSource;
                }
                else
                {
                    if (!string.IsNullOrEmpty(attachmentModel.Url))
                    {
                        ImgSource = attachmentModel.Url;
                    }

                    if (attachmentModel.ImageData != null)
                    {
                        ImgSource = attachmentModel.ImageDataSource;
                    }
                }

                // Without a display name, one is made from the image source's hash code, e.g. a
                // hash of 12345 gives 12345.png. When ImgSource is null, the name is just .png.
                if (string.IsNullOrEmpty(attachmentModel.DisplayName))
                {
                    string name = ImgSource?.GetHashCode().ToString();
                    attachmentModel.DisplayName = name + ".png";
                }

				AttachmentModel = attachmentModel;

                // Invalidation runs in the background and is not awaited, so the page shows
                // without waiting for it. The true argument also removes similar entries.
                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    Task.Run(async () =>
                    {
                        await ImageService.Instance.InvalidateCacheEntryAsync(AttachmentModel.Url,
                                CacheType.All, true);
                    });
                }
            }
            else if (navigationData is string source)
            {
                // The hash of the string argument names the attachment, e.g. 98765 gives
                // 98765.png.
                string id = navigationData.GetHashCode().ToString();
                AttachmentModel = new AttachmentVm()
				{
					DisplayName = id + ".png",
					Url = source,
					IsImage = true
				};
                ImgSource = AttachmentModel.Url;

                if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                {
                    Task.Run(async () =>
                    {
                        await ImageService.Instance.InvalidateCacheEntryAsync(AttachmentModel.Url,
                                CacheType.All, true);
                    });
                }
            }
            else
            {
                // Any other argument is cast to ImageSource, so a value of another type throws
                // here. The attachment is built only after the image has been saved to the cache
                // in the background, so AttachmentModel stays unset until then.
                ImgSource = (ImageSource)navigationData;
				Task.Run(async () =>
				{                    
                    string fileName = ImgSource.GetHashCode().ToString();
					string fileUrl = await FileProvider.SaveFileInCache(fileName + ".png", ImgSource);
					AttachmentModel = new AttachmentVm()
					{
						DisplayName = fileName + ".png",
						Url = fileUrl,
						IsImage = true
					};

                    if (Connectivity.NetworkAccess == NetworkAccess.Internet)
                    {
                        Task.Run(async () =>
                        {
                            await ImageService.Instance.InvalidateCacheEntryAsync(AttachmentModel.Url,
                                    CacheType.All, true);
                        });
                    }
                });
            }
        }

        public override void Dispose()
        {
            // Clearing the callback releases whoever subscribed to it.
            OnImageEdited = null;
            base.Dispose();
        }
        #endregion

        #region -- IViewModelMethods implementation ---

        public override Task SetupToolBar()
        {
            base.SetupToolBar();
            // Checked only when the toolbar is built. The CanBeEdited setter only raises a change
            // notification and does not add or remove the button itself.
            if (CanBeEdited)
            {
                ToolbarButtonItem editButton = new ToolbarButtonItem()
                {
                    Source = "bar_icon_pencil.png",
                    OnTap = () => { OpenImageEditorCommand?.Execute(null); },
                    ItemAutomationId = "ToolbarButtonItemEdit",
                    ItemAutomationName = AppStrings.Edit,
                };
                ToolbarItems.Add(editButton);
            }

            return Task.CompletedTask;
        }
		#endregion

		#region -- Private methods --

        /// <summary>
        /// Opens the editor with the current image and registers OnCloseImageEditor as its close
        /// callback. If navigation returns null, no callback is set.
        /// </summary>
        private async Task OpenImageEditor()
        {
            ImageEditorViewModel viewModel = await NavigationService.OpenAsync<ImageEditorViewModel>(ImgSource);
            if (viewModel != null)
            {
                viewModel.OnCloseCallback = new CloseCallbackDelegate(OnCloseImageEditor);
            }
        }

        /// <summary>
        /// Only a string result counts as an edited image path; any other result leaves the image
        /// and the attachment as they are.
        /// </summary>
        private void OnCloseImageEditor(object param)
        {
            if (param is string imgPath)
            {
                AttachmentModel.Url = imgPath;
                ImgSource = AttachmentModel.Url;

                OnImageEdited?.Invoke(imgPath);
            }
        }
        #endregion
    }
}
