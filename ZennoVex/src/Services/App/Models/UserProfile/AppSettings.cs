/*
 * Holds the signed-in user's app-wide settings and applies side effects when they are assigned.
 * Assigning UserSettings pushes its timeouts into the shared UserSession and its upload image size
 * into the image service resolved from Splat's locator. Assigning StartSettings checks the
 * requested start module against the organization's module flags and the user's permissions. If
 * they do not allow it, the start module falls back to Dashboard. Priorities supply the default
 * priority, and notification settings are filtered into distributed-task and quick-task groups.
 */
using System.Collections.Generic;
using System.Linq;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Providers.ImageService;
using ZennoVex.Services.App.Models.UserProfile;
using ZennoVex.Services.App.Models.Tasks;
using ZennoVex.Services.App.Services.UserProfiles;
using ZennoVex.Services.Utilities.Permissions;
using Xamarin.Forms;

namespace ZennoVex.Services.App.Models.UserProfile
{
    public class AppSettings
    {
        /// <summary>
        /// SetUserSettings configures this same instance. Replacing Session later leaves its
        /// timeouts at zero (disabled) until UserSettings is assigned again.
        /// </summary>
        public UserSession Session { get; set; } = new UserSession();

        private UserSettings _userSettings = new UserSettings();
        /// <summary>
        /// Assigning null to UserSettings or StartSettings is ignored, and the previous value
        /// stays.
        /// </summary>
        public UserSettings UserSettings
        {
            get { return _userSettings; }
            set
            {
                SetUserSettings(value);
            }
        }

        private StartSettings _startSettings = new StartSettings();
        public StartSettings StartSettings
        {
            get { return _startSettings; }
            set
            {
                SetStartSettings(value);
            }
        }

        public IList<PriorityDescription> Priorities { get; set; } = new List<PriorityDescription>();
        /// <summary>
        /// The first priority flagged IsDefault wins. With no flagged entry, an empty list or a
        /// null list, the result is Priority.Normal.
        /// </summary>
        public Priority DefaultPriority => Priorities?.FirstOrDefault(v => v.IsDefault)?.Value ?? Priority.Normal;

        public IList<UserNotification> NotificationsSettings { get; set; } = new List<UserNotification>();

        private void SetUserSettings(UserSettings userSettings)
        {
            if (userSettings == null)
            {
                return;
            }

            _userSettings = userSettings;

            // Settings hold minutes and the session counts seconds, so 15 becomes 900. Each call
            // also restarts that timer from now, and 0 disables the check.
            Session.SetBackgroundTimeout(_userSettings.BackgroundTimeout * 60);
            Session.SetForegroundTimeout(_userSettings.ForegroundTimeout * 60);

            // If no image service provider is registered, the scale step is skipped.
            var imageProvider = Locator.Current.GetService<IImageServiceProvider>();
            imageProvider?
                .SetDefaultScaleToSize(userSettings.UploadImageSize.Width, userSettings.UploadImageSize.Height);
        }

