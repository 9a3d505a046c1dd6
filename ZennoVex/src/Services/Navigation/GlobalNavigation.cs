/*
 * Maps a free-text phrase to a screen in the app's side menu. NavigateByPhrase tests the phrase
 * against localized keyword lists from MultilingualService in a fixed order, and the first group
 * that matches hands off to a handler. Most handlers first check the organization's module switch
 * and the user's permissions. Allowed handlers start a background task that selects the sidebar
 * item through OpenMenuItem and waits. When the phrase also holds a localized create keyword, the
 * task then runs the opened module's create action on the main thread. Services are resolved from
 * the Splat locator on every access rather than held.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Helpers;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Utilities.Multilingual;
using ZennoVex.Services.Utilities.Permissions;
using ZennoVex.ViewModels.Calendar;
using ZennoVex.ViewModels.KnowledgeBase.KbList;
using ZennoVex.ViewModels.Login.SSOLogout;
using ZennoVex.ViewModels.MainPage;
using ZennoVex.ViewModels.News.NewsList;
using ZennoVex.ViewModels.QuickWalks.QuickWalkList;
using ZennoVex.ViewModels.StoreVisits.StoreVisitList;
using ZennoVex.ViewModels.TaskViews;
using ZennoVex.ViewModels.Tickets.TicketsList;
using ZennoVex.ViewModels.UseBy.UseByInspection;
using Splat;
using ZennoVex.ViewModels.BaseViewModels;
using Xamarin.Forms;

namespace ZennoVex.Services.Navigation
{
    public class GlobalNavigation : IGlobalNavigation
    {
        public INavigationService NavigationService => Locator.Current.GetService<INavigationService>();
        public IUserProfileService UserProfileService => Locator.Current.GetService<IUserProfileService>();
        /// <summary>
        /// Lowercased "MobileCreate" values, read once in the constructor. The keyword lists in
        /// NavigateByPhrase are fetched on every call, but this list does not follow a later locale
        /// change.
        /// </summary>
        private List<string> creationPhrases;
        public IPermissionService PermissionService => Locator.Current.GetService<IPermissionService>();
        public IMultilingualService MultilingualService => Locator.Current.GetService<IMultilingualService>();

        /// <summary>
        /// IMultilingualService must be registered in the locator before construction, because the
        /// constructor reads from it.
        /// </summary>
        public GlobalNavigation()
        {
            creationPhrases = MultilingualService.GetPossibleValues("MobileCreate").Select(x => x.ToLower()).ToList();
        }

        /// <summary>
        /// Returns true when the phrase hits a keyword group, even if that group's handler then
        /// skips navigation for a disabled module or a missing permission. Navigation runs on a
        /// background task, so it has not finished when this returns.
        /// </summary>
        public bool NavigateByPhrase(string message)
        {
            var isNavigated = true;
            // Cases are evaluated top to bottom and the first match wins. A phrase holding
            // keywords for two modules goes to the earlier case, so a task keyword beats a ticket
            // keyword.
            switch (message)
            {
                // Handled first so IsMatch, which calls message.Contains, never receives null.
                case null:
                    isNavigated = false;
                    break;
                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileTask")):
                    TaskDetected(message);
                    break;
                // Split matching breaks each keyword on spaces and hyphens, and any single word
                // counts. A value such as "Quick Walk" becomes "quick" and "walk", so "open walk"
                // matches.
                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileQuickWalk"), true):
                    QwDetected(message);
                    break;
                // The event-detail title and the calendar keyword both lead to the same calendar
                // handler.
                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileEventDetailTitle")):
                    CalendarDetected(message);
                    break;
                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileCalendar")):
                    CalendarDetected(message);
                    break;
                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileStoreVisit"), isSplit : true):
                    SvDetected(message);
                    break;
                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileTicket")):
                    TicketDetected(message);
                    break;
                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileSettings")):
                    SettingsDetected(message);
                    break;
                
                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileDashboard")):
                    DashboardDetected(message);
                    break;
                
                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileKnowledgeBase"), true):
                    KbDetected(message);
                    break;
                
                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileNews")):
                    NewsDetected(message);
                    break;

                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileLogOut"), true):
                    LogoutDetected(message);
                    break;

                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileQueued")):
                    DeferredDetected(message);
                    break;

                case var _ when IsMatch(message, MultilingualService.GetPossibleValues("MobileUseBy"), true):
                    UseByDetected(message);
                    break;

                // No group matched, so nothing is started.
                default:
                    isNavigated = false;
                    break;
            }

            return isNavigated;
        }

        /// <summary>
        /// Each value is lowercased but the message is not, so only lowercase text in the message
        /// can match. The test is a substring search, so a message containing "tickets" also
        /// matches a keyword "ticket".
        /// </summary>
        private bool IsMatch(string message, List<string> values, bool isSplit = false)
        {
            if (isSplit)
            {
                values = values.SelectMany(x => x.Split(' ')).SelectMany(x => x.Split('-')).Where(x => !string.IsNullOrEmpty(x)).ToList();
            }
            return values.Select(x => x.ToLower()).Any(message.Contains);
        }

        /// <summary>
        /// True when any create keyword occurs as a substring of the phrase; the same case rule as
        /// IsMatch applies.
        /// </summary>
        private bool CreationDetected(string message)
        {
            return creationPhrases.Select(x => x.ToLower()).Any(message.Contains);
        }

        /// <summary>
        /// Opens use-by inspection only when the organization has the module on and the user may
        /// view it; otherwise the phrase is dropped silently.
        /// </summary>
        private void UseByDetected(string phrase)
        {
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsUseByDateOn &&
                PermissionService.HasUseByViewingPermission())
            {
                Task.Run(async () =>
                {
                    await OpenMenuItem(typeof(UseByInspectionViewModel));
                });
            }
        }

        /// <summary>
        /// The queued-jobs, logout, dashboard and settings handlers run with no module or
        /// permission check.
        /// </summary>
        private void DeferredDetected(string phrase)
        {
            Task.Run(async () =>
            {
                await NavigationService.MenuViewModel.OpenQueuedJobs();
            });
        }

        private void LogoutDetected(string phrase)
        {
            Task.Run(async () =>
            {
                await OpenMenuItem(typeof(SSOLogoutViewModel));
            });
        }

        private void NewsDetected(string phrase)
        {
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsNewsOn &&
                PermissionService.HasNewsViewingPermission())
                Task.Run(async () =>
                {
                    await OpenMenuItem(typeof(NewsListViewModel));
                });
        }
        
        private void KbDetected(string phrase)
        {
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsKnowledgeBaseOn &&
                PermissionService.HasKBaseViewerPermissions())
                Task.Run(async () =>
                {
                    await OpenMenuItem(typeof(KbListViewModel));
                });
        }

        private void DashboardDetected(string phrase)
        {
            Task.Run(async () =>
            {
                await NavigationService.MenuViewModel.OpenDashboard();
            });
        }

        private void SettingsDetected(string phrase)
        {
            Task.Run(async () =>
            {
                await NavigationService.MenuViewModel.OpenSettings();
            });
        }

        /// <summary>
        /// After the tickets list opens, the phrase is checked again for a create keyword. A phrase
        /// matching both the ticket keyword and the create keyword ends on the new-ticket command.
        /// </summary>
        private void TicketDetected(string phrase)
        {
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsTicketsOn &&
                PermissionService.HasTicketViewingPermission())
            {
                Task.Run(async () =>
                {
                    await OpenMenuItem(typeof(TicketsListViewModel));
                    // Acts only if the menu actually switched to the tickets list during the wait;
                    // otherwise the create step is skipped.
                    if (NavigationService.MenuViewModel.ModuleVm is TicketsListViewModel listVm &&
                        CreationDetected(phrase))
                    {
                        // The surrounding task runs on a pool thread, so the command is marshalled
                        // to the UI thread.
                        Device.BeginInvokeOnMainThread(() =>
                        {
                            listVm.CreateNewTicketCommand.Execute(null);
                        });
                    }
                });
            }
        }

        private void SvDetected(string phrase)
        {
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsStoreVisitOn)
            {
                // Allowed with UT1810 alone, or with UT1800 together with any one of P1301, P1302
                // or P1303.
                if ((PermissionService.HasUT1810Permission()) ||
                    (PermissionService.HasUT1800Permission() && (PermissionService.HasP1301Permission() ||
                                                                  PermissionService.HasP1302Permission() ||
                                                                  PermissionService.HasP1303Permission())))
                {
                    Task.Run(async () =>
                    {
                        await OpenMenuItem(typeof(StoreVisitListViewModel));
                        if (NavigationService.MenuViewModel.ModuleVm is StoreVisitListViewModel listVm &&
                            CreationDetected(phrase))
                        {
                            Device.BeginInvokeOnMainThread(() => { listVm.CreateNewSvCommand.Execute(null); });
                        }
                    });
                }
            }
        }

        private void CalendarDetected(string phrase)
        {
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsCalendarOn)
            {
                // Either UT750 or UT700 is enough.
                if ((PermissionService.HasUT750Permission()) ||
                    (PermissionService.HasUT700Permission() ))
                {
                    Task.Run(async () =>
                    {
                        await OpenMenuItem(typeof(CalendarViewModel));
                        if (NavigationService.MenuViewModel.ModuleVm is CalendarViewModel listVm &&
                            CreationDetected(phrase))
                        {
                            Device.BeginInvokeOnMainThread(() => { listVm.CreateNewEvent(); });
                        }
                    });
                }
            }
        }
        private void QwDetected(string phrase)
        {
            // Quick walks need the module switch and UT810, and then either P813 or P814.
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsQuickWalksTasksOn &&
                PermissionService.HasUT810Permission())
            {
                if ((PermissionService.HasP813Permission()) ||
                    (PermissionService.HasP814Permission()))
                {
                    Task.Run(async () =>
                    {
                        await OpenMenuItem(typeof(QuickWalkListViewModel));
                        if (NavigationService.MenuViewModel.ModuleVm is QuickWalkListViewModel listVm &&
                            CreationDetected(phrase))
                        {
                            Device.BeginInvokeOnMainThread(() => { listVm.CreateNewQwCommand.Execute(null); });
                        }    
                    });
                }
            }
        }

        private void TaskDetected(string phrase)
        {
            if (UserProfileService.Profile.Organization.MobileModulesSettings.IsTaskOn)
            {
                // Either UT900 or UT910 is enough.
                if ((PermissionService.HasUT900Permission()) ||
                    (PermissionService.HasUT910Permission()))
                {
                    Task.Run(async () =>
                    {
                        await OpenMenuItem(typeof(TaskViewsViewModel));
                        if (NavigationService.MenuViewModel.ModuleVm is TaskViewsViewModel listVm &&
                            CreationDetected(phrase))
                        {
                            Device.BeginInvokeOnMainThread(() => { listVm.CreateTaskCommand.Execute(null); });
                        }
                    });
                }
            }
        }

        /// <summary>
        /// Selects the first sidebar item whose TargetType equals target and passes it to
        /// SelectMenuCommand. If no item matches, null is passed as is.
        /// </summary>
        private async Task OpenMenuItem(Type target)
        {
            var viewModel = NavigationService.MenuViewModel.SidebarMenuItemList.FirstOrDefault(x => x.TargetType == target);
            NavigationService.MenuViewModel.SelectMenuCommand.Execute(viewModel);
            // Callers read MenuViewModel.ModuleVm right after this returns. This fixed 2.5 s pause
            // gives the selection time to replace the current module before that check.
            await Task.Delay(2500);
        }
    }
}
