/*
 * Backs the latest-activity list. LoadData fetches activity items from the dashboard service and
 * swaps them into ActivitySource on the main thread. Tapping an item marks it read on the server
 * and then routes it by ActivityType to the matching detail screen. IsLoading is shared between
 * loading and opening, so taps are ignored while either is running. On a landscape tablet,
 * UpdateSplitPage opens the first item in the detail pane, or shows an empty stub when the list is
 * empty, and a toolbar menu with a mark-all-read action appears only when the server's web app
 * version is at least 2.11.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using Splat;
using Syncfusion.ListView.XForms;
using ZennoVex.Behaviors;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Models.ActivityFeed;
using ZennoVex.Models.Tasks.CorporateTasks;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.Dashboards;
using ZennoVex.Services.App.Services.Tasks;
using ZennoVex.Services.Utilities.Device;
using ZennoVex.ViewModels.BaseViewModels;
using ZennoVex.ViewModels.Calendar.EventDetail;
using ZennoVex.ViewModels.KnowledgeBase.KbArticleDetail;
using ZennoVex.ViewModels.MainPage;
using ZennoVex.ViewModels.MainPage.StubPages;
using ZennoVex.ViewModels.Tasks.CorporateTasks.CorporateTaskDetail;
using ZennoVex.ViewModels.Tasks.CreateEdit;
using ZennoVex.ViewModels.Tasks.DistributedTasks.DistributedTaskDetail;

namespace ZennoVex.ViewModels.ActivityFeed
{
    public class ActivityFeedViewModel : BaseViewModel
    {
        /// <summary>
        /// Holds the item most recently opened through OpenActivity.
        /// </summary>
        ActivityFeedItemVm _selectedItem;

        /// <summary>
        /// Minimum web app version, parsed with System.Version, at which the toolbar's server
        /// actions are offered.
        /// </summary>
        public const string ServerActionsAvailable = "2.11";

        ObservableCollection<ActivityFeedItemVm> _activitySource = new ObservableCollection<ActivityFeedItemVm>();
        /// <summary>
        /// The setter replaces the whole collection and raises a change notification, which
        /// LoadData relies on when it installs a new list.
        /// </summary>
        public ObservableCollection<ActivityFeedItemVm> ActivitySource
        {
            get => _activitySource;
            set
            {
                _activitySource = value;
                OnPropertyChanged(nameof(ActivitySource));
            }
        }

        public ActivityFeedItemVm SelectedItem
        {
            get => _selectedItem;
            set
            {
                _selectedItem = value;
                OnPropertyChanged(nameof(SelectedItem));
            }
        }

        /// <summary>
        /// Wraps OpenActivity in a LockedCommand; the property builds a new command on each read.
        /// </summary>
        public ICommand OpenActivityCommand => new LockedCommand(OpenActivity);

        /// <summary>
        /// Both services are looked up from the Splat locator on each access rather than stored.
        /// </summary>
        IDashboardService DashboardService => Splat.Locator.Current.GetService<IDashboardService>();

        ICorporateTaskService CorporateTaskService => Splat.Locator.Current.GetService<ICorporateTaskService>();

        public ActivityFeedViewModel()
        {
            BarTitle = Resources.AppStrings.LatestActivity;
        }

        /// <summary>
        /// Puts a loading stub into the detail area on the main thread while the feed is fetched.
        /// </summary>
        public override void Initialize(object navigationData = null)
        {
            base.Initialize(navigationData);

            Xamarin.Forms.Device.BeginInvokeOnMainThread(() =>
            {
                NavigationService.AddStubLoadingToDetail(PageBarType.NavigationBar);
            });
        }

        public override Task SetupToolBar()
        {
            // Cleared first so repeated setup never stacks buttons; on older servers the toolbar
            // stays empty.
            ToolbarItems.Clear();

            if (!IsServerActionsAvailable())
                return Task.CompletedTask;

            var moreButton = new ToolbarButtonItem
            {
                Source = "bar_icon_menu.png",
                ItemAutomationId = "ToolbarButtonItemMore",
                ItemAutomationName = Resources.AppStrings.More,
            };

            moreButton.OnTap += ShowActions;

            ToolbarItems.Add(moreButton);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Versions compare numerically per component, so 2.9 is below 2.11 and yields false, while
        /// 2.11 or 2.12.1 yields true. A missing or unparsable WebAppVersion throws, is tracked and
        /// counts as unavailable.
        /// </summary>
        private bool IsServerActionsAvailable()
        {
            try
            {
                var currentVersion = new Version(ServerActionsAvailable);
                var webAppVersion = new Version(AccountService.WebAppVersion);

                return webAppVersion.CompareTo(currentVersion) >= 0;
            }
            catch(Exception e)
            {
                e.TrackError();
                return false;
            }
        }

        /// <summary>
        /// Builds a one-option action sheet in which MarkAllAsRead is the only action offered.
        /// </summary>
        async void ShowActions()
        {
            var options = new List<string> { Resources.AppStrings.MarkAllAsRead };

            // Cancelling yields a value that is not MarkAllAsRead, so HandleActionSheet does
            // nothing for it.
            var action = await Acr.UserDialogs
                                  .UserDialogs
                                  .Instance
                                  .ActionSheetAsync(Resources.AppStrings.ActivityFeedOptions,
                                                    Resources.AppStrings.Cancel,
                                                    null,
                                                    null,
                                                    options.ToArray());

            await HandleActionSheet(action);
        }

        async Task HandleActionSheet(string action)
        {
            if (action == Resources.AppStrings.MarkAllAsRead)
            {
                var isConfirmed = await Acr.UserDialogs
                                           .UserDialogs
                                           .Instance
                                           .ConfirmAsync(Resources.AppStrings.AreYouSureMarkAllAsRead,
                                                         Resources.AppStrings.AreYouSure,
                                                         Resources.AppStrings.Ok,
                                                         Resources.AppStrings.Cancel);

                if (isConfirmed)
                {
                    // The result of MarkAllRead decides whether the feed is reloaded to show the
                    // new read states.
                    var isReloadNeeded = await DashboardService.MarkAllRead();
                    if (isReloadNeeded)
                    {
                        await LoadData();
                    }
                }
            }
        }

        /// <summary>
        /// Closes this page and reports true once the close has completed.
        /// </summary>
        public override async Task<bool> HandleClose()
        {
            await NavigationService.CloseAsync(this, true);
            return true;
        }

        /// <summary>
        /// Runs the base load first, then sets IsLoading so taps and split-page updates wait for
        /// the new data.
        /// </summary>
        public override async Task LoadData()
        {
            await base.LoadData();

            try
            {
                IsLoading = true;

                var items = await DashboardService.LoadActivityItems();

                // The collection is touched only on the main thread. IsLoading is cleared before
                // UpdateSplitPage because that method returns early while loading.
                Xamarin.Forms.Device.BeginInvokeOnMainThread(async () =>
                {
                    ActivitySource.Clear();

                    // A null result leaves the cleared list in place, so IsDataAvailable becomes
                    // false.
                    if (items != null)
                    {
                        ActivitySource = new ObservableCollection<ActivityFeedItemVm>(items);
                    }

                    IsDataAvailable = ActivitySource.Count > 0;
                    IsLoading = false;
                    await UpdateSplitPage();
                });
            }
            catch (Exception e)
            {
                // Load failures are tracked, and loading is cleared so the list is not left
                // locked.
                e.TrackError();
                IsLoading = false;
            }
        }

        async Task OpenActivity(object param)
        {
            // Ignores taps while loading or while another item is being opened, since this method
            // sets IsLoading itself.
            if (IsLoading)
                return;

            try
            {
                // A list tap passes ItemTappedEventArgs, while UpdateSplitPage passes the item
                // itself; any other input ends at the null check.
                var itemTappedArgs = param as ItemTappedEventArgs;
                ActivityFeedItemVm activityItem;

                if (itemTappedArgs != null)
                {
                    activityItem = (ActivityFeedItemVm)itemTappedArgs?.ItemData;
                }
                else
                {
                    activityItem = param as ActivityFeedItemVm;
                }

                if (activityItem == null)
                    return;

                IsLoading = true;
                SelectedItem = activityItem;

                // Unread items are marked read on the server after a 500 ms pause. If the server
                // refuses, the method returns without navigating, and finally still clears
                // IsLoading.
                if (!activityItem.IsRead)
                {
                    await Task.Delay(500);

                    var result = await DashboardService.MarkAsReadActivity(activityItem.Id);
                    if (result)
                    {
                        // The local item is flagged too, so the list shows the read state without
                        // a reload.
                        activityItem.IsRead = true;
                    }
                    else
                    {
                        return;
                    }
                }

                // Quick-task activities open the distributed task detail, the corporate quick-task
                // reopen opens the corporate detail, and types with no case do nothing.
                switch (activityItem.ActivityType)
                {
                    case ActivityTypes.QuickTaskAssigned:
                    case ActivityTypes.QuickTaskCompleted:
                    case ActivityTypes.QuickTaskCommentPosted:
                    case ActivityTypes.QuickTaskReopened:
                        await OpenQuickTask(activityItem.ActivityId);
                        break;
                    
                    case ActivityTypes.CorporateQuickTaskReopened:
                        await OpenTeamTask(activityItem.ActivityId);
                        break;
                    
                    case ActivityTypes.TaskIsOverdue:
                    case ActivityTypes.CorporateTaskReopened:
                    case ActivityTypes.TaskDistributedOwner:
                    case ActivityTypes.TaskDistributionFailed:
                        await OpenCorporateTask(activityItem.ActivityId);
                        break;
                    
                    case ActivityTypes.NudgeReceivers:
                    case ActivityTypes.DistributedTaskReopened:
                    case ActivityTypes.TaskDistributedReceiver:
                    case ActivityTypes.DistributedTaskAssigned:
                    case ActivityTypes.DistributedTaskCommentPosted:
                        await OpenDistributedTask(activityItem.ActivityId);
                        break;

                    // Calendar events pass the whole item, and OpenEventTask converts its
                    // ActivityId to text.
                    case ActivityTypes.CalendarEventCreated:
                        await OpenEventTask(activityItem);
                        break;
                    
                    case ActivityTypes.ArticleCreated:
                    case ActivityTypes.ArticleEdited:
                        await OpenArticle(activityItem.ActivityId);
                        break;
                    
                    case ActivityTypes.DocumentCreated:
                    case ActivityTypes.DocumentEdited:
                        await OpenDocument(activityItem.ActivityId);
                        break;
                    
                    case ActivityTypes.NewsArticleCreated:
                    case ActivityTypes.NewsArticleEdited:
                    case ActivityTypes.EmbeddedLink:
                        await OpenNewsArticle(activityItem.ActivityId);
                        break;
                }
            }
            finally
            {
                // Cleared on every exit path, including failures and unhandled types, so the list
                // never stays locked.
                IsLoading = false;
            }
        }

        /// <summary>
        /// Synchronizes the task by its id as a string, maps it to CorporateTaskVm and opens the
        /// create screen modally with the task type toggle shown.
        /// </summary>
        private async Task OpenPreDistributedTaskCreation(long taskId)
        {
            var distributedTasks = await CorporateTaskService.SynchronizeAsync(taskId.ToString());
            await NavigationService.OpenModalAsync<CreateTaskViewModel>(Mapper.Map<CorporateTask, CorporateTaskVm>(distributedTasks), (initVm) =>
            {
                initVm.CanSeeTaskTypeToggle = true;
                initVm.BackPageTitle = Resources.AppStrings.LatestActivity;
                initVm.PageBar = PageBarType.NavigationBar;
            });
        }

        /// <summary>
        /// Each opener navigates by id and sets BackPageTitle to the LatestActivity string.
        /// </summary>
        async Task OpenQuickTask(long taskId)
        {
            await NavigationService.OpenAsync<DistributedTaskDetailViewModel>(taskId, (vmInit) =>
            {
                vmInit.BackPageTitle = Resources.AppStrings.LatestActivity;
            });
        }

        async Task OpenTeamTask(long taskId)
        {
            await NavigationService.OpenAsync<CorporateTaskDetailViewModel>(taskId, (vmInit) =>
            {
                vmInit.BackPageTitle = Resources.AppStrings.LatestActivity;
            });
        }

        async Task OpenCorporateTask(long taskId)
        {
            await NavigationService.OpenAsync<CorporateTaskDetailViewModel>(taskId, (vmInit) =>
            {
                vmInit.BackPageTitle = Resources.AppStrings.LatestActivity;
            });
        }

        async Task OpenDistributedTask(long taskId)
        {
            await NavigationService.OpenAsync<DistributedTaskDetailViewModel>(taskId, (vmInit) =>
            {
                vmInit.BackPageTitle = Resources.AppStrings.LatestActivity;
            });
        }

        /// <summary>
        /// Unlike the other openers, the event detail receives the id as a string.
        /// </summary>
        async Task OpenEventTask(ActivityFeedItemVm activityFeedItem)
        {
            await NavigationService.OpenAsync<EventDetailViewModel>(activityFeedItem.ActivityId.ToString(), (vmInit) =>
            {
                vmInit.BackPageTitle = Resources.AppStrings.LatestActivity;
            });
        }

        async Task OpenArticle(long articleId)
        {
            await NavigationService.OpenAsync<KbArticleDetailViewModel>(articleId, (vmInit) =>
            {
                vmInit.BackPageTitle = Resources.AppStrings.LatestActivity;
            });
        }

        /// <summary>
        /// Documents and news reuse the article detail view model and are told apart by
        /// DetailTypeView; news also opens with IsRead already set.
        /// </summary>
        async Task OpenDocument(long id)
        {
            await NavigationService.OpenAsync<KbArticleDetailViewModel>(id, (vmInit) =>
            {
                vmInit.DetailTypeView = KbArticleDetailViewModel.DetailType.Document;
                vmInit.BackPageTitle = Resources.AppStrings.LatestActivity;
            });
        }

        async Task OpenNewsArticle(long articleId)
        {
            await NavigationService.OpenAsync<KbArticleDetailViewModel>(articleId, (vmInit) =>
            {
                vmInit.IsRead = true;
                vmInit.BackPageTitle = Resources.AppStrings.LatestActivity;
                vmInit.DetailTypeView = KbArticleDetailViewModel.DetailType.News;                
            });
        }

        /// <summary>
        /// Only a switch into landscape tablet mode refreshes the detail pane; rotating out leaves
        /// it as it is.
        /// </summary>
        public override async void OrientationChanged()
        {
            base.OrientationChanged();

            if (DeviceService.IsLandscapeTabletMode)
            {
                await UpdateSplitPage();
            }
        }

        /// <summary>
        /// Opening the first item through OpenActivity also marks it read if it was unread,
        /// including the 500 ms pause. The method is skipped while loading, which is why LoadData
        /// clears IsLoading first.
        /// </summary>
        public async Task UpdateSplitPage()
        {
            if (IsLoading)
                return;

            if (!DeviceService.IsLandscapeTabletMode)
                return;

            var firstItem = ActivitySource.FirstOrDefault();

            if (firstItem != null)
            {
                await OpenActivity(firstItem);
            }
            else
            {
                // An empty feed shows the empty stub instead of a detail page.
                await NavigationService.AddStubEmptyToDetail(StubEmptyDetailTypes.Empty);
            }
        }
    }
}
