/*
 * Per-user settings delivered with the profile: session timeouts, upload image size, task
 * behaviour flags and per-platform Raygun identifiers. It also holds small nested types for API
 * usage options, image size and time zone.
 */
using ZennoVex.Services.Api.Models.UserProfiles;
using ZennoVex.Services.App.Models.Common;
using Xamarin.Forms;

namespace ZennoVex.Services.App.Models.UserProfile
{
    public class UserSettings
    {
        /// <summary>
        /// Minutes. AppSettings multiplies them by 60 before passing them to UserSession, and 0
        /// disables that timeout.
        /// </summary>
        public long BackgroundTimeout { get; set; }
        public long ForegroundTimeout { get; set; }

        /// <summary>
        /// When these settings are assigned, AppSettings passes Width and Height to the image
        /// service as the default scale size.
        /// </summary>
        public ImageSize UploadImageSize { get; set; }

        public bool AbilityToSetNoDueDateForQuickTasks { get; set; }
        public bool ShowActualWorkEffortRequirement { get; set; }
        public bool AllowTaskFlaggingOnMyWorkViewsPage { get; set; }
        public bool AllowTimeBasedTasks { get; set; }
        public bool AllowCommentsForTasks { get; set; }
        public bool AllowMultiFilesForTaskRequirements { get; set; }
        public CorporateDepartment DefaultCorporateDepartment { get; set; }
        public bool AllowMarkNa { get; set; }
        public bool AllowFileReqOptional { get; set; }
        public bool AllowCompleteBeforeStartDate { get; set; }
        public bool PreCheckNotifyTaskReceiversForCriticalTasks { get; set; }
        public string RaygunIdiOS { get; set; }
        public string RaygunIdAndroid { get; set; }

        /// <summary>
        /// iOS gets the iOS id. Every other runtime platform, not only Android, gets the Android
        /// id.
        /// </summary>
        public string RaygunId =>
            Device.RuntimePlatform == Device.iOS
                ? RaygunIdiOS
                : RaygunIdAndroid;

        public bool IsRaygunOn { get; set; }
        public bool DistributionDepartmentsEnabled { get; set; }
        public bool RequireDistributedDepartment { get; set; }
        public bool RequireTaskToBeAssigned { get; set; }

        public ApiUsage ApiUsage { get; set; }
    }

    public class ApiUsage
    {
        public CalendarEventAttachmentType CalendarEventAttachmentType { get; set; }
        public SupportTicketAttachmentType SupportTicketAttachmentType { get; set; }
        public bool ShowMobileDepartmentDashboards { get; set; }
    }

    public class ImageSize
    {
        public int Height { get; set; }
        public int Width { get; set; }
    }

    /// <summary>
    /// Equality follows Id, as in the other Entity types.
    /// </summary>
    public class UserTimeZone : Entity
    {
        public string Name { get; set; }
    }
}
