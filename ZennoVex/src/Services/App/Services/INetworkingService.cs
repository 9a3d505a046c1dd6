/*
 * Common networking contract: the last API state, state-change callbacks through ISender of
 * OnApiStateChangedDelegate, cancellation, and resets of API and connection errors.
 */
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Subscriptions;

namespace ZennoVex.Services.App.Services
{
    public interface INetworkingService : IApiStateHolder, ISender<OnApiStateChangedDelegate>
    {
        ApiState LastState { get; set; }
        void OnApiStateChanged(ApiState apiState);

        void CancelAll();

        void ResetApiState();

        void ResetInternetConnectionError();
    }
}
