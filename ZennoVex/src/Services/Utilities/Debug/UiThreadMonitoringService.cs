/*
 * Helps code respect the main thread. ThrowIfNecessary stops callers that run off it, and both
 * PostIfNecessary overloads run work on it, inline when already there and queued otherwise.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex.Services.Utilities.Debug
{
    public class UiThreadMonitoringService : IUiThreadMonitoringService
{
    public UiThreadMonitoringService()
    {
    }

    /// <summary>
    /// Throws whenever the caller is not on the main thread, after showing the message as a toast.
    /// </summary>
    public void ThrowIfNecessary()
    {
        if (!MainThread.IsMainThread)
        {
            "You should NOT access db in UI thread!".ToToast();
            throw new StackOverflowException("You should NOT access db in UI thread!");
        }
    }

    public async Task PostIfNecessary(Func<Task> funcToExecute)
    {
        if (funcToExecute == null)
        {
            return;
        }

        // Queued work is not awaited: the returned task completes right after posting, and
        // exceptions from funcToExecute don't reach this caller.
        if (!MainThread.IsMainThread)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(async () => { await funcToExecute.Invoke(); });
        }
        else
        {
            await funcToExecute.Invoke();
        }
    }

    public void PostIfNecessary(Action funcToExecute)
    {
        if (funcToExecute == null)
        {
            return;
        }

        if (!MainThread.IsMainThread)
        {
            Xamarin.Forms.Device.BeginInvokeOnMainThread(funcToExecute);
        }
        else
        {
            funcToExecute.Invoke();
        }
    }
}
}
