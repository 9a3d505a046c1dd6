/*
 * Declares the app's navigation API in view model terms rather than pages. Callers open a view
 * model by generic type or by Type, as a normal or modal page, and close it by passing the view
 * model itself. Stacks are reset by NavigationStack, and the detail area can be filled with
 * loading or empty stub pages. The service also holds the sidebar menu view model, its enabled
 * flag and the active menu type.
 */
using System;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.MainPage;
using ZennoVex.ViewModels.MainPage.StubPages;

namespace ZennoVex.Services.Navigation
{
    public interface INavigationService
    {
        SidebarMenuViewModel MenuViewModel { get; set; }

        /// <summary>
        /// Every parameter has a default, so OpenAsync&lt;T&gt;() is a valid call. initCallback
        /// receives the typed view model, and popToVm is passed as a Type.
        /// </summary>
        Task<TViewModel> OpenAsync<TViewModel>(
            object parameter = null,
            Action<TViewModel> initCallback = null,
            bool asRoot = false,
            bool fullScreen = false,
            Type popToVm = null)
            where TViewModel : BaseViewModel;

        /// <summary>
        /// Used when the view model type is known only at run time, and the callback gets a
        /// BaseViewModel. This overload names asPrimary where the generic one names asRoot, and
        /// adds additionalClear, which defaults to NavigationStack.NotDefined.
        /// </summary>
        Task<BaseViewModel> OpenAsync(
            Type vmType,
            object parameter = null,
            Action<BaseViewModel> initCallback = null,
            bool asPrimary = false,
            bool fullScreen = false,
            Type popToVm = null,
            NavigationStack additionalClear = NavigationStack.NotDefined);

        /// <summary>
        /// The modal overload has no asRoot or fullScreen option, only parameter, initCallback and
        /// popToVm.
        /// </summary>
        Task<TViewModel> OpenModalAsync<TViewModel>(
            object parameter = null,
            Action<TViewModel> initCallback = null,
            Type popToVm = null)
            where TViewModel : BaseViewModel;

        /// <summary>
        /// Takes the closing view model as sender. isCallbackInvoke and inclusive default to true,
        /// and param is passed as an untyped object.
        /// </summary>
        Task CloseAsync(BaseViewModel sender, bool isCallbackInvoke = true, object param = null, Type popToVm = null, bool inclusive = true);

        Task GoToRoot(NavigationStack stack);

        void Clean();

        void OpenMainPage(MobileModules mobileEntryPoint = MobileModules.Dashboard);

        Task UnwindModalStackWith<TPage>();

        /// <summary>
        /// The constraints require T to be both a BaseViewModel and an
        /// IChainablePage&lt;TChained&gt;, so the service can call CreateChainedVm on it. asModal
        /// defaults to false.
        /// </summary>
        Task OpenChainedPage<T, TChained>(
            bool anyEntiesExists,
            Action<T> initCallback,
            bool asModal = false)
            where T : BaseViewModel, IChainablePage<TChained>
            where TChained : BaseViewModel;

        void Clear(NavigationStack stack);

        Task AddStubLoadingToDetail(PageBarType pageBarType = PageBarType.NavigationBar);

        Task AddStubEmptyToDetail();

        /// <summary>
        /// Of the three empty-stub overloads, this one takes free message text and an optional
        /// icon, and the next takes a StubEmptyDetailTypes value. Both default to
        /// PageBarType.NavigationBar.
        /// </summary>
        Task AddStubEmptyToDetail(string messageText, string emptyIcon = null, PageBarType pageBarType = PageBarType.NavigationBar);

        Task AddStubEmptyToDetail(StubEmptyDetailTypes detailType, PageBarType pageBarType = PageBarType.NavigationBar);

        void ToggleSidebarMenu();

        void HideSidebarMenu();

        Type ActiveMenuType { get; }

        bool IsSideBarEnabled { get; set; }

        void InvalidateSideBarMenuItem(Type type);

        Task InvalidateSideBarProfile();
    }
}
