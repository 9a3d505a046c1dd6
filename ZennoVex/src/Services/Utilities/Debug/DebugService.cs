/*
 * Static debugging helpers: a shared ObjectMonitor, one wall-clock timer that measures elapsed
 * time between two calls, and wrappers that forward errors and log lines to the app's tracking.
 */
using System;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Services.App.Services.App;
using LogLevel = ZennoVex.Services.App.Services.App.LogLevel;
using ZennoVex.Services.Utilities.Debug.Monitors;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex.Services.Utilities.Debug
{
    public static class DebugService
{
    public static ObjectMonitor ObjectMonitor { get; private set; } = new ObjectMonitor();

    public static void ClearMonitors()
    {
        ObjectMonitor?.Clear();
    }

    /// <summary>
    /// One timer serves the whole process. A second StartTimeTrace before DurationTimeTrace resets
    /// it, so traces can't nest.
    /// </summary>
    private static DateTime _traceTimer;

    public static void StartTimeTrace(string message)
    {
        _traceTimer = DateTime.Now;
        Console.WriteLine($"[start] - {message} : {_traceTimer}");
    }

    public static void DurationTimeTrace(string message)
    {
        var delta = DateTime.Now - _traceTimer;
        Console.WriteLine($"[duration] - {message} : {delta.TotalSeconds} sec.");
    }

    /// <summary>
    /// Wraps the title in a new, unthrown Exception and passes it to the TrackError extension, with
    /// message as extra text.
    /// </summary>
    public static void LogError(string title, string message = null, bool isTrackError = false)
    {
        new Exception(title).TrackError(message, isTrackLog: isTrackError);
    }

    public static void TrackLog(LogLevel logLevel, string message, Exception exception = null)
    {
        // Log lines are dropped without notice when Config.IsLogTrackerAvailable is false.
        if (Config.IsLogTrackerAvailable)
        {
            Locator.Current.GetService<IAppService>().WriteLog(logLevel, message, exception);
        }        
    }
}
}
