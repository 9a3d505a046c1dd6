/*
 * Declares a disposable analytics sink that records screen activations, named events with string
 * parameters, and a host name.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Providers.Analytics
{
    public interface IAnalytics : IDisposable
    {
        void TrackScreenActivation(string name);
        void TrackEvent(string action, Dictionary<string, string> parameters);
        void TrackHostName(string hostName);
    }
}
