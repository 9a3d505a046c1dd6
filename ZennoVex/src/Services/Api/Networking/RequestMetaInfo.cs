/*
 * Carries a request id, its request and expiry times, and an optional timeout that defaults to the
 * deferred-actions default.
 */
using System;

namespace ZennoVex.Services.Api.Networking
{
    public class RequestMetaInfo
    {
        public string RequestId { get; set; }
        public DateTime RequestDate { get; set; }
        public DateTime ExpirationDate { get; set; }
        public TimeSpan? Timeout { get; set; } = RestWebService.DefaultDeferredActionsTimeout;
    }
}
