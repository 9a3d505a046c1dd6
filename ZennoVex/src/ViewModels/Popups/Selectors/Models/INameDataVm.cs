namespace ZennoVex.ViewModels.Popups.Selectors.Models
{
    /// <summary>
    /// The base selector item contract, which exposes only a read-only Name.
    /// </summary>
    public interface INameDataVm
    {
        string Name { get; }
    }
}
