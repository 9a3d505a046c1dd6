using Xamarin.Forms;

namespace ZennoVex.ViewModels.Popups.Selectors.Models
{
    /// <summary>
    /// Adds a read-only Xamarin.Forms ImageSource icon to a named selector item.
    /// </summary>
    public interface INameIconDataItem : INameDataVm
    {
        ImageSource Icon { get; }
    }
}
