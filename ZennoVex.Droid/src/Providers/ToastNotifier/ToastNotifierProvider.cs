/*
 * Shows the description as a short Android toast on the current activity.
 */
using System;
using System.Threading.Tasks;
using Android.Content;
using Android.Widget;
using ZennoVex.Providers.ToastNotifier;
using static Android.Widget.Toast;

namespace ZennoVex.Droid.Providers.ToastNotifier
{
    public class ToastNotifierProvider : IToastNotifier
    {
        public Task<bool> Notify(ToastType type, string description, TimeSpan duration, object context = null)
        {
            var taskCompletion = new TaskCompletionSource<bool>();

            MakeText(Plugin.CurrentActivity.CrossCurrentActivity.Current.Activity, description, ToastLength.Short)
                ?.Show();

            // The toast is shown without waiting, so the task the caller gets back is already
            // complete with true.
            taskCompletion.SetResult(true);
            return taskCompletion.Task;
        }

        public void HideAll()
        {

        }
    }
}
