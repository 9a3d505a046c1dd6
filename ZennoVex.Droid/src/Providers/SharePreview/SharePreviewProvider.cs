/*
 * Offers a file to the user through an action sheet, then carries out the chosen option: share
 * through the system chooser, print, copy into the public Downloads folder, or open in a viewer.
 * The content type is guessed from the file name. It decides whether Print or View is offered, so
 * only PDFs and images reach the print path. Sharing and viewing expose the file through the app's
 * FileProvider authority and grant the receiving app read access. A finished download posts a
 * notification that opens the copied file when tapped.
 */
using System;
using System.Threading.Tasks;
using Acr.UserDialogs;
using Android.App;
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.OS;
using Android.Print;
using AndroidX.Core.Content;
using AndroidX.Print;
using Java.Net;
using Java.Nio.Channels;
using Plugin.CurrentActivity;
using Splat;
using ZennoVex.Droid.Providers.PushNotifications;
using ZennoVex.Extensions;
using ZennoVex.Modules.Permissions;
using ZennoVex.Providers.SharePreview;

namespace ZennoVex.Droid.Providers.SharePreview
{
    public class SharePreviewProvider : ISharePreview
    {
        private readonly Context _context;
        /// <summary>
        /// Holds the last path passed to ShowPreviewAsync. DownloadFile copies from this field
        /// rather than from its own parameter.
        /// </summary>
        private string _filePath;
        public SharePreviewProvider()
        {
           _context = Application.Context;
        }

        public async Task ShowPreviewAsync(string filePath, string title = null, string message = null, int buttonNumberFromRightSide  = 0)
        {
            _filePath = filePath;

            string contentType = null;
            // A null or empty path shows nothing.
            if (string.IsNullOrEmpty(filePath))
            {
                return;
            }
            try
            {
                // The type is guessed from the extension, for example report.pdf gives
                // application/pdf. An unknown extension yields null, and that rules out printing.
                contentType = URLConnection.GuessContentTypeFromName(filePath);
            }
            catch (Java.Lang.Exception e)
            {
                e.TrackError();
            }
            // For example, photo.jpg guesses image/jpeg, so the sheet shows Share, Print and
            // Download. A .txt file gets Share, View and Download instead.
            var options = IsPrintAvailable(contentType) ? new[] { Resources.AppStrings.Share, Resources.AppStrings.Print, Resources.AppStrings.Download } : new[] { Resources.AppStrings.Share, Resources.AppStrings.View, Resources.AppStrings.Download };
            // Choosing Cancel returns the cancel label, which matches none of the branches below,
            // so nothing happens.
            var result = await UserDialogs.Instance.ActionSheetAsync(title, Resources.AppStrings.Cancel, null, null, options);

            // The chosen option's label, not the sheet title, is passed on as the intent subject
            // and chooser title.
            if (result == Resources.AppStrings.Share)
            {
                SendFile(result, message, filePath, contentType);
            }
            else if (result == Resources.AppStrings.Print)
            {
                PrintFile(filePath, contentType);
            }
            else if (result == Resources.AppStrings.Download)
            {
                DownloadFile(result, message, filePath, contentType);
            }
            else if (result == Resources.AppStrings.View)
            {
                ViewFile(result, message, filePath, contentType);
            }
           
        }
        private void ViewFile(string title, string message, string filePath, string contentType)
        {
            var intent = ViewFileIntent(title, message, filePath, contentType);
            // SetFlags replaces the ClearTop flag set in ViewFileIntent, leaving only NewTask.
            intent.SetFlags(ActivityFlags.NewTask);
            CrossCurrentActivity.Current.Activity.StartActivityForResult(intent, 0);        
        }

        /// <summary>
        /// Builds a chooser around an ACTION_VIEW intent for the file's content URI. ViewFile uses
        /// it directly, and the download notification uses it as its target.
        /// </summary>
        private static Intent ViewFileIntent(string title, string message, string filePath, string contentType)
        {
            Intent intent = new Intent(Intent.ActionView);
            intent.SetType(contentType);
            var file = new Java.IO.File(filePath);
            file.SetReadable(true);
            Android.Net.Uri uri = null;
            try
            {
                // The authority is the package name plus .fileprovider. If the file lies outside
                // the provider's configured paths, GetUriForFile throws and the intent carries a
                // null URI.
                uri = FileProvider.GetUriForFile(CrossCurrentActivity.Current.Activity, Xamarin.Essentials.AppInfo.PackageName + ".fileprovider", file);
            }
            catch (Exception exception)
            {
                System.Console.WriteLine(exception.Message);
                System.Console.WriteLine(exception);
            }
            intent.SetDataAndType(uri, contentType);
            intent.PutExtra(Intent.ExtraText, message ?? string.Empty);
            intent.PutExtra(Intent.ExtraSubject, title ?? string.Empty);
            // This lets the chosen app read the content URI without holding storage permission
            // itself.
            intent.AddFlags(ActivityFlags.GrantReadUriPermission);
            var intentChooser = Intent.CreateChooser(intent, title ?? string.Empty);
            intentChooser.SetFlags(ActivityFlags.ClearTop);
            return intentChooser;
        }

