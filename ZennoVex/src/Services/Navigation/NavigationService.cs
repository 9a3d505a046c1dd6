/*
 * Turns view model requests into navigation transactions. A view model type is instantiated,
 * initialized and bound to a page, and on Android an already active page may be reused. Queued
 * actions for clearing, popping to a page and pushing onto the Main, Master or Details stack then
 * go to the navigation provider in one Execute call. Most entry points first pass
 * CanPerformNavigation, which hides the keyboard and blocks navigation on an expired session or,
 * unless allowed, without internet. OpenMainPage builds the drawer and sets MenuViewModel, which
 * the sidebar members read afterwards. Close callbacks run before or after the pop depending on
 * platform and chaining.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Controls.CustomPage;
using ZennoVex.Controls.Navigation;
using ZennoVex.Extensions;
using ZennoVex.Providers.Keyboard;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.Common;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.Services.Utilities.Error;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Calendar;
using ZennoVex.ViewModels.Dashboard;
using ZennoVex.ViewModels.KnowledgeBase.KbList;
using ZennoVex.ViewModels.MainPage;
using ZennoVex.ViewModels.MainPage.StubPages;
using ZennoVex.ViewModels.QuickWalks.QuickWalkList;
using ZennoVex.ViewModels.StoreVisits.StoreVisitList;
using ZennoVex.ViewModels.TaskViews;
using Splat;
using Xamarin.Essentials;
using Xamarin.Forms;

namespace ZennoVex.Services.Navigation
{
    public class NavigationService : INavigationService
    {
        /// <summary>
        /// These services are resolved from the Splat locator on every access rather than cached,
        /// so a later registration is picked up.
        /// </summary>
        private INavigationProvider NavigationProvider => Locator.Current.GetService<INavigationProvider>();
        private IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();
        private IErrorService ErrorService => Locator.Current.GetService<IErrorService>();

        public SidebarMenuViewModel MenuViewModel { get; set; }
        /// <summary>
        /// This throws if it is read before OpenMainPage has assigned MenuViewModel.
        /// </summary>
        public Type ActiveMenuType => MenuViewModel.GetActiveMenu();

        public NavigationService()
        {
            // The app-wide event holds a reference to this instance, so every constructed service
            // forwards each orientation change to the provider.
            ZennoVexApp.PageOrientationChanged += PageOrientationChanged;
        }

        #region -- Public methods --

        public async Task<TViewModel> OpenAsync<TViewModel>(object parameter = null, Action<TViewModel> initCallback = null, bool asRoot = false, bool fullScreen = false, Type popToVm = null)
            where TViewModel : BaseViewModel
        {
            // asRoot is passed as the non-generic asPrimary, which InitializePage treats as root.
            // The cast inside the callback yields null if the created view model is not a
            // TViewModel.
            var result = await OpenAsync(typeof(TViewModel), parameter, vm => initCallback?.Invoke(vm as TViewModel), asRoot, fullScreen, popToVm);

            return result as TViewModel;
        }
        
        public Task<BaseViewModel> OpenAsync(Type vmType, object parameter = null, Action<BaseViewModel> initCallback = null,bool asPrimary = false, bool fullScreen = false, Type popToVm = null, NavigationStack additionalClear = NavigationStack.NotDefined)
        {
            // The view model is created and its Initialize and OnInitialized run before the
            // navigation checks, so a blocked navigation has still initialized it.
            var page = InitializePage(vmType, asPrimary, fullScreen, parameter, initCallback);

            // exit here if we somehow do not have a matching view
            if (page == null)
            {
                return Task.FromResult<BaseViewModel>(null);
            }

            // This returns null instead of throwing when the session has expired, or when the
            // device is offline and the view model does not allow offline use.
            if (!CanPerformNavigation(page.ViewModel))
            {
                return Task.FromResult<BaseViewModel>(null);
            }

            // Open Page
            OpenPage(page, popToVm, additionalClear);

            // The result is the view model bound to the page, which also holds when an Android
            // page was reused.
            return Task.FromResult(page.ViewModel);
        }
        
        public Task<TViewModel> OpenModalAsync<TViewModel>(object parameter = null, Action<TViewModel> initCallback = null, Type popToVm = null)
            where TViewModel : BaseViewModel
        {
            // Modal pages are always full screen, which places them on the Main stack. IsModalMode
            // is set before the caller's callback, so both the callback and Initialize see it.
            var page = InitializePage(
                typeof(TViewModel), fullScreen: true, parameter: parameter,
                initCallback: model =>
                {
                    model.IsModalMode = true;
                    initCallback?.Invoke(model as TViewModel);
                });
            
            // exit here if we somehow do not have a matching view
            if (page == null)
            {
                return Task.FromResult(default(TViewModel));
            }

            if (!CanPerformNavigation(page.ViewModel))
            {
                return Task.FromResult(default(TViewModel));
            }

            // Open Page
            OpenPage(page, popToVm, NavigationStack.NotDefined);

            return Task.FromResult((TViewModel)page.ViewModel);
        }

        private ZennoVexPage InitializePage(Type vmType, bool asRoot = false, bool fullScreen = false, object parameter = null, Action<BaseViewModel> initCallback = null)
        {
            // The result is cast with as, so a type that is not a BaseViewModel leads to a null
            // result and no page.
            var vm = vmType.CreateVm() as BaseViewModel;
            if (vm != null)
            {
                // The caller's callback runs before Initialize, so properties it sets are already
                // in place when Initialize receives the parameter.
                initCallback?.Invoke(vm);

                vm.Initialize(parameter);
                vm.OnInitialized();
                
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android, view models start with property change notifications switched
                    // off.
                    vm.IsNotifyPropertyChangesEnabled = false;
                }

                ZennoVexPage page;
                if (Device.RuntimePlatform == Device.Android)
                {
                    // On Android, a page already active under the same page id takes the new view
                    // model instead of a new page being built. This does not happen if that page
                    // is a master page or the view model's CanBeReused is false.
                    page = NavigationProvider.FindActivePage(vmType.GetPageType().GetPageId()) as ZennoVexPage;

                    if (page != null
                        && !page.IsMaster()
                        && vm.CanBeReused)
                    {
                        vm.IsMaster = page.ViewModel.IsMaster;
                        vm.IsFullScreen = page.ViewModel.IsFullScreen;
                        vm.IsRoot = page.ViewModel.IsRoot;

                        var prevViewModel = page.ViewModel;
                        // The old view model is disposed only after the page is rebound, so the
                        // page is not left bound to a disposed view model.
                        page.BindingContext = vm;
                        prevViewModel?.Dispose();

                        // IsPageReused later makes PrepareOpenPageTransaction skip the clear and
                        // push for this page.
                        vm.IsPageReused = true;
                    }
                    else
                    {
                        page = vmType.CreatePage();
                    }
                }
                else
                {
                    page = vmType.CreatePage();
                }

                // The flags come from the page's attributes combined with the caller's options.
                // For example, a page without a full-screen attribute opened with fullScreen true
                // still gets IsFullScreen true. These assignments replace the values copied from a
                // reused page's old view model.
                vm.IsMaster = page.IsMaster();
                vm.IsFullScreen = page.IsFullScreen() | fullScreen;
                vm.IsRoot = page.IsRoot() | asRoot;

                if (page != null)
                {
                    page.BindingContext = vm;
                    page.Initialize();
                }

                if (vm.IsPageReused)
                {
                    // Only reused pages get OnViewInitialized called from this method.
                    vm.OnViewInitialized();
                }

                return page;
            }

            return null;
        }

        /// <summary>
        /// This path does not go through CanPerformNavigation, so neither an offline device nor an
        /// expired session blocks it.
        /// </summary>
        public void OpenMainPage(MobileModules mobileEntryPoint = MobileModules.Dashboard)
        {
            // The work is marshalled to the UI thread because it rebuilds the drawer and the
            // navigation stacks.
            Device.BeginInvokeOnMainThread(() =>
            {
                Locator.Current.GetService<IKeyboardProvider>().HideKeyboard();

                // MenuViewModel is assigned here; ActiveMenuType and the sidebar methods depend on
                // it.
                MenuViewModel = NavigationProvider.InitializeDrawer();
                var transaction = new NavigationTransaction();

                var vmType = GetViewModel(mobileEntryPoint);
                
                MenuViewModel.InitSidebarMenuItem(vmType);
                MenuViewModel.InitSubscribtion();

                var dashboardPage = InitializePage(vmType);
                
                // Clear with NotDefined is queued before the push, so the provider clears before
                // it pushes the entry page.
                transaction.Clear(NavigationStack.NotDefined);
                PrepareOpenPageTransaction(dashboardPage, transaction);

                NavigationProvider.Execute(transaction);
                UserProfileService?.StartHandleSession();
            });

            // Role and department synchronization start on a background task about five seconds
            // later and run one after the other. The caller does not await them.
            Task.Run(async () =>
            {
                await Task.Delay(5000);
                await Locator.Current.GetService<IRoleService>().SynchronizeAll();
                await Locator.Current.GetService<IDistributionDepartmentService>().SynchronizeAll();
            });
        }

        public async Task UnwindModalStackWith<TViewModel>()
        {
            // A null sender skips all close callbacks and allows offline execution. Because
            // inclusive defaults to true, the pop includes the page of TViewModel itself.
            await CloseAsync(null, popToVm: typeof(TViewModel));
        }

        /// <summary>
        /// Will return to provided page if task exists or opens create task page otherwise
        /// </summary>
        /// <param name="anyTasksExists">Whether a task already exists</param>
        /// <param name="initCallback">VM init method</param>
        public async Task OpenChainedPage<T, TChained>(
            bool anyTasksExists,
            Action<T> initCallback,
            bool asModal = false)
            where T : BaseViewModel, IChainablePage<TChained>
            where TChained : BaseViewModel
        {
            // When tasks already exist, T opens directly and no chained view model is created.
            if (anyTasksExists)
            {
                if (asModal)
                {
                    await OpenModalAsync<T>(null, initCallback);
                }
                else
                {
                    await OpenAsync<T>(null, initCallback);
                }
                
                return;
            }

            // This instance only serves to create the chained view model and is not opened here.
            // The T opened later is a fresh instance, so initCallback runs on both.
            // Activator.CreateInstance needs a public parameterless constructor on T.
            var vm = Activator.CreateInstance<T>();
            initCallback?.Invoke(vm);

            var createTaskViewModel = await vm.CreateChainedVm();

            // With no chained view model, T opens just as it does when tasks exist.
            if (createTaskViewModel == null)
            {
                if (asModal)
                {
                    await OpenModalAsync<T>(null, initCallback);
                }
                else
                {
                    await OpenAsync<T>(null, initCallback);
                }
                
                return;
            }

            // This method only configures the chained view model and does not open it. IsChained
            // and AlwaysNotifyClose make CloseAsync invoke OnCloseCallback after its navigation,
            // on every platform, even when isCallbackInvoke is false.
            createTaskViewModel.IsChained = true;
            createTaskViewModel.AlwaysNotifyClose = true;
            createTaskViewModel.OnCloseCallback = async o =>
            {
                try
                {
                    // A null close result opens nothing; any other result becomes the parameter of
                    // the newly opened T.
                    if (o == null)
                    {
                        return;
                    }

                    if (asModal)
                    {
                        await OpenModalAsync<T>(o, initCallback);
                    }
                    else
                    {
                        await OpenAsync<T>(o, initCallback);
                    }
                }
                finally
                {
                    // The chained view model is disposed whether T opened, failed to open or was
                    // skipped.
                    createTaskViewModel.Dispose();
                }
            };
        }

        public Task CloseAsync(BaseViewModel sender, bool isCallbackInvoke = true, object param = null, Type popToVm = null, bool inclusive = true)
        {
            // Closing is allowed offline but is still blocked on an expired session.
            if (!CanPerformNavigation(sender, true))
            {
                return Task.CompletedTask;
            }

            if ((sender != null) && (Device.RuntimePlatform == Device.Android))
            {
                // On Android, a non-chained sender's callback runs before the pages are popped;
                // chained senders get theirs in the block after Execute.
                if (isCallbackInvoke || sender.AlwaysNotifyClose)
                {
                    if (!sender.IsChained)
                        sender?.OnCloseCallback?.Invoke(param);
                }
            }

            // A view model type either way; PreparePopToPageTransaction finds its page.
            var popTypeVm = popToVm ?? sender?.GetType();
            var transaction = new NavigationTransaction();
            // With neither popToVm nor a sender, only the top page is popped.
            if (popTypeVm != null)
            {
                // inclusive selects PopToIncluding or PopToExcluding for the target page id.
                PreparePopToPageTransaction(popTypeVm, transaction, inclusive);
            }
            else
            {
                transaction.Pop();
            }

            NavigationProvider.Execute(transaction);

            // Chained senders on any platform, and every sender on iOS, get the callback after the
            // navigation has executed. On platforms other than Android and iOS, a non-chained
            // sender gets none.
            if ((sender != null) && (sender.IsChained || (Device.RuntimePlatform == Device.iOS)))
            {
                if (isCallbackInvoke || sender.AlwaysNotifyClose)
                {
                    sender?.OnCloseCallback?.Invoke(param);
                }
            }

            return Task.CompletedTask;
        }

        public Task GoToRoot(NavigationStack stack)
        {
            // This is allowed offline but still blocked on an expired session.
            if (!CanPerformNavigation(null, true))
            {
                return Task.CompletedTask;
            }
            
            var transaction = new NavigationTransaction();

            transaction.PopToRoot(stack);
            NavigationProvider.Execute(transaction);

            return Task.CompletedTask;
        }
        #endregion
        /// <summary>
        /// Stub pages are only opened in landscape tablet mode; otherwise the method returns
        /// without doing anything.
        /// </summary>
        public async Task AddStubLoadingToDetail(PageBarType pageBarType = PageBarType.NavigationBar)
        {
            if (!DeviceService.IsLandscapeTabletMode)
            {
                return;
            }
            // The stub opens as root, so its stack is cleared before the push. It lands on Details
            // unless its page is marked full screen or master.
            await OpenAsync<StubLoadingDetailViewModel>(initCallback: initVm =>
            {
                initVm.PageBar = pageBarType;
            }, asRoot: true);
        }

        public async Task AddStubEmptyToDetail()
        {
            // This delegates with the Empty type and a navigation bar.
            await AddStubEmptyToDetail(StubEmptyDetailTypes.Empty, PageBarType.NavigationBar);
        }

        public async Task AddStubEmptyToDetail(string messageText, string emptyIcon = null, PageBarType pageBarType = PageBarType.NavigationBar)
        {
            if (!DeviceService.IsLandscapeTabletMode)
            {
                return;
            }
            await OpenAsync<StubEmptyDetailViewModel>(initCallback: initVm =>
            {
                // The Manual type is set together with the caller's text and icon.
                initVm.StubEmptyDetailType = StubEmptyDetailTypes.Manual;
                initVm.MessageText = messageText;
                initVm.EmptyIcon = emptyIcon;
                initVm.PageBar = pageBarType;
            }, asRoot: true);
        }

        public async Task AddStubEmptyToDetail(StubEmptyDetailTypes detailType, PageBarType pageBarType = PageBarType.NavigationBar)
        {
            if (!DeviceService.IsLandscapeTabletMode)
            {
                return;
            }
            await OpenAsync<StubEmptyDetailViewModel>(initCallback: initVm =>
            {
                initVm.StubEmptyDetailType = detailType;
                initVm.PageBar = pageBarType;
            }, asRoot: true);
        }

        #region -- IMenuService implementation --
        public void ToggleSidebarMenu()
        {
            // This only flips the provider's flag.
            NavigationProvider.IsDrawerOpened = !NavigationProvider.IsDrawerOpened;
        }

        public void HideSidebarMenu()
        {
            NavigationProvider.IsDrawerOpened = false;
        }

        public bool IsSideBarEnabled
        {
            get => NavigationProvider.IsDrawerEnabled;
            set => NavigationProvider.IsDrawerEnabled = value;
        }

        /// <summary>
        /// This does nothing until OpenMainPage has created MenuViewModel.
        /// </summary>
        public void InvalidateSideBarMenuItem(Type type)
        {
            // notify sidebar menu about page replacing
            MenuViewModel?.InitSidebarMenuItem(type);
        }
        
        public async Task InvalidateSideBarProfile()
        {
            // The profile update is skipped until OpenMainPage has created MenuViewModel.
            if (MenuViewModel != null)
            {
                await MenuViewModel.UpdateProfile();
            }
        }

        public void Clean()
        {
            var transaction = new NavigationTransaction();
            transaction.Clear(NavigationStack.NotDefined);
        }

        public void Clear(NavigationStack stack)
        {
            var transaction = new NavigationTransaction();
            transaction.Clear(stack);
            // The clear executes at once as its own one-action transaction.
            NavigationProvider.Execute(transaction);
        }
        #endregion

        #region -- Protected methods --

        protected Type GetViewModel(MobileModules mobileEntryPoint)
        {
            // Dashboard is the starting value, so the default branch and any module not listed
            // open the dashboard.
            var vmType = typeof(DashboardViewModel);
            switch (mobileEntryPoint)
            {
                case MobileModules.Dashboard:
                    vmType = typeof(DashboardViewModel);
                    break;

                case MobileModules.Task:
                    vmType = typeof(TaskViewsViewModel);
                    break;

                case MobileModules.QuickWalk:
                    vmType = typeof(QuickWalkListViewModel);
                    break;

                case MobileModules.StoreVisit:
                    vmType = typeof(StoreVisitListViewModel);
                    break;

                case MobileModules.Calendar:
                    vmType = typeof(CalendarViewModel);
                    break;
                case MobileModules.KnowledgeBase:
                    vmType = typeof(KbListViewModel);
                    break;

                default:
                    break;
            }

            return vmType;
        }
        
        /// <summary>
        /// Actions are queued in this order: an optional clear of additionalClear, an optional pop
        /// to popToVm's page, then the root clear and push for the new page.
        /// </summary>
        private void OpenPage(ZennoVexPage page, Type popToVm = null, NavigationStack additionalClear = NavigationStack.NotDefined)
        {
            if (!CanPerformNavigation(page.ViewModel))
            {
                return;
            }

            var transaction = new NavigationTransaction();
            if (additionalClear != NavigationStack.NotDefined)
            {
                transaction.Clear(additionalClear);
            }

            if (popToVm != null)
            {
                PreparePopToPageTransaction(popToVm, transaction);
            }

            PrepareOpenPageTransaction(page, transaction);

            // A reused page with no popToVm and no additionalClear produces no actions. In that
            // case nothing is executed and the page keeps showing with its new view model.
            if (transaction.Actions.Any())
            {
                NavigationProvider.Execute(transaction);
            }
        }

        private void PreparePopToPageTransaction(Type popToVm, NavigationTransaction navigationTransaction, bool inclusive = true)
        {
            // The view model type is mapped to its page type and then to a page id. The action
            // gets stack NotDefined, so a later Clear for Main, Master or Details does not drop
            // it.
            navigationTransaction.PopTo(popToVm.GetPageType().GetPageId(), inclusive: inclusive);
        }

        private void PrepareOpenPageTransaction(ZennoVexPage page, NavigationTransaction navigationTransaction)
        {
            // This closes the drawer immediately, before the transaction is executed.
            NavigationProvider.IsDrawerOpened = false;

            NavigationStack navStack;

            // Full screen takes precedence over master: a full-screen master page goes to Main.
            if (page.ViewModel.IsFullScreen)
            {
                navStack = NavigationStack.Main;
            }
            else if (page.IsMaster())
            {
                navStack = NavigationStack.Master;
            }
            else
            {
                navStack = NavigationStack.Details;
            }

            if (!page.ViewModel.IsPageReused)
            {
                if (page.ViewModel.IsRoot)
                {
                    // Root pages clear their own stack first. Clear also drops earlier queued
                    // actions for that stack, such as an additionalClear for the same stack.
                    navigationTransaction.Clear(navStack);
                }

                navigationTransaction.Push(page, navStack);
            }
        }

        private bool CanPerformNavigation(BaseViewModel pageViewModel,  bool allowOfflineExecution = false)
        {
            // The keyboard is hidden on every check, including checks that then refuse navigation.
            Locator.Current.GetService<IKeyboardProvider>()?.HideKeyboard();

            if (UserProfileService.IsSessionExpired())
            {
                return false;
            }

            // Offline navigation is allowed if either the view model or the caller allows it. For
            // example, closing passes allowOfflineExecution true, so even a null sender proceeds.
            if ((Connectivity.NetworkAccess != NetworkAccess.Internet) && !(pageViewModel?.AllowOfflineExecution ?? false) && !allowOfflineExecution)
            {
                // The alert comes from a new ErrorService instance, not from the ErrorService
                // resolved by the locator.
                new ErrorService().BadConnectionErrorAlert();

                return false;
            }

            return true;
        }
        
        private void PageOrientationChanged(object sender, EventArgs e)
        {
            var navigationTransaction = new NavigationTransaction();
            // An orientation change is sent to the provider as a one-action transaction with no
            // specific stack.
            navigationTransaction.Actions.Add(new NavigationAction()
            {
                NavigationStack = NavigationStack.NotDefined,
                NavigationActionType = NavigationActionType.OrientationChanged 
            });
            NavigationProvider.Execute(navigationTransaction);
        }
        #endregion
    }
}
