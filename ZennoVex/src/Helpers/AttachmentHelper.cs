/*
 * Turns attachments into on-screen actions, server URLs and icon file names. OpenPreview on an
 * Attachment maps it to an AttachmentVm and passes it to the AttachmentVm overload. That overload
 * checks connectivity, then sends images and PDFs to their preview screens, pushed modally or
 * normally, and hands every other file to ShareFile. ShareFile finds or saves a cached copy off
 * the UI thread and shows the share preview on the main thread. The URL builders all read the
 * static Url, so it must be set before they are called.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Splat;
using Xamarin.Essentials;
using Xamarin.Forms;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Providers.File;
using ZennoVex.Providers.SharePreview;
using ZennoVex.Providers.ToastNotifier;
using ZennoVex.Resources;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.Mappers;
using ZennoVex.Services.Navigation;
using ZennoVex.Services.Utilities.Error;
using ZennoVex.ViewModels.Preview.ImagePreview;
using ZennoVex.ViewModels.Preview.PdfPreview;

namespace ZennoVex.Helpers
{
    public static class AttachmentHelper
    {
        public const string IconPdf = "file_type_white_pdf.png";
        public const string IconDoc = "file_type_white_doc.png";
        public const string IconXls = "file_type_white_xls.png";

        /// <summary>
        /// Extensions are stored lower-case without the dot, which is the form the icon lookups
        /// reduce their input to before comparing.
        /// </summary>
        public const string EXT_PDF = "pdf";
        public const string EXT_DOC = "doc";
        public const string EXT_DOCX = "docx";
        public const string EXT_XLS = "xls";
        public const string EXT_XLSX = "xlsx";
        public const string EXT_JPG = "jpg";
        public const string EXT_ZIP = "zip";
        public const string EXT_PPT = "ppt";
        public const string EXT_PPTX = "pptx";

        /// <summary>
        /// Base address shared by every URL builder below; it starts null, and a null Url
        /// interpolates as empty text, so builders would then return host-less paths such as
        /// /api/users/5/photo.
        /// </summary>
        public static string Url;
        /// <summary>
        /// Resolved from the Splat locator on each access rather than cached, so it uses whatever
        /// INavigationService is registered when a preview opens.
        /// </summary>
        private static INavigationService NavigationService => Locator.Current.GetService<INavigationService>();

        public static async Task OpenPreview(this Attachment attachmentItem, bool isOpenModal = false, CancellationToken cancellationToken = default)
        {
            var attachmentVm = Locator.Current.GetService<IViewModelMapper>().Map<Attachment, AttachmentVm>(attachmentItem);

            await attachmentVm.OpenPreview(isOpenModal, cancellationToken);
        }

        public static async Task OpenPreview(this AttachmentVm attachmentItem, bool isOpenModal = false, CancellationToken cancellationToken = default)
        {
            // Offline blocks opening only when there is no cached copy: with NetworkAccess other
            // than Internet and an empty CachedSource the bad-connection alert shows and nothing
            // opens, but a cached attachment still opens offline.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet && string.IsNullOrEmpty(attachmentItem.CachedSource))
            {
                Locator.Current.GetService<IErrorService>().BadConnectionErrorAlert();
                return;
            }

            // Both branches route the same way; IsImage is tested before IsPdf, so an item flagged
            // as both opens in the image preview, and the modal branch also sets IsModalMode to
            // false on the new view model.
            if (isOpenModal)
            {
                if (attachmentItem.IsImage)
                {
                    await NavigationService.OpenModalAsync<ImagePreviewViewModel>(attachmentItem, vm => vm.IsModalMode = false);
                }
                else if (attachmentItem.IsPdf)
                {
                    await NavigationService.OpenModalAsync<PdfPreviewViewModel>(attachmentItem, vm => vm.IsModalMode = false);
                }
                else
                {
                    // Anything neither image nor PDF, such as a .docx, goes to the share preview
                    // instead of an in-app viewer.
                    await attachmentItem.ShareFile(cancellationToken);
                }
            }
            else
            {
                if (attachmentItem.IsImage)
                {
                    await NavigationService.OpenAsync<ImagePreviewViewModel>(attachmentItem);
                }
                else if (attachmentItem.IsPdf)
                {
                    await NavigationService.OpenAsync<PdfPreviewViewModel>(attachmentItem);
                }
                else
                {
                    await attachmentItem.ShareFile(cancellationToken);
                }
            }
        }

        /// <summary>
        /// The lookup and any save run on a thread-pool thread; the returned task completes once
        /// the preview is queued to the main thread, not when the user closes it.
        /// </summary>
        public static async Task ShareFile(this AttachmentVm attachmentItem, CancellationToken cancellationToken = default)
        {
            await Task.Run(() =>
            {
                try
                {
                    if (attachmentItem == null) return;

                    var fileProvider = Locator.Current.GetService<IFileProvider>();

                    // The cache lookup is by DisplayName alone; if no IFileProvider is registered,
                    // the null-conditional calls leave pathToFile null and the toast branch runs.
                    var pathToFile = fileProvider?.GetPathToCachedFileByName(attachmentItem.DisplayName);

                    if (string.IsNullOrEmpty(pathToFile))
                    {
                        pathToFile = fileProvider?.SaveFileInCache(attachmentItem.DisplayName, attachmentItem.Url);
                    }

                    if (string.IsNullOrEmpty(pathToFile) == false)
                    {
                        // The share preview is UI work, so it is marshalled to the main thread;
                        // exceptions thrown there are outside the surrounding try.
                        Device.BeginInvokeOnMainThread(async () =>
                        {
                            await Locator.Current.GetService<ISharePreview>().ShowPreviewAsync(pathToFile, AppStrings.Options);
                        });
                    }
                    else
                    {
                        // An empty path means both the cache lookup and the save produced nothing,
                        // so the user gets an info toast instead of a preview.
                        Console.WriteLine("OpenShareFile : string.IsNullOrEmpty(pathToFile)");
                        AppStrings.ErrorRetrievingData.ToToast(ToastType.Info);
                    }
                }
                catch (Exception e)
                {
                    // Failures from the file provider are tracked and swallowed, so the awaited
                    // task does not fault because of them.
                    e.TrackError();
                }
            });
        }

        /// <summary>
        /// Gets the common kb comment attachment URL.
        /// </summary>
        /// <returns>The common knowledge base comment attachment URL.</returns>
        /// <param name="articleId">Article identifier.</param>
        /// <param name="attachment">Attachment.</param>
        public static string GetCommonKBCommentAttachmentUrl(string articleId, Attachment attachment)
        {
            try
            {
                // A null attachment yields an empty string; a null articleId leaves an empty
                // segment, giving Url followed by /api/articles//attachments/report.pdf.
                return attachment != null
                    ? $"{Url}/api/articles/{articleId}/attachments/{attachment.FileName}"
                    : "";
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Gets the common news comment attachment URL.
        /// </summary>
        /// <returns>The common news comment attachment URL.</returns>
        /// <param name="articleId">Article ID.</param>
        /// <param name="attachment">Attachment.</param>
        public static string GetCommonNewsCommentAttachmentUrl(string articleId, Attachment attachment)
        {
            try
            {
                // Same shape as the knowledge-base builder under the newsarticles route: article
                // 12 and file a.pdf give Url followed by /api/newsarticles/12/attachments/a.pdf.
                return attachment != null
                    ? $"{Url}/api/newsarticles/{articleId}/attachments/{attachment.FileName}"
                    : "";
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Gets the common event attachment URL.
        /// </summary>
        /// <returns>The common event attachment URL.</returns>
        /// <param name="attachment">Attachment.</param>
        /// <param name="eventId">Event ID</param>
        public static string GetCommonEventAttachmentUrl(this AttachmentVm attachment, string eventId)
        {
            try
            {
                return attachment != null
                    ? $"{Url}/api/events/{eventId}/attachments/{attachment.FileName}"
                    : "";
            }
            catch (Exception e)
            {
                // Unlike the sibling builders, this one reports a caught exception through
                // TrackError instead of writing the stack trace to the console.
                e.TrackError();
                return "";
            }
        }

        /// <summary>
        /// Gets the common ticket attachment URL.
        /// </summary>
        /// <returns>The common ticket attachment URL.</returns>
        /// <param name="attachment">Attachment.</param>
        /// <param name="ticketId">Ticket id.</param>
        public static string GetCommonTicketAttachmentUrl(this Attachment attachment, string ticketId)
        {
            try
            {
                // Ticket 7 and file log.txt give Url followed by
                // /api/tickets/7/attachments/log.txt; the AttachmentVm overload below builds the
                // identical path.
                return attachment != null
                    ? $"{Url}/api/tickets/{ticketId}/attachments/{attachment.FileName}"
                    : "";
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Gets the common ticket attachment URL.
        /// </summary>
        /// <returns>The common ticket attachment URL.</returns>
        /// <param name="attachment">Attachment.</param>
        /// <param name="ticketId">Ticket id.</param>
        public static string GetCommonTicketAttachmentUrl(this AttachmentVm attachment, string ticketId)
        {
            try
            {
                return attachment != null
                    ? $"{Url}/api/tickets/{ticketId}/attachments/{attachment.FileName}"
                    : "";
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return "";
            }
        }



        /// <summary>
        /// Gets the follower icon URL.
        /// </summary>
        /// <returns>The follower icon URL.</returns>
        /// <param name="followerId">Follower id.</param>
        public static string GetFollowerIconUrl(string followerId)
        {
            try
            {
                // A null or empty followerId returns an empty string; otherwise the same photo
                // route as GetUserIconUrl is built.
                return string.IsNullOrEmpty(followerId) ? "" : $"{Url}/api/users/{followerId}/photo";
            }
            catch (Exception e)
            {
                Console.WriteLine(e.StackTrace);
                return "";
            }
        }

        /// <summary>
        /// Coloured icon by extension: pdf, doc/docx, xls/xlsx, zip and ppt/pptx have their own
        /// icons, and any other or blank input gets the generic one.
        /// </summary>
        public static string GetIconForExt(string fileExt)
        {
            if (string.IsNullOrWhiteSpace(fileExt))
                return "file_type_generic.png";

            // Lower-casing and removing every dot lets ".PDF", "pdf" and "Pdf" all match; since
            // all dots go, "tar.gz" becomes "targz" and falls through to generic.
            fileExt = fileExt.ToLower().Replace(".", "");

            if (fileExt == EXT_PDF)
                return "file_type_pdf.png";
            if (fileExt == EXT_DOC || fileExt == EXT_DOCX)
                return "file_type_doc.png";
            if (fileExt == EXT_XLS || fileExt == EXT_XLSX)
                return "file_type_xls.png";
            if (fileExt == EXT_ZIP)
                return "file_type_zip.png";
            if (fileExt == EXT_PPT || fileExt == EXT_PPTX)
                return "file_type_ppt.png";

            return "file_type_generic.png";
        }

        /// <summary>
        /// The gray variant has no zip or ppt branch, so those extensions get the generic gray
        /// icon.
        /// </summary>
        public static string GetIconGrayForExt(string fileExt)
        {
            if (string.IsNullOrWhiteSpace(fileExt))
                return "file_type_generic_gray.png";

            fileExt = fileExt.ToLower().Replace(".", "");

            if (fileExt == EXT_PDF)
                return "file_type_pdf_gray.png";
            if (fileExt == EXT_DOC || fileExt == EXT_DOCX)
                return "file_type_doc_gray.png";
            if (fileExt == EXT_XLS || fileExt == EXT_XLSX)
                return "file_type_xls_gray.png";
            return "file_type_generic_gray.png";
        }

        /// <summary>
        /// The large gray variant covers pdf, Word, Excel and zip; ppt/pptx fall back to the large
        /// generic icon.
        /// </summary>
        public static string GetIconGrayLargeForExt(string fileExt)
        {
            if (string.IsNullOrWhiteSpace(fileExt))
                return "file_type_lg_generic_gray.png";

            fileExt = fileExt.ToLower().Replace(".", "");

            if (fileExt == EXT_PDF)
                return "file_type_lg_pdf_gray.png";
            if (fileExt == EXT_DOC || fileExt == EXT_DOCX)
                return "file_type_lg_doc_gray.png";
            if (fileExt == EXT_XLS || fileExt == EXT_XLSX)
                return "file_type_lg_xls_gray.png";
            if (fileExt == EXT_ZIP)
                return "file_type_lg_zip_gray.png";
            return "file_type_lg_generic_gray.png";
        }

        /// <summary>
        /// Returns the shared IconPdf, IconDoc and IconXls constants, so the type-based white
        /// lookup yields the same file names.
        /// </summary>
        public static string GetIconWhiteForExt(string fileExt)
        {
            if (string.IsNullOrWhiteSpace(fileExt))
                return "file_type_white_generic.png";

            fileExt = fileExt.ToLower().Replace(".", "");

            if (fileExt == EXT_PDF)
                return IconPdf;
            if (fileExt == EXT_DOC || fileExt == EXT_DOCX)
                return IconDoc;
            if (fileExt == EXT_XLS || fileExt == EXT_XLSX)
                return IconXls;

            return "file_type_white_generic.png";
        }

        /// <summary>
        /// Matches a type name rather than an extension: "word", "acrobat", "powerpoint" and
        /// "excel" pick document icons, and "zip" is matched like an extension.
        /// </summary>
        public static string GetIconForType(string fileType)
        {
            if (string.IsNullOrWhiteSpace(fileType))
                return "file_type_generic.png";

            fileType = fileType.ToLower().Replace(".", "");

            if (fileType == EXT_ZIP)
                return "file_type_zip.png";
            if (fileType == "word")
                return "file_type_doc.png";
            if (fileType == "acrobat")
                return "file_type_pdf.png";
            if (fileType == "powerpoint")
                return "file_type_ppt.png";
            if (fileType == "excel")
                return "file_type_xls.png";

            return "file_type_generic.png";
        }

        /// <summary>
        /// The white type lookup covers only word, acrobat and excel; powerpoint and zip get the
        /// white generic icon.
        /// </summary>
        public static string GetIconWhiteForType(string fileType)
        {
            if (string.IsNullOrWhiteSpace(fileType))
                return "file_type_white_generic.png";

            fileType = fileType.ToLower().Replace(".", "");

            if (fileType == "word")
                return IconDoc;
            if (fileType == "acrobat")
                return IconPdf;
            if (fileType == "excel")
                return IconXls;

            return "file_type_white_generic.png";
        }

        public static string GetIconGrayForType(string fileType)
        {
            if (string.IsNullOrWhiteSpace(fileType))
                return "file_type_generic_gray.png";

            fileType = fileType.ToLower().Replace(".", "");

            if (fileType == EXT_ZIP)
                return "file_type_zip_gray.png";
            if (fileType == "word")
                return "file_type_doc_gray.png";
            if (fileType == "acrobat")
                return "file_type_pdf_gray.png";
            if (fileType == "powerpoint")
                return "file_type_ppt_gray.png";
            if (fileType == "excel")
                return "file_type_xls_gray.png";
            return "file_type_generic_gray.png";
        }

        public static string GetIconGrayLargeForType(string fileType)
        {
            if (string.IsNullOrWhiteSpace(fileType))
                return "file_type_lg_generic_gray.png";

            // Only lower-cases here and keeps dots, so ".zip" gets the large generic icon while
            // "zip" gets the zip icon.
            fileType = fileType.ToLower();

            if (fileType == EXT_ZIP)
                return "file_type_lg_zip_gray.png";
            if (fileType == "word")
                return "file_type_lg_doc_gray.png";
            if (fileType == "acrobat")
                return "file_type_lg_pdf_gray.png";
            if (fileType == "excel")
                return "file_type_lg_xls_gray.png";
            return "file_type_lg_generic_gray.png";
        }

        /// <summary>
        /// No empty check, unlike GetFollowerIconUrl: an empty id produces Url followed by
        /// /api/users//photo.
        /// </summary>
        public static string GetUserIconUrl(string id)
        {
            return Url + $"/api/users/{id}/photo";
        }

        /// <summary>
        /// attachment must be non-null; with no guard or try, a null one throws
        /// NullReferenceException when FileName is read.
        /// </summary>
        public static string GetPreDistributedTaskAttachmentUrlLegacy(Attachment attachment, string taskId)
        {
            return Url + $"/api/predistributedtasks/{taskId}/attachments/{attachment.FileName}";
        }

        /// <summary>
        /// Takes a bare file name rather than an attachment; the path ends with a fixed /1 segment
        /// after the name.
        /// </summary>
        public static string GetDistributedTaskCommentAttachmentUrlLegacy(string fileName, string taskId)
        {
            return Url + $"/api/distributedtasks/{taskId}/attachments/{fileName}/1";
        }
    }
}
