using ZennoVex.Services.App.Services;

namespace ZennoVex.Services.App.Subscriptions
{
    /// <summary>
    /// A service whose API state can be followed through OnApiStateChangedDelegate handlers.
    /// </summary>
    public interface IApiStateHolder : ISender<OnApiStateChangedDelegate>
    {
    }
}
