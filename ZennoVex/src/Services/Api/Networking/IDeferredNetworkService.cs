/*
 * Contract for queuing BaseDeferredAction requests to process later, checking and reporting their
 * expirations, and mapping a Guid to a long id.
 */
using System;
using ZennoVex.Services.App.Models.DeferredActions;

namespace ZennoVex.Services.Api.Networking
{
    public interface IDeferredNetworkService
    {
        void EnqueRequest(BaseDeferredAction action);

        void CheckAndReportRequestExpirations();

        void ProcessRequestQueue();
        void MapGuidToId(Guid guid, long id);
    }
}
