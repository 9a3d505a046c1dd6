/*
 * Stores a per-request timeout in the request's Properties bag under one key and reads it back.
 * GetTimeout returns null when nothing was stored or the stored value is not a TimeSpan, so
 * setting null also reads back as null. A null request throws ArgumentNullException.
 */
using System;
using System.Net.Http;

namespace ZennoVex.Services.Api.Extensions
{
    public static class HttpRequestExtensions
    {
        private static string TimeoutPropertyKey = "RequestTimeout";

        public static void SetTimeout(this HttpRequestMessage request, TimeSpan? timeout)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            request.Properties[TimeoutPropertyKey] = timeout;
        }

        public static TimeSpan? GetTimeout(this HttpRequestMessage request)
        {
            if (request == null)
                throw new ArgumentNullException("request");

            object timeout;
            if (request.Properties.TryGetValue(TimeoutPropertyKey, out timeout) && timeout is TimeSpan)
                return (TimeSpan)timeout;

            return null;
        }
    }
}
