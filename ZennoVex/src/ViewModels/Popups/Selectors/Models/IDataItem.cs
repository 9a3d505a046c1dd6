/*
 * Exposes a read-only string Id and, unlike the other item interfaces, does not extend
 * INameDataVm.
 */
namespace ZennoVex.ViewModels.Popups.Selectors.Models
{
    public interface IDataItem
    {
        string Id { get; }
    }
}
