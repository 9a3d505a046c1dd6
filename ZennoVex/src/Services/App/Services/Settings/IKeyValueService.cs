/*
 * Declares a typed key-value settings store, a per-user variant that adds Initialize, and two
 * internal classes holding key names and key patterns as string constants. Values are written and
 * read generically by name through Insert, Get and GetOrCreate, and removed singly or all at once.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ZennoVex.Services.App.Models.Settings;
using ZennoVex.Services.App.Subscriptions;

namespace ZennoVex.Services.App.Services.Settings
{
    public interface IKeyValueService : INetworkingService, IApiStateHolder, ISender<OnApiStateChangedDelegate>,
        ISynchronizationService, ISender<IDataChangeListener>
    {

        Task DeleteAll();

        Task Delete(string paramName);

        /// <summary>
        /// Generic in T for both writing and reading, so the type a caller reads back with
        /// Get&lt;T&gt; is chosen at the call and is not recorded by this signature.
        /// </summary>
        Task Insert<T>(string paramName, T paramValue);

        Task<T> Get<T>(string paramName);

        /// <summary>
        /// The new() constraint requires T to have a public parameterless constructor, which lets
        /// an implementation create a fresh T.
        /// </summary>
        Task<T> GetOrCreate<T>(string paramName) where T : new();
        
        /// <summary>
        /// Marked obsolete, so every call is flagged with a warning at build time; it is also the
        /// only member here that takes a user id.
        /// </summary>
        [System.Obsolete]
        Task<IList<KeyValue>> GetAll(string userId);
    }

    /// <summary>
    /// Adds Initialize, taking a user id, to the full IKeyValueService contract.
    /// </summary>
    public interface IUserKeyValueService : IKeyValueService
    {  
        Task Initialize(string userId);
    }
    
    /// <summary>
    /// Internal, so these constants are accessible only inside their own assembly or its friend
    /// assemblies; both classes hold nothing but constants.
    /// </summary>
    internal static class AppSettingsKeys
    {
        /// <summary>
        /// A composite format string with two placeholders: string.Format with "a" and "b" gives
        /// drop_user_realm_for_version_a_b.
        /// </summary>
        public const string DropUserRealmForVersionPattern = "drop_user_realm_for_version_{0}_{1}";
        public const string LastUsedReceiveNotificationKey = "last_used_receive_notification";
    }

    internal static class UserSettingsKeys
    {
        public const string StoreVisitDataLastUpdateDateKey = "STORE_VISIT_DATA_LAST_UPDATE_DATE";
        public const string TaskCategoriesLastUpdateDateKey = "TASK_CATEGORIES_LAST_UPDATE_DATE";
        public const string UsersLastUpdateDateKey = "USERS_SYNC_LAST_UPDATE_DATE";
        public const string LocationsLastUpdateDateKey = "LOCATIONS_SYNC_LAST_UPDATE_DATE";
        public const string RolesLastUpdateDateKey = "ROLES_SYNC_LAST_UPDATE_DATE";
        public const string DepartmentsLastUpdateDateKey = "DEPARTMENTS_LAST_UPDATE_DATE";
        public const string StoreVisitFiltersKey = "STORE_VISIT_FILTERS";
        public const string StoreVisitAllFiltersKey = "STORE_VISIT_ALL_FILTERS";
        public const string PermissionsKey = "access_permissions";
        public const string NotificationPeremissionsKey = "notification_permissiosns";
        public const string SystemNotificationAlertStateKey = "system_notification_alert_state";
        public const string IsReceiveNotificationsKey = "is_receive_notifications";
        public const string TasksCustomFormTypes = "TASKS_CUSTOM_FORM_TYPES";
        
        public const string TasksCustomFormTypesLastUpdateDateKey = "TASKS_CUSTOM_FORM_TYPES_UPDATE_DATE";
        
        public const string UserSettingsInitialized = "USER_SETTINGS_INITIALIZED";

        public const string StoreVisitDataLastLocaleKey = "STORE_VISIT_DATA_LAST_LOCALE";

        public const string UserGroupsLastUpdateDateKey = "USER_GROUPS_LAST_UPDATE_DATE";

        public const string CustomFormColoring = "CUSTOM_FORM_COLORING";

        /// <summary>
        /// Both reset patterns put their two arguments first: filled with "x" and "y", this one
        /// gives x_y_USER_SETTINGS_RESETED and the next gives x_y_USER_SETTINGS_RESETED_FOR_API.
        /// </summary>
        public const string UserSettingsResetedPattern = "{0}_{1}_USER_SETTINGS_RESETED";

        public const string UserSettingsResetedForApiPattern = "{0}_{1}_USER_SETTINGS_RESETED_FOR_API";
        public const string StoreVisitDataLastLoginLocationKey = "STORE_VISIT_DATA_LAST_LOGIN_LOCATION";
        public const string QuickWalkDisplayOptionsKey = "QUICK_WALK_DISPLAY_OPTIONS";
        public const string RolesLastLocaleKey = "ROLES_LAST_LOCALE";
        public const string LocationsLastLocaleKey = "LOCATIONS_LAST_LOCALE";

        public const string TaskViewDisplayOptionsKey = "TASK_VIEW_DISPLAY_OPTIONS";
        public const string DashboardDisplayOptionsKey = "DASHBOARD_DISPLAY_OPTIONS";
        public const string CalendarDisplayOptionsKey = "CALENDAR_DISPLAY_OPTIONS";
        public const string AdvancedTaskListDisplayOptionsKey = "ADVANCED_TASK_LIST_DISPLAY_OPTIONS";
        public const string RecurringTaskListDisplayOptionsKey = "RECURRING_TASK_LIST_DISPLAY_OPTIONS";
        public const string QuickTaskListDisplayOptionsKey = "QUICK_TASK_LIST_DISPLAY_OPTIONS";

        public const string DistributionDepartmentsLastUpdateKey = "DISTRIBUTION_DEPARTMENTS_LAST_UPDATE_DATE";
        
        public const string NewsDisplayOptionsKey = "NEWS_DISPLAY_OPTIONS_KEY";
    }
}
