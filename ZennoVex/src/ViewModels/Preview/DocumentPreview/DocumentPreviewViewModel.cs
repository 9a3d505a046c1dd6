/*
 * Shows a document attachment and, for PDFs, downloads it, caches it locally and opens it, asking
 * for a password when parsing fails. Initialize turns the navigation argument into AttachmentModel
 * and DocumentUrl. For PDFs it then starts a background task that fetches the file through the app
 * service, saves it through the file provider and hands the cached path to LoadPdfFile.
 * LoadPdfFile parses the file as a check, then passes the stream to OpenFileStream. OpenFileStream
 * sets DocumentStream on the main thread after a short delay or, when a password is given,
 * forwards stream and password to the OnLoad callback of a PdfPreviewViewModel. A failed load ends
 * in a toast and closing the page.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using Splat;
using Xamarin.Forms;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.App;
using ZennoVex.ViewModels.Preview.PdfPreview;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.Providers;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;


namespace ZennoVex.ViewModels.Preview.DocumentPreview
{
    public class DocumentPreviewViewModel : PreviewViewModel
    {
        #region -- Public properties --

        private string _documentUrl = string.Empty;
        public string DocumentUrl
        {
            // An empty field reads as a fixed placeholder URL, so bindings never receive an empty
            // string.
            get => string.IsNullOrEmpty(_documentUrl) ? "https://www.EmptyUrl" : _documentUrl;

            set
            {
                // Null or empty values are ignored, so DocumentUrl cannot be cleared once set, and
                // an unchanged value raises no change notification. The field starts as an empty
                // string, so Equals is never called on null.
                if (string.IsNullOrEmpty(value) || _documentUrl.Equals(value))
                {
                    return;
                }
                _documentUrl = value;
                OnPropertyChanged(nameof(DocumentUrl));
            }
        }

        private Stream _documentStream;
        public Stream DocumentStream
        {
            get => _documentStream;
            set
            {
                _documentStream = value;
                OnPropertyChanged(nameof(DocumentStream));
            }
        }
        #endregion

        #region -- Private properties --

        /// <summary>
        /// Resolved once through Splat's service locator when the instance is created.
        /// </summary>
        private readonly IAppService _appService = Splat.Locator.Current.GetService<IAppService>();
        #endregion

        #region -- Constructor --

        public DocumentPreviewViewModel()
        {
            BarTitle = AppStrings.Attachment;
            BackPageTitle = AppStrings.Back;
        }

        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            // An AttachmentVm is used as given and a plain string is treated as the PDF's address.
            // Any other argument leaves AttachmentModel untouched, so the load below only runs if
            // it was already set to a PDF.
            if (navigationData is AttachmentVm attachmentModel)
            {
                AttachmentModel = attachmentModel;

                ///fix: image in sharing file does not exist url cashed
                if (string.IsNullOrEmpty(AttachmentModel.Url))
                {
                    AttachmentModel.Url = AttachmentModel.Source;
                }

                DocumentUrl = AttachmentModel.Url;
            }
            else if (navigationData is string source)
            {
                // The string serves as both name and address, and the extension is fixed to pdf.
                AttachmentModel = new AttachmentVm()
                {
                    DisplayName = source,
                    Url = source,
                    FileExtension = "pdf",
                    IsImage = false
                };

                DocumentUrl = AttachmentModel.Url;
            }

            // Only PDF attachments are loaded here; other documents only get a DocumentUrl.
            if (AttachmentModel != null && AttachmentModel.IsPdf)
            {
                // Runs on a thread-pool thread, so IsLoading is set off the main thread. On
                // success OpenFileStream clears IsLoading; on failure it is cleared below.
                Task.Run(async () => 
                {
                    IsLoading = true;

                    var filesLoaded = false;
                    try
                    {
                        Stream streamFile = await  _appService.GetFileStream(AttachmentModel.Url);
                        // The stream is saved under the attachment's display name, and LoadPdfFile
                        // opens the returned cache path rather than the remote URL.
                        string urlFilePath= await FileProvider.SaveFileInCache(AttachmentModel.DisplayName, streamFile);

                        filesLoaded = await LoadPdfFile(urlFilePath);
                    }
                    catch (Exception ex)
                    {
                        ex.TrackError();
                    }
                    // Reached both when LoadPdfFile returns false and when the download or caching
                    // throws, because filesLoaded then keeps its initial false.
                    if (!filesLoaded)
                    {
                        IsLoading = false;
                        // The toast and navigation run on the main thread, and the one-second
                        // delay keeps the toast visible before the page closes.
                        Device.BeginInvokeOnMainThread(async () => 
                        {
                            StringHelper.ToToast(AppStrings.FileCantBeOpened, ToastNotifier.ToastType.Info);
                            await Task.Delay(1000);
                            await NavigationService.CloseAsync(this, true);
                        });
                    }
                });
            }
        }
        #endregion

        #region -- Public methods --

        /// <summary>
        /// Opens a local file. Blank paths are ignored. After a 100 ms delay on the main thread it
        /// reads the path through the file provider and assigns DocumentStream. When the stream is
        /// null, has zero length or reading throws, it shows the can't-open toast and closes the
        /// page instead.
        /// </summary>
        public void OpenFilePath(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return;
            }

            Device.BeginInvokeOnMainThread(async () =>
            {
                try
                {
                    await Task.Delay(100);
                    Stream fileStream = FileProvider.GetStreamByFileUrl(filePath);
                    if (fileStream == null || fileStream.Length == 0)
                    {
                        StringHelper.ToToast(AppStrings.FileCantBeOpened, ToastNotifier.ToastType.Info);
                        await NavigationService.CloseAsync(this, true);
                        return;
                    }

                    DocumentStream = fileStream;
                }
                catch (Exception ex)
                {
                    ex.TrackError();
                    StringHelper.ToToast(AppStrings.FileCantBeOpened, ToastNotifier.ToastType.Info);
                    await NavigationService.CloseAsync(this, true);
                }
            });
        }

        /// <summary>
        /// Clears IsLoading at once. After 100 ms on the main thread it either sets DocumentStream
        /// directly or, with a non-blank password, passes stream and password to OnLoad. That
        /// second branch does nothing unless this instance is a PdfPreviewViewModel with OnLoad
        /// set.
        /// </summary>
        public void OpenFileStream(Stream fileStream, string password = null)
        {
            IsLoading = false;
            Device.BeginInvokeOnMainThread(async () =>
            {
                await Task.Delay(100);
                if (string.IsNullOrWhiteSpace(password))
                {
                    DocumentStream = fileStream;
                }
                else
                {
                    (this as PdfPreviewViewModel)?.OnLoad?.Invoke(fileStream, password);
                }
            });
        }

        /// <summary>
        /// Returns false for a blank path, a missing or zero-length file, or any error other than
        /// PdfDocumentException. A PdfDocumentException is passed on to the password prompt
        /// instead.
        /// </summary>
        public async Task<bool> LoadPdfFile(string pathToFile)
        {
            if (string.IsNullOrWhiteSpace(pathToFile))
            {
                return false;
            }

            try
            {
                Stream fileStream = FileProvider.GetStreamByFileUrl(pathToFile);
                if (fileStream == null || fileStream.Length == 0)
                {
                    return false;
                }

                var document = new PdfDocument();
                // Parsing the stream here serves as the check: if it throws, the stream is never
                // handed to the viewer.
                PdfLoadedDocument loadedDocument = new PdfLoadedDocument(fileStream);

                OpenFileStream(fileStream);

                return true;
            }
            catch (PdfDocumentException) // file protected by password
            {
                return await TryOpenPdfWithPassword(pathToFile);
            }
            catch (Exception ex)
            {
                ex.TrackError();
                return false;
            }
        }

        /// <summary>
        /// Reopens the cached file and prompts for a password. Returns true once the prompt
        /// finishes, whether the user confirms or cancels. Returns false for a blank path, a
        /// missing or empty file, or any exception, including one thrown while parsing with the
        /// entered password.
        /// </summary>
        public async Task<bool> TryOpenPdfWithPassword(string pathToFile)
        {
            try
            {
                if (string.IsNullOrWhiteSpace(pathToFile))
                {
                    return false;
                }

                Stream fileStream = FileProvider.GetStreamByFileUrl(pathToFile);
                if (fileStream == null || fileStream.Length == 0)
                {
                    return false;
                }

                PromptResult passwordDialog = await UserDialogs.Instance.PromptAsync(
                    AppStrings.EnterPasswordForPdf, 
                    AppStrings.Password, 
                    AppStrings.OK, 
                    AppStrings.Cancel, 
                    AppStrings.EnterPassword);
                if (passwordDialog.Ok)
                {
                    // If parsing with the entered password throws, OpenFileStream is never
                    // reached, so only a password that parses reaches the viewer.
                    PdfLoadedDocument loadedDocument = new PdfLoadedDocument(fileStream, passwordDialog.Value);

                    OpenFileStream(fileStream, passwordDialog.Value);
                }

                return true;
            }
            catch (Exception ex)
            {
                ex.TrackError();
                return false;
            }
        }
        #endregion
    }
}
