namespace ZennoVex.Models.Common
{
    /// <summary>
    /// An item whose enum property named "Status" can be shown as a status icon and label
    /// (see StatusExtension.Status).
    /// </summary>
    public interface IStatusConvertible
    {
    }
}
