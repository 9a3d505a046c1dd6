/*
 * Maps the user settings payload, nesting an upload image size, a department and API usage flags
 * in ApiUsageDto. The properties mix nullable and plain types: an absent key leaves a nullable one
 * null but a plain bool false. Only the nullable properties therefore show whether a key was sent.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.UserProfiles
{
    public class UserSettingsDto
    {
        [JsonProperty(PropertyName = "backgroundTimeout")]
        public int? BackgroundTimeout { get; set; }

        [JsonProperty(PropertyName = "foregroundTimeout")]
        public int? ForegroundTimeout { get; set; }

        [JsonProperty(PropertyName = "uploadImageSize")]
        public ImageSizeDto UploadImageSize { get; set; }

        [JsonProperty(PropertyName = "abilityToSetNoDueDateForQuickTasks")]
        public bool? AbilityToSetNoDueDateForQuickTasks { get; set; }

        [JsonProperty(PropertyName = "showActualWorkEffortRequirement")]
        public bool? ShowActualWorkEffortRequirement { get; set; }

        [JsonProperty(PropertyName = "allowTaskFlaggingOnMyWorkViewsPage")]
        public bool? AllowTaskFlaggingOnMyWorkViewsPage { get; set; }

        [JsonProperty(PropertyName = "allowTimeBasedTasks")]
        public bool? AllowTimeBasedTasks { get; set; }

        [JsonProperty(PropertyName = "allowCommentsForTasks")]
        public bool? AllowCommentsForTasks { get; set; }

        [JsonProperty(PropertyName = "allowMultiFilesForTaskRequirements")]
        public bool? AllowMultiFilesForTaskRequirements { get; set; }

        /// <summary>
        /// The C# name differs from the key defaultDepartment; keep the attribute string when
        /// renaming.
        /// </summary>
        [JsonProperty(PropertyName = "defaultDepartment")]
        public DepartmentDto DefaultCorporateDepartment { get; set; }

        /// <summary>
        /// From here down the bools are plain, so an absent key reads as false.
        /// </summary>
        [JsonProperty(PropertyName = "allowMarkNa")]
        public bool AllowMarkNa { get; set; }

        /// <summary>
        /// Read from the key raygun.
        /// </summary>
        [JsonProperty(PropertyName = "raygun")]
        public bool IsRaygunOn { get; set; }

        [JsonProperty(PropertyName = "allowFileReqOptional")]
        public bool AllowFileReqOptional { get; set; }

        [JsonProperty(PropertyName = "allowCompleteBeforeStartDate")]
        public bool AllowCompleteBeforeStartDate { get; set; }

        [JsonProperty(PropertyName = "precheckNotifyTaskReceiversForCriticalTasks")]
        public bool PreCheckNotifyTaskReceiversForCriticalTasks { get; set; }

        /// <summary>
        /// Two separate string ids, each null when absent.
        /// </summary>
        [JsonProperty(PropertyName = "raygunIdiOS")]
        public string RaygunIdiOS { get; set; }

        [JsonProperty(PropertyName = "raygunIdAndroid")]
        public string RaygunIdAndroid { get; set; }

        /// <summary>
        /// DistributionDepartmentsEnabled and RequireDistributedDepartment are separate flags;
        /// nothing here ties one to the other.
        /// </summary>
        [JsonProperty(PropertyName = "distributionDepartmentsEnabled")]
        public bool DistributionDepartmentsEnabled { get; set; }

        [JsonProperty(PropertyName = "requireDistributedDepartment")]
        public bool RequireDistributedDepartment { get; set; }

        [JsonProperty(PropertyName = "requireTaskToBeAssigned")]
        public bool RequireTaskToBeAssigned { get; set; }

        [JsonProperty(PropertyName = "apiUsage")]
        public ApiUsageDto ApiUsage { get; set; }
    }

    /// <summary>
    /// Two properties have no JsonProperty, so their key is the C# name itself; Newtonsoft matches
    /// it case-insensitively when reading and writes it as-is under the default contract resolver.
    /// </summary>
    public class ApiUsageDto
    {
        public CalendarEventAttachmentType CalendarEventAttachmentType { get; set; }

        public SupportTicketAttachmentType SupportTicketAttachmentType { get; set; }

        /// <summary>
        /// Only this property has an explicit camelCase key.
        /// </summary>
        [JsonProperty("showMobileDepartmentDashboards")]
        public bool ShowMobileDepartmentDashboards { get; set; }
    }
}
