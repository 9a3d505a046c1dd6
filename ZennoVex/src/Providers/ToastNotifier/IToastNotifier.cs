/*
 * Declares showing a typed toast with a description, a duration and optional context, and hiding
 * all toasts.
 */
using System;
using System.Threading.Tasks;

namespace ZennoVex.Providers.ToastNotifier
{
    public interface IToastNotifier
    {
        Task<bool> Notify(ToastType type, string description, TimeSpan duration, object context = null);

        void HideAll();
    }
}
