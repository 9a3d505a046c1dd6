using ZennoVex.Services.App.Services;

namespace ZennoVex.Services.App.Subscriptions
{
    /// <summary>
    /// A service whose API state changes can be subscribed to.
    /// </summary>
    public interface IApiStateHolder : ISender<OnApiStateChangedDelegate>
    {
    }
}
