namespace ZennoVex.Models.Common
{
    /// <summary>
    /// An item that holds a status of the enum type TEnum.
    /// </summary>
    public interface IStatusHolder<TEnum>
    {
    }
}
