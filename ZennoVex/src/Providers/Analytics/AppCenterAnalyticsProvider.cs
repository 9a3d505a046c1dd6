/*
 * Reports analytics to App Center. Screen openings and host names become named events that carry a
 * single "name" property, while TrackEvent passes the caller's action and parameters through
 * unchanged. Dispose does nothing because no state is held.
 */
using System.Collections.Generic;
using Microsoft.AppCenter.Analytics;
using ZennoVex.Helpers;

namespace ZennoVex.Providers.Analytics
{
    public class AppCenterAnalyticsProvider : IAnalytics
    {
        public void Dispose()
        {
        }

        public void TrackScreenActivation(string name)
        {
            global::Microsoft.AppCenter.Analytics.Analytics.TrackEvent("screen_opened", new Dictionary<string, string>
            {
                { "name", name }
            });
        }

        public void TrackEvent(string action, Dictionary<string, string> parameters)
        {
            global::Microsoft.AppCenter.Analytics.Analytics.TrackEvent(action, parameters);
        }

        public void TrackHostName(string hostName)
        {
            // Unlike "screen_opened" above, the event name here comes from
            // AnalyticsConstants.Hostname.
            global::Microsoft.AppCenter.Analytics.Analytics.TrackEvent(AnalyticsConstants.Hostname, new Dictionary<string, string>
            {
                { "name", hostName }
            });
        }
    }
}