        /// <summary>
        /// Copies the file into the public Downloads folder under its own name, then posts a
        /// notification. Without storage permission nothing happens, and any exception is tracked
        /// instead of propagating out of this async void method.
        /// </summary>
        private async void DownloadFile(string title, string message, string filePath, string contentType)
        {
            try
            {
                var permissionsModule = Locator.Current.GetService<IPermissionsModule>();
                var isPermissionGranted = await permissionsModule.IsStorageAccessGranted();
                if (isPermissionGranted)
                {
                    string Name = new Java.IO.File(filePath).Name;
                    // The copy keeps the source file name, so an existing Downloads file with that
                    // name is overwritten.
                    Java.IO.File DownloadPath = Android.OS.Environment.GetExternalStoragePublicDirectory(Android.OS.Environment.DirectoryDownloads);
                    Java.IO.File fileToCreate = new Java.IO.File(DownloadPath, Name);
                    // Mkdir creates only the last directory level. The Exists check that follows
                    // skips the copy if the folder still does not exist.
                    if (!DownloadPath.Exists())
                    {
                        DownloadPath.Mkdir();
                    }
                    if (DownloadPath.Exists())
                    {
                        // The source is _filePath, which ShowPreviewAsync set to the same path it
                        // passed in as filePath.
                        FileChannel inChannel = new Java.IO.FileInputStream(_filePath).Channel;
                        FileChannel outChannel = new Java.IO.FileOutputStream(fileToCreate).Channel;
                        try
                        {
                            // Copies the source's full length, starting at offset 0, into the new
                            // file.
                            inChannel.TransferTo(0, inChannel.Size(), outChannel);
                        }
                        finally
                        {
                            // The channels are closed even when the transfer throws.
                            inChannel?.Close();
                            outChannel?.Close();
                        }
                        // The current time in milliseconds, cast to int, serves as both request
                        // code and notification id. Successive downloads therefore get their own
                        // pending intent and notification instead of replacing earlier ones.
                        // OneShot lets the intent fire only once.
                        PendingIntent pendingIntent = PendingIntent.GetActivity(_context, (int)Java.Lang.JavaSystem.CurrentTimeMillis(), ViewFileIntent(title, message, fileToCreate.AbsolutePath, contentType), PendingIntentFlags.OneShot);
                        // The notification title is the download-finished text, and the body is
                        // the file name.
                        var notification = NotificationsManager.BuildDefaultNotification(Resources.AppStrings.DownloadFinished, Name, pendingIntent);
                        var notificationManager = (NotificationManager)_context.GetSystemService(Context.NotificationService);
                        notificationManager.Notify((int)Java.Lang.JavaSystem.CurrentTimeMillis(), notification);

                    }
                }

            }
            catch (Exception exception)
            {
                exception.TrackError();
            }
        }

        private void PrintFile(string filePath, string contentType)
        {
            // The print job name joins the app name with the current local date and time.
            var title = $"ZennoVex {DateTime.Now}";

            // A PDF is streamed to the system print manager through the adapter below. An image is
            // decoded into a bitmap and printed scaled to fit the page. Any other type does
            // nothing, and the sheet offers Print only for these two.
            if (contentType == ("application/pdf"))
            {
                PrintManager printManager = (PrintManager) CrossCurrentActivity.Current.Activity.GetSystemService(Context.PrintService);
                PrintDocumentAdapter apdapter = new ZennoVexPrintDocumentApdapter(filePath);
                printManager.Print(title, apdapter, null);
            }
            else if (contentType.StartsWith("image"))
            {
                var photoPrinter = new PrintHelper(CrossCurrentActivity.Current.Activity);
                photoPrinter.ScaleMode = PrintHelper.ScaleModeFit;
                var bitmap = BitmapFactory.DecodeFile(filePath);
                photoPrinter.PrintBitmap(title, bitmap);
            }

        }

