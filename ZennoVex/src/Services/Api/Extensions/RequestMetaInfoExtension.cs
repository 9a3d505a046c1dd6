/*
 * Copies a deferred action's request date, expiration date and Id into a new RequestMetaInfo, with
 * Id becoming RequestId. Called on a null action, it throws NullReferenceException.
 */
using ZennoVex.Services.Api.Networking;
using ZennoVex.Services.App.Models.DeferredActions;

namespace ZennoVex.Services.Api.Extensions
{
    public static class RequestMetaInfoExtension
    {
        public static RequestMetaInfo CreateRequestMetaInfo(this BaseDeferredAction action)
        {
            return new RequestMetaInfo
            {
                RequestDate = action.RequestDate,
                ExpirationDate = action.ExpirationDate,
                RequestId = action.Id,
            };
        }
    }
}
