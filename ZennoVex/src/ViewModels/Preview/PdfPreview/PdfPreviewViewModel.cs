/*
 * Shows a PDF that the server generates for an export: it polls the job's progress, then
 * downloads, caches and opens the result through the inherited PDF loader. Initialize starts
 * polling when given an ExportFileInfo. StartGettingPercentOfGenerationPdf updates the percentage
 * every five seconds until the job is done or fails, and a single cancellation token covers both
 * polling and the download. IsPdfGenerationInProcess and IsLoading gate the rest. HandleClose asks
 * for confirmation before leaving during generation and cancels the job, while the export button
 * waits for both flags to clear before sharing. SavePdfChangingFile writes an edited copy from a
 * MemoryStream into the cache.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Input;
using Xamarin.Forms;
using Syncfusion.Pdf;
using Syncfusion.Pdf.Parsing;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.Common;
using ZennoVex.Modules.ExportModule;
using ZennoVex.Modules.ExportModule.Models;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.App;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Preview.DocumentPreview;
using Splat;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;


namespace ZennoVex.ViewModels.Preview.PdfPreview
{
    public class PdfPreviewViewModel : DocumentPreviewViewModel
    {
        #region -- Public properties --

        /// <summary>
        /// Values are compared with the integer Status from the server, so their order matters:
        /// Done is 0, InProgress 1, Error 2, Canceled 3 and Notstarted 4.
        /// </summary>
        public enum ExportDataStatus
        {
            [Description("Done")]
            Done,
            [Description("InProgress")]
            InProgress,
            [Description("Error")]
            Error,
            [Description("Canceled")]
            Canceled,
            [Description("Notstarted")]
            Notstarted    
        };

        /// <summary>
        /// Looked up from the service locator on every access.
        /// </summary>
        private IExportModule ExportModule => Locator.Current.GetService<IExportModule>();

        private string _guid = string.Empty;
        public string Guid
        {
            get => _guid;
            set
            {
                _guid = value;
                OnPropertyChanged(nameof(Guid));
            }
        }

        private string _percentOfCompletionPdfGeneration = string.Empty;
        public string PercentOfCompletionPdfGeneration 
        {
            get => _percentOfCompletionPdfGeneration;
            set
            {
                // The value is stored with the percent suffix, so setting 42 makes the getter
                // return 42 %.
                _percentOfCompletionPdfGeneration = value + " %";
                OnPropertyChanged(nameof(PercentOfCompletionPdfGeneration));
            }
        }

        private bool _isPdfGenerationInProcess = false;
        public bool IsPdfGenerationInProcess 
        {
            get => _isPdfGenerationInProcess;
            set
            {
                _isPdfGenerationInProcess = value;
                OnPropertyChanged(nameof(IsPdfGenerationInProcess));
            }
        }

        /// <summary>
        /// A new command is built on each read, and its parameter is passed on to
        /// SavePdfChangingFile.
        /// </summary>
        public ICommand SavePdfChangingCommand => new LockedCommand(SavePdfChangingFile);
        #endregion

        #region -- Callbacks --

        /// <summary>
        /// OnSave is raised by the export button. OnLoad receives a stream and password from the
        /// base class's OpenFileStream.
        /// </summary>
        public Action OnSave;
        public Action<Stream, string> OnLoad;
        #endregion

        #region -- Private fields --

        private IAppService _appService = Locator.Current.GetService<IAppService>();
        /// <summary>
        /// Shared by polling and the download and cancelled in HandleClose. It is not recreated, so
        /// after a cancel every later call using it gets a cancelled token.
        /// </summary>
        private CancellationTokenSource _cancellationToken = new CancellationTokenSource();
		#endregion


		#region -- Constructor --

		public PdfPreviewViewModel()
        {
            BarTitle = AppStrings.Preview;
            BackPageTitle = AppStrings.Back;
        }
        public override void Initialize(object navigationData = null)
        {
            // The base class handles AttachmentVm and string arguments. An ExportFileInfo only
            // supplies the job Guid and starts polling off the main thread.
            base.Initialize(navigationData);
            if (navigationData is ExportFileInfo exportFileInfo)
            {
                Guid = exportFileInfo.Guid;

                Task.Run(() =>
                {
                    StartGettingPercentOfGenerationPdf();
                });
            }
        }

        public override void Dispose()
        {
            OnSave = null;
            OnLoad = null;
            base.Dispose();
        }

        public async override Task<bool> HandleClose()
        {
            // Returns true when the user declines to leave during generation, and false when they
            // confirm or when nothing is being generated. On confirm it cancels the token, clears
            // the flag so the polling loop stops, drops the stream from the view and cancels the
            // server job.
            if (IsPdfGenerationInProcess)
            {
                bool confirmResult = await UserDialogs.Instance.ConfirmAsync(AppStrings.LeavingThisScreenConfirmMessage,
                    AppStrings.AreYouSure, AppStrings.OK, AppStrings.Cancel);
                if (confirmResult)
                {
                    _cancellationToken?.Cancel();
                    IsPdfGenerationInProcess = false;
                    DocumentStream = null;                    
                    await ExportModule.CancelPdfGenerationByGuid(Guid);
                }

                return !confirmResult;
            }

            return false;
        }

        /// <summary>
        /// Replaces the base toolbar rather than extending it. Taps are ignored during generation.
        /// Otherwise the export button raises OnSave, then checks every 100 ms in the background
        /// until neither generation nor loading is running, and only then shares.
        /// </summary>
        public override Task SetupToolBar()
        {
            ToolbarItems.Clear();
            ToolbarButtonItem shareButton = new ToolbarButtonItem()
            {
                Source = "bar_icon_export.png",
                OnTap = () => 
                {
                    if (IsPdfGenerationInProcess)
                    {
                        return;
                    }

                    OnSave?.Invoke();
                    Task.Run(async()=>
                    {
                        while (IsPdfGenerationInProcess || IsLoading)
                        {
                            await Task.Delay(100);
                        }

                        OpenShareCommand?.Execute(null);
                    });
                   
                },
                ItemAutomationId = "ToolbarButtonItemExport",
                ItemAutomationName = AppStrings.Export
            };
            ToolbarItems.Add(shareButton);

            return Task.CompletedTask;
        }
        #endregion

        #region -- Private methods --

        /// <summary>
        /// Scheme prepended to the app service's domain when building the download URL.
        /// </summary>
        private static string HttpsPrefix = "https://";

        /// <summary>
        /// Declared async void, so its own catch handles errors: it records them and clears both
        /// flags.
        /// </summary>
        private async void StartGettingPercentOfGenerationPdf()
        {
            try
            {
                IsPdfGenerationInProcess = true;
                PercentOfCompletionPdfGeneration = 0.ToString();
                ExportPercentData exportPercentData = null;

                // The counter drops on a null response and on any status other than InProgress
                // that has not finished as Done. InProgress replies never restore it, so the
                // failures need not be consecutive. With a poll every five seconds, fifteen
                // failures end polling after fourteen delays, about seventy seconds plus call
                // time.
                int attemptsByGetPercentCount = 15; //15 - количество попыток взять процент выполнения запроса если не приходят валидные данные
                do
                {
                    exportPercentData = await ExportModule.GetPercentOfCompletion(Guid, _cancellationToken.Token);

                    if (exportPercentData != null)
                    {
                        PercentOfCompletionPdfGeneration = exportPercentData?.ProgressPercent.ToString();
                        // Only Done at 100 percent or more ends polling early; Done below 100
                        // percent counts as a failed attempt.
                        if (exportPercentData.ProgressPercent >= 100 && exportPercentData.Status == (int)ExportDataStatus.Done)
                        {
                            break;
                        }

                        if (exportPercentData.Status != (int)ExportDataStatus.InProgress)
                        {
                            attemptsByGetPercentCount--;
                        }
                    }
                    else
                    {
                        attemptsByGetPercentCount--;
                    }

                    // An Error status stops polling at once, without using up the remaining
                    // attempts.
                    if (attemptsByGetPercentCount == 0 || exportPercentData?.Status == (int)ExportDataStatus.Error)
                    {
                        await UserDialogs.Instance.AlertAsync(AppStrings.ErrorRetrievingData, AppStrings.Error, AppStrings.OK);
                        Device.BeginInvokeOnMainThread(() => NavigationService.CloseAsync(this, true));
                        return;
                    }
                    else
                    {
                       await Task.Delay(5000);
                    }

                } 
                while (IsPdfGenerationInProcess && attemptsByGetPercentCount > 0);

                if (exportPercentData != null && exportPercentData.Status == (int)ExportDataStatus.Done && IsPdfGenerationInProcess)
                {
                    // The URL combines the app service's domain with the server's file name and
                    // display name as query values.
                    string urlByGetFile = $"{HttpsPrefix}{_appService.DomainUrl}/api/mobiledata/downloadzippedfile?filename={exportPercentData.FileName}" +
                                          $"&displayname={exportPercentData.DisplayName}";

                    Stream streamFile = await _appService.GetFileStream(urlByGetFile, _cancellationToken.Token);

                    if (streamFile == null || streamFile.Length == 0)
                    {
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            StringHelper.ToToast(AppStrings.FileCantBeOpened, ToastNotifier.ToastType.Info);
                            NavigationService.CloseAsync(this, true);
                        });
                        return;
                    }

                    // The download is cached under the display name, and its path is kept in
                    // PathToFile.
                    PathToFile = await FileProvider.SaveFileInCache(exportPercentData.DisplayName, streamFile);
                    IsLoading = false;

                    bool filesLoaded = await LoadPdfFile(PathToFile);
                    if (filesLoaded)
                    {
                        // After a successful load, the cached path becomes the document URL, and a
                        // new AttachmentModel points sharing at the local file. Clearing the flag
                        // lets the export button's wait loop continue.
                        DocumentUrl = PathToFile;
                        AttachmentModel = new AttachmentVm()
                        {
                            DisplayName = exportPercentData.DisplayName,
                            Url = PathToFile,
                            FileExtension = "pdf",
                            IsImage = false
                        };
                        IsPdfGenerationInProcess = false;
                    }
                    else
                    {
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            StringHelper.ToToast(AppStrings.FileCantBeOpened, ToastNotifier.ToastType.Info);
                            await Task.Delay(1000);
                            await NavigationService.CloseAsync(this, true);
                        });
                    }
                }
            }
            catch (Exception ex)
            {
                 ex.TrackError();
                 IsLoading = false;
                 IsPdfGenerationInProcess = false;
            }
        }

        /// <summary>
        /// Does nothing while generation or loading is running, when there is no AttachmentModel,
        /// or when the parameter is not a MemoryStream. Otherwise it writes the stream's bytes to
        /// the cache under the attachment's display name. IsLoading stays set meanwhile, so the
        /// export button's wait loop holds off sharing, and the finally block clears it on every
        /// exit.
        /// </summary>
        private async Task SavePdfChangingFile(object param)
        {
            if (IsPdfGenerationInProcess || IsLoading)
            {
                return;
            }

            try
            {
                IsLoading = true;
                if (AttachmentModel == null)
                {
                    return;
                }

                if (!(param is MemoryStream stream))
                {
                    return;
                }

                byte[] pdfBytes = stream.ToArray();

                await FileProvider.SaveFileInCache(AttachmentModel?.DisplayName, pdfBytes);
            }
            finally
            {
                IsLoading = false;
            }
        }
		#endregion
	}
}
