/*
 * Declares the low-level page layer. It runs a NavigationTransaction, sets up the sidebar drawer
 * view model, finds an active ContentPage by page id, and exposes settable drawer enabled and
 * opened flags.
 */
using Xamarin.Forms;

namespace ZennoVex.Services.Navigation
{
    using ZennoVex.ViewModels.MainPage;

    public interface INavigationProvider
    {
        void Execute(NavigationTransaction transaction);

        SidebarMenuViewModel InitializeDrawer();

        ContentPage FindActivePage(string pageId);

        bool IsDrawerEnabled { get; set; }

        bool IsDrawerOpened { get; set; }
    }
}
