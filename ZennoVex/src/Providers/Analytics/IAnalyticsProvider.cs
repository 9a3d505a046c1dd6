/*
 * Declares the same three tracking calls as IAnalytics, plus Initialize with an AnalyticsLibrary.
 * TrackEvent parameters may be omitted, which passes null.
 */
using System.Collections.Generic;

namespace ZennoVex.Providers.Analytics
{
    public interface IAnalyticsProvider
    {
        void Initialize(AnalyticsLibrary analyticsLibrary);

        void TrackEvent(string action, Dictionary<string, string> parameters = null);

        void TrackScreenActivation(string name);

        void TrackHostName(string hostName);
    }
}
