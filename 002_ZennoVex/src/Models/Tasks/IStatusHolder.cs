namespace ZennoVex.Models.Tasks
{
    /// <summary>
    /// An item that shows a status of the given enum type.
    /// </summary>
    public interface IStatusHolder<TEnum>
    {
        TEnum Status { get; set; }
    }
}
