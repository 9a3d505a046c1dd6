/*
 * Analytics back ends a provider can be initialized with; None is zero and the default.
 */
namespace ZennoVex.Providers.Analytics
{
    public enum AnalyticsLibrary
    {
        None = 0,
        Google = 1,
        Firebase = 2,
        AppCenter = 3,
    }
}
