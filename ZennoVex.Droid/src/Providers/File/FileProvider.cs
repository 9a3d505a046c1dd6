/*
 * Stores and reads app files on Android. Attachments go to an attachments folder, created on
 * demand, under either the activity's files directory or its cache directory; database paths sit
 * under local application data. Images are turned into bitmaps through the Xamarin.Forms handler
 * that matches their source type and are written as JPEG. Raw bytes, streams and authorised
 * downloads are written as given. Save methods return the written path, or null or an empty string
 * when there is nothing to save or the work fails.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Android.App;
using Android.Content.Res;
using Android.Graphics;
using Android.Util;
using Plugin.CurrentActivity;
using ZennoVex.Controls.WebViewExtendedControl;
using ZennoVex.Droid.Utilities;
using ZennoVex.Extensions;
using ZennoVex.Providers.File;
using Xamarin.Forms;
using Xamarin.Forms.Platform.Android;
using Path = System.IO.Path;

namespace ZennoVex.Droid.Providers.File
{
    public class FileProvider : IFileProvider
    {
        public const string AttachmentsDir = "attachments";
        /// <summary>
        /// This value is sent verbatim as the Authorization header when downloading by URL, so it
        /// must be set before that call.
        /// </summary>
        public string AccessToken { get; set; }

        public string GetDatabasePath(string fileName)
        {
            return Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                fileName);
        }

        /// <summary>
        /// Reads an APK asset. An empty or missing asset gives null: the web pages' CSS then names
        /// their font (SourceSansPro-Regular.ttf.woff, not in this repository) without its data and
        /// falls back to sans-serif.
        /// </summary>
        public string ReadBase64FromBundleResource(string fileName)
        {
            AssetManager assets = Android.App.Application.Context.Assets;
            using (MemoryStream ms = new MemoryStream())
            {
                try
                {
                    // Only FileNotFoundException is caught; other read errors reach the caller.
                    assets.Open(fileName).CopyTo(ms);
                }
                catch (Java.IO.FileNotFoundException)
                {
                    return null;
                }

                var data = ms.ToArray();
                if (data.Any())
                {
                    return Convert.ToBase64String(data);
                }
            }

            return null;
        }

        public string GetPathToCachedFileByName(string fileName)
        {
            string filePath = GetCachePath(fileName);
            // Returns the path only if the file exists, otherwise null; nothing is created.
            bool exists = new Java.IO.File(filePath).Exists();
            if (!exists)
                filePath = null;
            return filePath;
        }

        public string GetPathToFileByName(string fileName)
        {
            string filePath = GetPath(fileName);
            bool exists = new Java.IO.File(filePath).Exists();
            if (!exists)
                filePath = null;
            return filePath;
        }

        public async Task<string> SaveFileInCache(string fileName, ImageSource imageSource)
        {
            var path = GetCachePath(fileName);
            // An unsupported source type throws from GetImageFromImageSource, while a load failure
            // gives null and nothing is written.
            var bitmap = await GetImageFromImageSource(imageSource);
            System.IO.Stream outStream = null;
            if (bitmap == null)
                return null;
            try
            {
                outStream = new FileStream(path, FileMode.Create);
                // The image is written as JPEG at quality 100. An error while writing is only
                // logged and the path is still returned, so the file may be missing or incomplete.
                await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, 100, outStream);
            }
            catch (Exception ex)
            {
                Log.Error(nameof(FileProvider), ex.Message, ex);
            }
            finally
            {
                // Flush and close failures are logged, not thrown.
                try
                {
                    await outStream?.FlushAsync();
                    outStream?.Close();
                }
                catch (Exception ex)
                {
                    Log.Error(nameof(FileProvider), ex.Message, ex);
                }
            }

            return path;
        }

        public string SaveFileInCache(string fileName, string fileUrl)
        {
            var path = GetCachePath(fileName);

            try
            {
                var file = new Java.IO.File(path);

                // Any older copy is removed first so the download starts from an empty file.
                if (file.Exists())
                {
                    file.Delete();
                }

                WebClient webClient = new WebClient();
                webClient.Headers.Add("Authorization", AccessToken);
                webClient.DownloadFile(new Uri(fileUrl), path);
            }
            catch (Exception ex)
            {
                // Any failure, including a bad URL or a refused request, is tracked and reported
                // as null.
                ex.TrackError();
                return null;
            }

            return path;
        }

        public async Task<string> SaveFileInCache(string fileName, byte[] data)
        {
            var path = GetCachePath(fileName);

            // FileOutputStream truncates an existing file, so the cached copy is replaced.
            using (var outStream = new Java.IO.FileOutputStream(path))
            {
                await outStream.WriteAsync(data);
            }
            return path;
        }

        public async Task<string> SaveFileInCache(string fileName, Stream stream)
        {
            // A blank name or an empty stream gives null. The whole stream is buffered in memory
            // before anything is written.
            if (string.IsNullOrWhiteSpace(fileName))
                return null;

            byte[] data;
            using (MemoryStream ms = new MemoryStream())
            {
                stream.CopyTo(ms);
                data = ms.ToArray();
            }

            if (data.Length == 0)
                return null;

            return await SaveFileInCache(fileName, data);
        }

        public async Task<string> SaveFile(string fileName, byte[] data)
        {
            // Unlike the cache variants, a blank name here gives an empty string rather than null.
            if (string.IsNullOrWhiteSpace(fileName))
                return string.Empty;
            var path = GetPath(fileName);

            using (var outStream = new Java.IO.FileOutputStream(path))
            {
                await outStream.WriteAsync(data);
            }
            return path;
        }

        public async Task<string> SaveFile(string fileName, ImageSource imageSource)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                return string.Empty;
            var path = GetPath(fileName);
            var bitmap = await GetImageFromImageSource(imageSource);
            // A bitmap that cannot be loaded gives null, while a blank name above gives an empty
            // string.
            if (bitmap == null)
                return null;
            System.IO.Stream outStream = null;
            try
            {
                outStream = new FileStream(path, FileMode.Create);
                await bitmap.CompressAsync(Bitmap.CompressFormat.Jpeg, 100, outStream);
            }
            catch (Exception ex)
            {
                Log.Error(nameof(FileProvider), ex.Message, ex);
            }
            finally
            {
                try
                {
                    await outStream?.FlushAsync();
                    outStream?.Close();
                }
                catch (Exception ex)
                {
                    Log.Error(nameof(FileProvider), ex.Message, ex);
                }
            }

            return path;
        }

        public bool DeleteFile(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath))
                return false;

            var file = new Java.IO.File(filePath);

            // Returns true when the file is gone afterwards, whether it was absent or deleted.
            // Returns false for a blank path or a failed delete.
            return !file.Exists() || file.Delete();
        }

        private static string GetPath(string fileName)
        {
            if (string.IsNullOrWhiteSpace(fileName))
                return string.Empty;
            // Persistent attachments live in the files directory's attachments folder, which is
            // created the first time it is needed.
            var attachmentsFolder = Path.Combine(CrossCurrentActivity.Current.Activity.FilesDir.AbsolutePath, AttachmentsDir);
            if (!Directory.Exists(attachmentsFolder))
            {
                Directory.CreateDirectory(attachmentsFolder);
            }
            return Path.Combine(attachmentsFolder, fileName);
        }

        private static string GetCachePath(string fileName)
        {
            // There is no blank-name check here, so a blank name yields the cache attachments
            // folder itself.
            var attachmentsFolder = Path.Combine(CrossCurrentActivity.Current.Activity.CacheDir.AbsolutePath, AttachmentsDir);
            if (!Directory.Exists(attachmentsFolder))
            {
                Directory.CreateDirectory(attachmentsFolder);
            }
            return Path.Combine(attachmentsFolder, fileName);
        }

        private async Task<Bitmap> GetImageFromImageSource(ImageSource imageSource)
        {
            //Load the image source
            IImageSourceHandler handler = null;

            // The handler is chosen by source type. Any other type throws NotImplementedException
            // outside the try, so the exception reaches the caller.
            if (imageSource is FileImageSource)
                handler = new FileImageSourceHandler();
            else if (imageSource is StreamImageSource)
                handler = new StreamImagesourceHandler();
            else if (imageSource is UriImageSource)
                handler = new ImageLoaderSourceHandler();
            else
                throw new NotImplementedException();

            Bitmap bitmap = null;

            try
            {
                bitmap = await handler.LoadImageAsync(imageSource, Android.App.Application.Context);
            }
            catch (Exception ex)
            {
                // Load errors are tracked and yield a null bitmap.
                ex.TrackError();
            }

            return bitmap;
        }

        public System.IO.Stream GetStreamByFileUrl(string fileURL)
        {
            // Takes a local file path; the caller owns the returned stream and must dispose it.
            return System.IO.File.OpenRead(fileURL);
        }

        public void OutputCache()
        {
            var file = new Java.IO.File(CrossCurrentActivity.Current.Activity.CacheDir.AbsolutePath);
            ListFiles(file);
        }

        private void ListFiles(Java.IO.File file)
        {
            var children = file.ListFiles();
            // Recurses depth-first into each subdirectory of the given folder.
            foreach (var child in children)
            {
                if (child.IsDirectory)
                {
                    ListFiles(child);
                }
            }
        }
    }
}
