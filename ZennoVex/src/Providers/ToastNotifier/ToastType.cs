/*
 * Toast kinds; Info comes first, so it is zero and the default.
 */
namespace ZennoVex.Providers.ToastNotifier
{
    public enum ToastType
    {
        Info,
        Success,
        Error,
        Warning
    }
}
