/*
 * Mode passed to quick walk listing calls; OnlyClosed is 0 and so is the default value.
 */
namespace ZennoVex.Services.Api.Services.QuickWalks
{
    public enum SynchronizationMode
    {
        OnlyClosed,
        OnlyNonClosed
    }
}
