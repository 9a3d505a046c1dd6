/*
 * Forwards analytics calls to a backend chosen at runtime. Initialize picks or drops the
 * IAnalytics instance. Each tracking method does nothing while Config.IsAnalyticEnabled is false
 * or before a backend has been chosen, so callers may track without checking first.
 */
using Android.Content;
using System.Collections.Generic;
using ZennoVex.Providers.Analytics;

namespace ZennoVex.Droid.Providers.Analytics
{
    public class AnalyticsProvider : IAnalyticsProvider
    {
        static Context _context;
        IAnalytics _analytics;

        public static void InitContext(Context context)
        {
            _context = context;
        }

        /// <summary>
        /// With analytics disabled, the current backend is kept as it is. None disposes the backend
        /// and drops it, AppCenter replaces it, and any other value leaves it unchanged.
        /// </summary>
        public void Initialize(AnalyticsLibrary analyticsLibrary)
        {
            if (!ZennoVex.Config.IsAnalyticEnabled)
            {
                return;
            }

            switch (analyticsLibrary)
            {
                case AnalyticsLibrary.None:
                    _analytics?.Dispose();
                    _analytics = null;
                    return;
                case AnalyticsLibrary.AppCenter:
                    _analytics = new AppCenterAnalyticsProvider();
                    return;
            }
        }

        public void TrackEvent(string action, System.Collections.Generic.Dictionary<string, string> parameters = null)
        {
            if (!ZennoVex.Config.IsAnalyticEnabled)
            {
                return;
            }
            // Because of the null-conditional call, events sent before Initialize picks a backend
            // are dropped silently.
            _analytics?.TrackEvent(action, parameters);
        }

        public void TrackScreenActivation(string name)
        {
            if (!ZennoVex.Config.IsAnalyticEnabled)
            {
                return;
            }

            _analytics?.TrackScreenActivation(name);
        }

        public void TrackHostName(string hostName)
        {
            if (!ZennoVex.Config.IsAnalyticEnabled)
            {
                return;
            }

            _analytics?.TrackHostName(hostName);
        }
    }
}
