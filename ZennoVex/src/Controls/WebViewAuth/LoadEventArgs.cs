/*
 * Carries one URL string to Loaded subscribers, set once at construction.
 */
using System;

namespace ZennoVex.Controls.WebViewAuth
{
    public class LoadEventArgs : EventArgs
    {
        public readonly string UrlRequest;

        public LoadEventArgs(string urlRequest)
        {
            UrlRequest = urlRequest;
        }
    }
}
