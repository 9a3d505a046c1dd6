/*
 * Exposes a read-only flag telling whether a view model is synchronizing.
 */
namespace ZennoVex.ViewModels.BaseViewModels
{
    public interface ISynchronazible
    {
        bool IsSynchronizing { get; }
    }
}