        private void SetStartSettings(StartSettings startSettings)
        {
            if (startSettings == null)
            {
                return;
            }

            // The object is kept by reference, so the StartModule fallback below also changes the
            // caller's instance.
            _startSettings = startSettings;

            // Needs the user profile, with its Organization and MobileModulesSettings, already
            // loaded, since the checks below dereference them.
            var permissionService = Locator.Current.GetService<IPermissionService>();
            var userProfileService = Locator.Current.GetService<IUserProfileService>();

            // Each case keeps the module only when the organization flag is on and the listed
            // permission combination holds. Modules without a case are kept unchanged.
            switch (_startSettings.StartModule)
            {
                case MobileModules.Task:
                    // Task needs IsTaskOn, plus UT900 or UT910.
                    if (!userProfileService.Profile.Organization.MobileModulesSettings.IsTaskOn
                        || !(permissionService.HasUT900Permission() || permissionService.HasUT910Permission()))
                    {
                        _startSettings.StartModule = MobileModules.Dashboard;
                    }
                    break;
                case MobileModules.QuickWalk:
                    // QuickWalk needs IsQuickWalksTasksOn, UT810, and P813 or P814.
                    if (!userProfileService.Profile.Organization.MobileModulesSettings.IsQuickWalksTasksOn
                        || !permissionService.HasUT810Permission()
                        || !(permissionService.HasP813Permission() || permissionService.HasP814Permission()))
                    {
                        _startSettings.StartModule = MobileModules.Dashboard;
                    }
                    break;
                case MobileModules.StoreVisit:
                    // StoreVisit needs IsStoreVisitOn and either UT1810 alone, or UT1800 together
                    // with any of P1301, P1302 or P1303.
                    if (!userProfileService.Profile.Organization.MobileModulesSettings.IsStoreVisitOn
                        || !(permissionService.HasUT1810Permission()
                        || (permissionService.HasUT1800Permission()
                        && (permissionService.HasP1301Permission()
                        || permissionService.HasP1302Permission()
                        || permissionService.HasP1303Permission()))))
                    {
                        _startSettings.StartModule = MobileModules.Dashboard;
                    }
                    break;
                case MobileModules.Calendar:
                    // Calendar needs IsCalendarOn, plus UT750 or UT700.
                    if (!userProfileService.Profile.Organization.MobileModulesSettings.IsCalendarOn
                        || !(permissionService.HasUT750Permission()
                        || permissionService.HasUT700Permission()))
                    {
                        _startSettings.StartModule = MobileModules.Dashboard;
                    }
                    break;
                case MobileModules.KnowledgeBase:
                    // KnowledgeBase needs IsKnowledgeBaseOn, plus UT200 or UT300.
                    if (!userProfileService.Profile.Organization.MobileModulesSettings.IsKnowledgeBaseOn
                        || !(permissionService.HasUT200Permission()
                        || permissionService.HasUT300Permission()))
                    {
                        _startSettings.StartModule = MobileModules.Dashboard;
                    }
                    break;
            }
        }

        public IList<UserNotification> GetDistributedTaskNotifications()
        {
            // Because && binds tighter than ||, DistributedTaskDistributed passes only for Owner
            // or Assignee recipients. TaskIsOverdue and DistributedTaskNudge pass for any
            // recipient. Every match must also have an enabled channel.
            return NotificationsSettings.Where(notification =>
                            (notification.NotificationType == NotificationType.DistributedTaskDistributed
                                && notification.NotificationRecipientType == NotificationRecipientType.Owner
                            || notification.NotificationType == NotificationType.DistributedTaskDistributed
                                && notification.NotificationRecipientType == NotificationRecipientType.Assignee
                            || notification.NotificationType == NotificationType.TaskIsOverdue
                            || notification.NotificationType == NotificationType.DistributedTaskNudge) && notification.IsEnable)
                        .ToList();
        }

        public IList<UserNotification> GetQuickTaskNotifications()
        {
            // Keeps enabled QuickTaskCompleted and QuickTaskAssigned entries for any recipient
            // type.
            return NotificationsSettings.Where(notification =>
                            (notification.NotificationType == NotificationType.QuickTaskCompleted
                            || notification.NotificationType == NotificationType.QuickTaskAssigned) && notification.IsEnable)
                        .ToList();
        }

        public IList<PriorityDescription> GetDefaultPriorities(bool includeAll = false)
        {
            // A new list on each call, in Low, Normal, High, Critical order, so callers may modify
            // it. All is appended last when includeAll is true.
            var priorityDescriptions = new List<PriorityDescription>()
            {
                PriorityDescription.Low,
                PriorityDescription.Normal,
                PriorityDescription.High,
                PriorityDescription.Critical,
            };

            if (includeAll)
            {
                priorityDescriptions.Add(PriorityDescription.All);
            }

            return priorityDescriptions;
        }
    }
}
