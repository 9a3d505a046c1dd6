/*
 * Opens the system chooser for several images and turns its answer into a task of local file
 * paths. PickPhotosAsync creates the pending task and subscribes to
 * MainActivity.ActivityResultReceived before launching the chooser; when the matching result
 * arrives, the handler unsubscribes, copies each returned content URI into the app's cache
 * directory and completes the task. Every copy is kept in a list until Clean deletes the files.
 */
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Android.App;
using Android.Content;
using Plugin.CurrentActivity;
using ZennoVex.Droid.CustomRenderers;
using ZennoVex.Providers.MultiMediaPickerService;

namespace ZennoVex.Droid.Providers.MultiMediaPickerService
{
    /// <summary>
    /// Picks several pictures through the phone's gallery and copies each one into the cache, so
    /// the callers can open them by path; Clean deletes the copies.
    /// </summary>
    public class MultiMediaPickerService : IMultiMediaPickerService
    {
        /// <summary>
        /// Tags the chooser request so the handler can skip results of other activities started for
        /// a result.
        /// </summary>
        private const int PickPhotosRequestCode = 9001;

        /// <summary>
        /// Paths of every copy made since the last Clean; its count also numbers the names of new
        /// copies.
        /// </summary>
        private readonly List<string> _copies = new List<string>();
        private TaskCompletionSource<IList<string>> _pick;

        public Task<IList<string>> PickPhotosAsync()
        {
            // The task handed back is completed only by OnActivityResultReceived, once the
            // chooser's result comes back.
            _pick = new TaskCompletionSource<IList<string>>();
            MainActivity.ActivityResultReceived += OnActivityResultReceived;

            var intent = new Intent(Intent.ActionGetContent);
            intent.SetType("image/*");
            intent.PutExtra(Intent.ExtraAllowMultiple, true);
            CrossCurrentActivity.Current.Activity.StartActivityForResult(Intent.CreateChooser(intent, "Select pictures"), PickPhotosRequestCode);
            return _pick.Task;
        }

        public void Clean()
        {
            foreach (var copy in _copies)
            {
                System.IO.File.Delete(copy);
            }
            _copies.Clear();
        }

        private void OnActivityResultReceived(object sender, ActivityResultEventArgs e)
        {
            // Results for other request codes leave the handler subscribed, so it keeps waiting
            // for its own.
            if (e.RequestCode != PickPhotosRequestCode)
            {
                return;
            }
            MainActivity.ActivityResultReceived -= OnActivityResultReceived;

            var paths = new List<string>();
            // A cancelled pick or a result without data completes the task with an empty list
            // instead of failing it.
            if (e.ResultCode == Result.Ok && e.Data != null)
            {
                // Several pictures come as clip data, a single one as the intent's data.
                if (e.Data.ClipData != null)
                {
                    for (var i = 0; i < e.Data.ClipData.ItemCount; i++)
                    {
                        paths.Add(CopyToCache(e.Data.ClipData.GetItemAt(i).Uri));
                    }
                }
                else if (e.Data.Data != null)
                {
                    paths.Add(CopyToCache(e.Data.Data));
                }
            }
            _pick.TrySetResult(paths);
        }

        private string CopyToCache(Android.Net.Uri uri)
        {
            var context = Application.Context;
            // For example, with two copies held, a URI whose path ends in photo.jpg becomes
            // picked_2_photo.jpg in the cache directory; the count keeps pictures with the same
            // name apart.
            var path = Path.Combine(context.CacheDir.AbsolutePath, "picked_" + _copies.Count + "_" + Path.GetFileName(uri.Path));
            using (var input = context.ContentResolver.OpenInputStream(uri))
            using (var output = System.IO.File.Create(path))
            {
                input.CopyTo(output);
            }
            _copies.Add(path);
            return path;
        }
    }
}
