/*
 * Drives the side menu: it builds the menu entries from the organization's module switches and the
 * user's permissions, tracks the selected entry and the one before it, and navigates when an entry
 * is chosen. It shows the user's name, email and photo. It keeps a queued jobs entry at the top
 * only while the deferred action count is above zero, and offers a way to leave impersonation. It
 * also handles the back button: off the dashboard it closes the menu or returns to the dashboard,
 * and on the dashboard it needs a second press within three seconds before logging out. Changes to
 * the bound list are posted to the main thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using Xamarin.Forms;
using Acr.UserDialogs;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Providers;
using ZennoVex.Resources;
using ZennoVex.Services.Api.Core;
using ZennoVex.Services.App.Models.App;
using ZennoVex.Services.App.Models.DeferredActions;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Services.DeferredActions;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.App.Subscriptions;
using ZennoVex.Services.Utilities.Multilingual;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Calendar;
using ZennoVex.ViewModels.Dashboard;
using ZennoVex.ViewModels.DeferredActions;
using ZennoVex.ViewModels.KnowledgeBase.KbList;
using ZennoVex.ViewModels.Login.SSOLogout;
using ZennoVex.ViewModels.News.NewsList;
using ZennoVex.ViewModels.QuickWalks.QuickWalkList;
using ZennoVex.ViewModels.StoreVisits.StoreVisitList;
using ZennoVex.ViewModels.TaskViews;
using ZennoVex.ViewModels.Tasks.TaskCreationList;
using ZennoVex.ViewModels.Tickets.TicketsList;
using ZennoVex.ViewModels.UseBy.UseByInspection;
using ZennoVex.ViewModels.Users;
using ToastNotifier = ZennoVex.Providers.ToastNotifier;

// ReSharper disable MethodSupportsCancellation

namespace ZennoVex.ViewModels.MainPage
{
    public class SidebarMenuViewModel : CachingBaseViewModel
    {
        private bool _isOpenMenu;
        private bool _isRequestExitShowing;
        private string _exitImpersonationModeCaption;
        private SidebarMenuItem _selectedMenuItem;
        UserProfile _userProfile;
        SidebarMenuItem _useSettingsMenuItem;
        private bool _isSubscribed;
        /// <summary>
        /// Resolved from the Splat locator on every access.
        /// </summary>
        IMultilingualService MultilingualService => Splat.Locator.Current.GetService<IMultilingualService>();

        private ObservableCollection<SidebarMenuItem> _sidebarMenuItemList = new ObservableCollection<SidebarMenuItem>();
        /// <summary>
        /// InitSidebarMenuItem replaces the whole collection, so the setter raises a change for the
        /// new instance; item edits go through the ObservableCollection itself.
        /// </summary>
        public ObservableCollection<SidebarMenuItem> SidebarMenuItemList
        {
            get => _sidebarMenuItemList;
            set
            {
                _sidebarMenuItemList = value;
                OnPropertyChanged(nameof(SidebarMenuItemList));
            }
        }

        private string _userName = string.Empty;
        public string UserName
        {
            get => _userName;
            set
            {
                _userName = value;
                OnPropertyChanged(nameof(UserName));
            }
        }

        private string _userEmail = string.Empty;
        public string UserEmail
        {
            get => _userEmail;
            set
            {
                _userEmail = value;
                OnPropertyChanged(nameof(UserEmail));
            }
        }

        /// <summary>
        /// Placeholder photo shown until UpdateProfile loads one, and again whenever the profile
        /// has no photo.
        /// </summary>
        private ImageSource _userImage = ImageSource.FromFile("no_account_photo.png");
        public ImageSource UserImage
        {
            get => _userImage;
            set
            {
                _userImage = value;
                OnPropertyChanged(nameof(UserImage));
            }
        }

        /// <summary>
        /// Assigning the current value does nothing, so OpeningChanged fires only on a real open or
        /// close.
        /// </summary>
        public bool IsOpenMenu
        {
            get => _isOpenMenu;
            set
            {
                if (_isOpenMenu == value)
                    return;

                _isOpenMenu = value;

                OnPropertyChanged(nameof(IsOpenMenu));
                OnOpeningChanged();
            }
        }

        public event EventHandler OpeningChanged;

        void OnOpeningChanged()
        {
            OpeningChanged?.Invoke(this, new EventArgs());
        }

        /// <summary>
        /// Guards a flag that is written from the Device.StartTimer callback and from a main-thread
        /// callback, and read in HandleClose.
        /// </summary>
        private readonly object _lockerRequestExitShowing = new object();
        public bool IsRequestExitShowing
        {
            get
            {
                lock (_lockerRequestExitShowing)
                    return _isRequestExitShowing;
            }
            set
            {
                lock (_lockerRequestExitShowing)
                    _isRequestExitShowing = value;
            }
        }

        public string ExitImpersonationModeCaption
        {
            get => _exitImpersonationModeCaption;
            set
            {
                _exitImpersonationModeCaption = value;
                OnPropertyChanged(nameof(ExitImpersonationModeCaption));
            }
        }

        public bool IsImpersonationOn => AccountService.IsImpersonateMode;

        /// <summary>
        /// The setter never stores the value. It runs SelectMenuCommand, which navigates and then
        /// updates the backing field through SetActiveMenu.
        /// </summary>
        public SidebarMenuItem SelectedMenuItem
        {
            get => _selectedMenuItem;
            set
            {
                SelectMenuCommand.Execute(value);
                OnPropertyChanged(nameof(SelectedMenuItem));
            }
        }

        /// <summary>
        /// Written by SetActiveMenu and used by OpenPreviousSelectedMenuItem; null means nothing
        /// earlier was recorded.
        /// </summary>
        public SidebarMenuItem PreviousSelectedMenuItem { get; set; }

        /// <summary>
        /// One shared instance, so the Contains, Remove and Insert calls in
        /// OnDeferredActionsCountChanged match it by reference; only its Title changes.
        /// </summary>
        private readonly SidebarMenuItem _queuedJobsMenuItem = new SidebarMenuItem
        {
            Title = AppStrings.QueuedJobs,
            IconSource = "nav_queue.png",
            TargetType = typeof(DeferredActionsListViewModel),
            ItemAutomationId = "NavigationQueuedJobsCell"
        };

        object _queuedJobsLocker = new object();
        /// <summary>
        /// Each read builds a new LockedCommand; the same holds for the two commands below.
        /// </summary>
        public ICommand OpenSettingsCommand { get { return new Helpers.LockedCommand(OpenSettings); } }

        public ICommand SelectMenuCommand { get { return new Helpers.LockedCommand(SelectMenu); } }

        public ICommand ExitImpersonationCommand
        {
            get
            {
                return new ZennoVex.Helpers.LockedCommand(ExitImpersonation);
            }
        }

        /// <summary>
        /// Unsubscribes from the shared deferred action counter and clears _isSubscribed, so a
        /// later InitSubscribtion can subscribe again.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();

            DeferredActionCountViewModel.Instance.Dispose();
            DeferredActionCountViewModel.Instance.RemoveCountSubscriber(OnDeferredActionsCountChanged);
            _isSubscribed = false;
        }

        /// <summary>
        /// Safe to call repeatedly: once subscribed, further calls return until Dispose resets the
        /// flag.
        /// </summary>
        public void InitSubscribtion()
        {
            if (_isSubscribed)
                return;

            DeferredActionCountViewModel.Instance.Initialize();
            DeferredActionCountViewModel.Instance.AddCountSubscriber(OnDeferredActionsCountChanged);

            _isSubscribed = true;
        }

        /// <summary>
        /// May be called off the UI thread, so all work is posted to the main thread. Example: a
        /// count of 3 sets the title to QueuedJobs + " (3)" and inserts the entry at index 0 if it
        /// is absent; a count of 0 removes it. The title is updated even when the entry is then
        /// removed.
        /// </summary>
        private void OnDeferredActionsCountChanged(int count)
        {
            Device.BeginInvokeOnMainThread(() =>
            {
                _queuedJobsMenuItem.Title = AppStrings.QueuedJobs + $" ({count})";

                if (count <= 0 && SidebarMenuItemList.Contains(_queuedJobsMenuItem))
                    SidebarMenuItemList.Remove(_queuedJobsMenuItem);
                else if (count > 0 && !SidebarMenuItemList.Contains(_queuedJobsMenuItem))
                    SidebarMenuItemList.Insert(0, _queuedJobsMenuItem);
            });
        }

        /// <summary>
        /// Returns without changes when the profile, its organization or the mobile module settings
        /// are missing. Entries come in a fixed order: Dashboard first, then each module whose
        /// switch and permissions allow it, then Settings and Log out last. The queued jobs entry
        /// is not part of the new list, so it only returns on a later count notification above
        /// zero.
        /// </summary>
        public void InitSidebarMenuItem(Type typeForActiveScreen = null)
        {
            if (UserProfileService.Profile?.Organization?.MobileModulesSettings == null)
                return;

            ExitImpersonationModeCaption = AppStrings.ExitImpersonationMode;

            // Not awaited, so the photo may arrive after the menu is built.
            UpdateProfile();

            OnPropertyChanged(nameof(IsImpersonationOn));

            if (typeForActiveScreen == null)
                typeForActiveScreen = typeof(DashboardViewModel);

            // LoadData is started on the thread pool and not awaited.
            Task.Run(LoadData);

            var menuItems = new List<SidebarMenuItem>();

            menuItems.Add(new SidebarMenuItem
            {
                Title = AppStrings.Dashboard,
                IconSource = "nav_dashboard.png",
                TargetType = typeof(DashboardViewModel),
                ItemAutomationId = "NavigationDashboardCell"
            });

            // Tasks needs the task module switch plus either the UT900 or the UT910 permission.
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsTaskOn && (PermissionService.HasUT900Permission() || PermissionService.HasUT910Permission()))
            {
                menuItems.Add(new SidebarMenuItem
                {
                    Title = AppStrings.Tasks,
                    IconSource = "nav_tasks.png",
                    TargetType = typeof(TaskViewsViewModel),
                    ItemAutomationId = "NavigationTasksCell"
                });
            }

            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsTaskOn && (PermissionService.HasAdvancedTaskCreationPermissions() || PermissionService.HasQuickTaskCreatorPermissions()))
            {
                menuItems.Add(new SidebarMenuItem
                {
                    Title = AppStrings.TaskCreation,
                    IconSource = "nav_task_creation.png",
                    TargetType = typeof(TaskCreationListViewModel),
                    ItemAutomationId = "NavigationTasksCreationCell"
                });
            }

            // Quick walks needs UT810 and at least one of P813 or P814.
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsQuickWalksTasksOn && PermissionService.HasUT810Permission() && (PermissionService.HasP813Permission() || PermissionService.HasP814Permission()))
            {
                menuItems.Add(new SidebarMenuItem
                {
                    Title = MultilingualService["MobileQuickWalks"],
                    IconSource = "nav_quickwalks.png",
                    TargetType = typeof(QuickWalkListViewModel),
                    ItemAutomationId = "NavigationQuickWalksCell"
                });
            }

            // Store visits shows with UT1810 alone, or with UT1800 together with any of P1301,
            // P1302 or P1303.
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsStoreVisitOn && (PermissionService.HasUT1810Permission() || (PermissionService.HasUT1800Permission() && (PermissionService.HasP1301Permission() || PermissionService.HasP1302Permission() || PermissionService.HasP1303Permission()))))
            {
                menuItems.Add(new SidebarMenuItem
                {
                    Title = MultilingualService["MobileStoreVisit"],
                    IconSource = "nav_store_visit.png",
                    TargetType = typeof(StoreVisitListViewModel),
                    ItemAutomationId = "NavigationStoreVisitCell"
                });
            }

            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsCalendarOn && (PermissionService.HasUT750Permission() || (PermissionService.HasUT700Permission())))
            {
                menuItems.Add(new SidebarMenuItem
                {
                    Title = MultilingualService["MobileCalendar"],
                    IconSource = "nav_calendar.png",
                    TargetType = typeof(CalendarViewModel),
                    ItemAutomationId = "NavigationCalendarCell"
                });
            }

            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsKnowledgeBaseOn && PermissionService.HasKBaseViewerPermissions())
            {
                menuItems.Add(new SidebarMenuItem
                {
                    Title = AppStrings.KnowledgeBase,
                    IconSource = "nav_knowledge_base.png",
                    TargetType = typeof(KbListViewModel),
                    ItemAutomationId = "NavigationKnowledgeBaseCell"
                });
            }

            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsNewsOn && PermissionService.HasNewsViewingPermission())
            {
                menuItems.Add(new SidebarMenuItem
                {
                    Title = AppStrings.News,
                    IconSource = "nav_news.png",
                    TargetType = typeof(NewsListViewModel),
                    ItemAutomationId = "NavigationNewsCell"
                });
            }

            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsUseByDateOn && PermissionService.HasUseByViewingPermission())
            {
                menuItems.Add(new SidebarMenuItem
                {
                    Title = AppStrings.UseByDate,
                    IconSource = "nav_use_by.png",
                    TargetType = typeof(UseByInspectionViewModel),
                    ItemAutomationId = "NavigationUseByCell"
                });
            }

            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsTicketsOn && PermissionService.HasTicketViewingPermission())
            {
                menuItems.Add(new SidebarMenuItem
                {
                    Title = AppStrings.Tickets,
                    IconSource = "nav_tickets.png",
                    TargetType = typeof(TicketsListViewModel),
                    ItemAutomationId = "NavigationTicketCell"
                });
            }

            _useSettingsMenuItem = new SidebarMenuItem
            {
                Title = MultilingualService["MobileSettings"],
                IconSource = "nav_settings.png",
                TargetType = typeof(UserSettingsViewModel),
                ItemAutomationId = "NavigationSettingsCell"
            };

            menuItems.Add(_useSettingsMenuItem);

            // Targets SSOLogoutViewModel, but SelectMenu catches this type and calls
            // AccountService.Logout instead of navigating.
            menuItems.Add(new SidebarMenuItem
            {
                Title = MultilingualService["MobileLogOut"],
                IconSource = "nav_logout.png",
                TargetType = typeof(SSOLogoutViewModel),
                ItemAutomationId = "NavigationLogoutCell"
            });

            // SetActiveMenu runs after the list is replaced, so its lookup searches the new
            // entries.
            Device.BeginInvokeOnMainThread(() =>
            {
                SidebarMenuItemList = new ObservableCollection<SidebarMenuItem>(menuItems);
                SetActiveMenu(typeForActiveScreen);
            });
        }

        /// <summary>
        /// Does nothing when the entry is absent; the same holds for the dashboard and queued jobs
        /// helpers below.
        /// </summary>
        public async Task OpenSettings()
        {
            var settingsModel = SidebarMenuItemList.FirstOrDefault(x => x.TargetType == typeof(UserSettingsViewModel));
            if (settingsModel != null)
                await SelectMenu(settingsModel);
        }

        public async Task OpenDashboard()
        {
            var dashboardMenu = SidebarMenuItemList.FirstOrDefault(x => x.TargetType == typeof(DashboardViewModel));
            if (dashboardMenu != null)
                await SelectMenu(dashboardMenu);
        }

        public async Task OpenQueuedJobs()
        {
            var actionQueueMenu = SidebarMenuItemList.FirstOrDefault(x => x.TargetType == typeof(DeferredActionsListViewModel));
            if (actionQueueMenu != null)
                await SelectMenu(actionQueueMenu);
        }

        /// <summary>
        /// If no previous entry was recorded, SelectMenu gets null and returns.
        /// </summary>
        public async Task OpenPreviousSelectedMenuItem()
        {
            await SelectMenu(PreviousSelectedMenuItem);
        }

        /// <summary>
        /// A null profile leaves the last shown name, email and photo in place. The photo is loaded
        /// with the profile Id converted through ToNullableLong.
        /// </summary>
        public async Task UpdateProfile()
        {
            _userProfile = Splat.Locator.Current.GetService<IUserProfileService>().Profile;
            if (_userProfile != null)
            {
                UserName = _userProfile.Name;
                UserEmail = _userProfile.Email;

                var picture = new Providers.Picture.Picture();
                if (_userProfile.Photo != null)
                {
                    UserImage = await picture.GetUserProfilePicture(_userProfile.Id.ToNullableLong(), _userProfile.Photo);
                }
                else
                {
                    UserImage = ImageSource.FromFile("no_account_photo.png");
                }
            }
        }

        /// <summary>
        /// Ignores anything that is not a SidebarMenuItem. It invalidates deferred action listeners
        /// and hides the menu before it logs out or navigates.
        /// </summary>
        private async Task SelectMenu(object param)
        {
            var menuItem = param as SidebarMenuItem;
            if (menuItem == null)
                return;
            var deferredActionService = Splat.Locator.Current.GetService<IDeferredActionService>();
            deferredActionService.InvalidateListeners();
            NavigationService.HideSidebarMenu();
            if (menuItem.TargetType == typeof(SSOLogoutViewModel))
            {
                await AccountService.Logout(ApiError.None);
            }
            else
            {
                Device.BeginInvokeOnMainThread(async () =>
                {
                    // Choosing the already selected entry skips navigation but still clears API
                    // states and marks the entry active. Other entries wait 250 ms before the
                    // target opens.
                    if (this.SelectedMenuItem != menuItem)
                    {
                        await Task.Delay(250);
                        var moduleVm = await NavigationService.OpenAsync(menuItem.TargetType);
                        ModuleVm = moduleVm;
                    }

                    // Clears the API states of the module view model from the latest navigation,
                    // which may be an earlier one when navigation was skipped.
                    ModuleVm?.AggregatedApiStateChangeListener?.ClearApiStates();
                    SetActiveMenu(menuItem.TargetType);
                });
            }
        }

        public BaseViewModel ModuleVm { get; set; }

        /// <summary>
        /// The loader flags are reset in finally whether the user confirms, cancels or an exception
        /// is thrown.
        /// </summary>
        async Task ExitImpersonation()
        {
            try
            {
                IsLoading = true;
                BaseViewModel.IsShadowLoader = true;
                if (await UserDialogs.Instance.ConfirmAsync(AppStrings.ImpersonateExitConfirmationMessage, AppStrings.Warning, AppStrings.Yes, AppStrings.Cancel))
                {
                    NavigationService.ToggleSidebarMenu();
                    await AccountService.FinishImpersonation();
                }
            }
            finally
            {
                IsLoading = false;
                BaseViewModel.IsShadowLoader = false;
            }
        }

        /// <summary>
        /// Records the previous entry unless the current one is queued jobs, so going back returns
        /// to the last module. Matching is by type FullName; with no match the selection becomes
        /// null. It writes the backing field directly, so no navigation is triggered.
        /// </summary>
        public void SetActiveMenu(Type pageType)
        {
            if (SelectedMenuItem == null || SelectedMenuItem.TargetType != typeof(DeferredActionsListViewModel))
                PreviousSelectedMenuItem = SelectedMenuItem;

            _selectedMenuItem = SidebarMenuItemList.FirstOrDefault(item => item.TargetType.FullName == pageType.FullName);

            OnPropertyChanged(nameof(SelectedMenuItem));
        }

        public Type GetActiveMenu()
        {
            return SelectedMenuItem?.TargetType;
        }

        /// <summary>
        /// Returns false only when the second press logs out. Example: on the dashboard, the first
        /// press shows a toast and sets the flag; a second press within 3 seconds logs out. Off the
        /// dashboard, an open menu is closed first; otherwise the dashboard is opened.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            if (GetActiveMenu() != typeof(DashboardViewModel))
            {
                if (IsOpenMenu)
                {
                    IsOpenMenu = false;
                    return true;
                }

                Device.BeginInvokeOnMainThread(async () => await NavigationService.OpenAsync<DashboardViewModel>());
                return true;
            }

            if (IsRequestExitShowing)
            {
                await AccountService.Logout(ApiError.None);
                return false;
            }

            // Returning false makes the timer fire once, so the flag is reset 3 seconds after
            // this press.
            Device.StartTimer(TimeSpan.FromSeconds(3), () =>
            {
                IsRequestExitShowing = false;
                return false;
            });

            // The flag is set on the main thread together with the toast.
            Device.BeginInvokeOnMainThread(() =>
            {
                AppStrings.PressOnceMoreExit.ToToast(ToastNotifier.ToastType.Info);
                IsRequestExitShowing = true;
            });

            return true;
        }
    }
}