        private bool IsPrintAvailable(string contentType)
        {
            // A null content type gives false, because the null-conditional comparison evaluates
            // to false.
            return contentType == ("application/pdf") || contentType?.StartsWith("image") == true;
        }

        /// <summary>
        /// Shares the file with ACTION_SEND, placing its content URI in EXTRA_STREAM. Failures at
        /// any step are tracked, not thrown.
        /// </summary>
        private void SendFile(string title, string message, string filePath, string contentType)
        {
            try
            {
                Intent intent = new Intent(Intent.ActionSend);
                intent.SetType(contentType);
                var file = new Java.IO.File(filePath);
                file.SetReadable(true);
                Android.Net.Uri uri = null;
                try
                {
                    uri = FileProvider.GetUriForFile(CrossCurrentActivity.Current.Activity, Xamarin.Essentials.AppInfo.PackageName + ".fileprovider", file);
                }
                catch (Exception e)
                {
                    e.TrackError();
                }
                intent.PutExtra(Intent.ExtraStream, uri);
                intent.PutExtra(Intent.ExtraText, message ?? string.Empty);
                intent.PutExtra(Intent.ExtraSubject, title ?? string.Empty);
                intent.AddFlags(ActivityFlags.GrantReadUriPermission);
                var intentChooser = Intent.CreateChooser(intent, title ?? string.Empty);
                intentChooser.SetFlags(ActivityFlags.ClearTop);
                // This second SetFlags call replaces the first, so the chooser starts with NewTask
                // only.
                intentChooser.SetFlags(ActivityFlags.NewTask);
                CrossCurrentActivity.Current.Activity.StartActivityForResult(intentChooser, 0);
            }
            catch (Exception e)
            {
                e.TrackError();
            }
        }
    }

    /// <summary>
    /// Passes a file to the print framework unchanged. Layout reports a single document named after
    /// the file, and write copies the raw bytes to the descriptor the framework supplies.
    /// </summary>
    public class ZennoVexPrintDocumentApdapter : PrintDocumentAdapter
    {
        private readonly string _filePath;
        private readonly string _fileName;

        public ZennoVexPrintDocumentApdapter(string filePath)
        {
            this._filePath = filePath;
            // The name is the text after the last slash, lower-cased, so /files/Report.PDF gives
            // report.pdf. A path without a slash is used as is.
            if (!string.IsNullOrEmpty(filePath) && filePath.Contains("/"))
            {
                _fileName = filePath.Substring(filePath.LastIndexOf("/") + 1).ToLower();
            }
            else
            {
                _fileName = filePath;
            }
        }


        public override void OnLayout(PrintAttributes oldAttributes, PrintAttributes newAttributes, CancellationSignal cancellationSignal, LayoutResultCallback callback, Bundle extras)
        {
            // If the job was already cancelled, layout stops here and only the cancellation is
            // reported.
            if (cancellationSignal.IsCanceled)
            {
                callback.OnLayoutCancelled();
                return;
            }

            // The page count is left unset. The true flag tells the framework the layout changed,
            // so it goes on to call OnWrite.
            var info = new PrintDocumentInfo.Builder(_fileName)
                .SetContentType(PrintContentType.Document)
                .Build();
            callback.OnLayoutFinished(info, true);
        }

        public override void OnWrite(PageRange[] pages, ParcelFileDescriptor destination, CancellationSignal cancellationSignal, WriteResultCallback callback)
        {
            Java.IO.InputStream inputStream = null;
            Java.IO.OutputStream outputStream = null;
            // OnWriteFinished is reported only after the full copy. An exception skips it and is
            // caught without any report.
            try
            {
                inputStream = new Java.IO.FileInputStream(_filePath);
                outputStream = new Java.IO.FileOutputStream(destination.FileDescriptor);

                var buf = new byte[1024];
                int bytesRead;

                // The copy runs in 1024-byte chunks until Read returns -1 at the end of the
                // stream.
                while ((bytesRead = inputStream.Read(buf)) > 0)
                {   
                    outputStream.Write(buf, 0, bytesRead);
                }
                // AllPages reports the whole document as written, whatever ranges were requested.
                callback.OnWriteFinished(new PageRange[] { PageRange.AllPages });
            
            }
            catch
            {

            }
            finally
            {
                try
                {
                    inputStream.Close();
                    outputStream.Close();
                }
                catch
                {

                }
            }
          
           
        }


    }
}
