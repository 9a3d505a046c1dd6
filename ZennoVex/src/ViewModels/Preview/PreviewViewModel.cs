/*
 * Base for preview screens. It holds the shown attachment and its local file path, resolves the
 * file provider for subclasses and puts a share button on the toolbar. Sharing passes
 * AttachmentModel to the attachment helper and is guarded by IsLoading, so taps during a load or
 * another share do nothing.
 */
using System;
using System.Threading.Tasks;
using System.Windows.Input;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Providers.File;
using ZennoVex.Resources;
using ZennoVex.ViewModels.BaseViewModels;
using Splat;

namespace ZennoVex.ViewModels.Preview
{
    public class PreviewViewModel : BaseViewModel
    {
        #region -- Public properties --

        private AttachmentVm _attachmentModel;
        public AttachmentVm AttachmentModel
        {
            get => _attachmentModel;
            set
            {
                _attachmentModel = value;
                OnPropertyChanged(nameof(AttachmentModel));
            }
        }

        /// <summary>
        /// Set by the PDF preview to the path of its cached download.
        /// </summary>
        public string PathToFile
        {
            get => _pathToFile;

            set
            {
                _pathToFile = value;
                OnPropertyChanged(nameof(PathToFile));
            }
        }

        #endregion

        #region -- Commands --

        /// <summary>
        /// A new command is built on each read.
        /// </summary>
        public ICommand OpenShareCommand => new LockedCommand(OpenShareFile);

        #endregion

        #region -- Private properties --

        /// <summary>
        /// Resolved at construction and used by every subclass to cache and read files.
        /// </summary>
        protected readonly IFileProvider FileProvider = Locator.Current.GetService<IFileProvider>();

        private string _pathToFile = string.Empty;
        #endregion

        #region -- Constructor --

        public PreviewViewModel()
        {
        }

        #endregion

        #region -- Private methods --

        protected async Task OpenShareFile()
        {
            // IsLoading is also set by subclasses during downloads and saves, so sharing waits for
            // those to finish.
            if (IsLoading)
            {
                return;
            }

            IsLoading = true;
            // IsLoading is cleared even if sharing throws, so later share taps still run.
            try
            {
                await AttachmentHelper.ShareFile(AttachmentModel);
            }
            finally
            {
                IsLoading = false;
            }
        }

        #endregion

        #region -- IViewModelMethods implementation ---

        /// <summary>
        /// Clears the toolbar before adding the share button, so repeated setups do not stack
        /// buttons. Subclasses either add to this toolbar after calling it or replace it outright.
        /// </summary>
        public override Task SetupToolBar()
        {
            ToolbarItems.Clear();
            ToolbarButtonItem shareButton = new ToolbarButtonItem()
            {
                Source = "bar_icon_export.png",
                OnTap = () => { OpenShareCommand?.Execute(null); },
                ItemAutomationId = "ToolbarButtonItemExport",
                ItemAutomationName = AppStrings.Export
            };
            ToolbarItems.Add(shareButton);

            return Task.CompletedTask;
        }

        #endregion
    }
}
