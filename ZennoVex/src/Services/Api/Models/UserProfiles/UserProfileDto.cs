/*
 * Plain Newtonsoft.Json data-transfer classes for the user profile API, with no logic beyond
 * property storage. Each property is bound to its camelCase JSON key through JsonProperty, so the
 * key, not the C# name, decides what is read and written; several keys differ from their property
 * names, such as "tickets" to IsTicketsOn and "mobileEntry" to StartModule. UserProfileDto extends
 * UserDto and nests LanguageDto and UserProfileOrganizationProfileDto, which in turn holds
 * MobileModulesSettingsDto. UserNotificationsResponseDto carries a UserNotificationsDto through
 * BaseResponseDto. Constructors initialize nothing, so every list and nested object stays null
 * until the JSON supplies it.
 */
using System;

using System.Collections.Generic;

using Newtonsoft.Json;



using ZennoVex.Services.Api.Models.Common;



namespace ZennoVex.Services.Api.Models.UserProfiles

{


    /// <summary>
    /// The numeric and flag properties are Nullable, so a missing key or a JSON null leaves them
    /// null instead of 0 or false, letting callers tell "absent" apart from a real zero count.
    /// </summary>
    public class LanguageDto

    {

        public LanguageDto()

        {

        }

        [JsonProperty(PropertyName="id")]

        public Nullable<long> Id { get; set; }


        [JsonProperty(PropertyName="name")]

        public string Name { get; set; }


        [JsonProperty(PropertyName="isoCode")]

        public string IsoCode { get; set; }


        [JsonProperty(PropertyName="parentLocaleIsoCode")]

        public string ParentLocaleIsoCode { get; set; }


        [JsonProperty(PropertyName="orgId")]

        public Nullable<long> OrgId { get; set; }


        [JsonProperty(PropertyName="totalStringsCount")]

        public Nullable<int> TotalStringsCount { get; set; }


        [JsonProperty(PropertyName="notTranslatedStringsCount")]

        public Nullable<int> NotTranslatedStringsCount { get; set; }


        [JsonProperty(PropertyName="changedStringsCount")]

        public Nullable<int> ChangedStringsCount { get; set; }


        [JsonProperty(PropertyName="isDeleted")]

        public Nullable<bool> IsDeleted { get; set; }

        /// <summary>
        /// The private setter is still filled during deserialization, because Newtonsoft uses
        /// non-public setters on members marked with JsonProperty; other code can read FullName but
        /// cannot assign it.
        /// </summary>
        [JsonProperty(PropertyName="fullName")]

        public string FullName { get; private set; }
    }


    /// <summary>
    /// Every flag is a nullable bool, so each one has three states: true, false, or null when the
    /// server omits the key.
    /// </summary>
    public class MobileModulesSettingsDto

    {

        public MobileModulesSettingsDto()

        {

        }

        /// <summary>
        /// Bound to the JSON key "tickets"; renaming the property is safe for serialization, but
        /// changing the attribute string changes the wire format.
        /// </summary>
        [JsonProperty(PropertyName="tickets")]

        public Nullable<bool> IsTicketsOn { get; set; }


        [JsonProperty(PropertyName="feedback")]

        public Nullable<bool> Feedback { get; set; }


        [JsonProperty(PropertyName="task")]

        public Nullable<bool> IsTaskOn { get; set; }


        [JsonProperty(PropertyName="learn")]

        public Nullable<bool> IsLearnOn { get; set; }


        [JsonProperty(PropertyName="knowledgeBase")]

        public Nullable<bool> IsKnowledgeBaseOn { get; set; }


        [JsonProperty(PropertyName="news")]

        public Nullable<bool> IsNewsOn { get; set; }


        [JsonProperty(PropertyName="calendar")]

        public Nullable<bool> IsCalendarOn { get; set; }


        [JsonProperty(PropertyName="distributed")]

        public Nullable<bool> Distributed { get; set; }


        [JsonProperty(PropertyName="directory")]

        public Nullable<bool> Directory { get; set; }


        [JsonProperty(PropertyName="customForms")]

        public Nullable<bool> CustomForms { get; set; }


        [JsonProperty(PropertyName="budgeting")]

        public Nullable<bool> Budgeting { get; set; }


        [JsonProperty(PropertyName="reporting")]

        public Nullable<bool> Reporting { get; set; }


        [JsonProperty(PropertyName="variableEstimation")]

        public Nullable<bool> VariableEstimation { get; set; }


        [JsonProperty(PropertyName="recurringTasks")]

        public Nullable<bool> RecurringTasks { get; set; }


        [JsonProperty(PropertyName="quickWalksTasks")]

        public Nullable<bool> IsQuickWalksTasksOn { get; set; }


        [JsonProperty(PropertyName="taskValidation")]

        public Nullable<bool> TaskValidation { get; set; }


        [JsonProperty(PropertyName="storeVisit")]

        public Nullable<bool> IsStoreVisitOn { get; set; }


        [JsonProperty(PropertyName="taskViews")]

        public Nullable<bool> TaskViews { get; set; }


        [JsonProperty(PropertyName="useByDate")]

        public Nullable<bool> IsUseByDateOn { get; set; }
    }


    /// <summary>
    /// Wraps the new password in an object with the single key "newPassword"; under default
    /// serializer settings a null value is still written as "newPassword": null.
    /// </summary>
    public class NewPasswordForUserDto

    {

        public NewPasswordForUserDto()

        {

        }

        [JsonProperty(PropertyName="newPassword")]

        public string NewPassword { get; set; }
    }


    /// <summary>
    /// Same single-key shape as NewPasswordForUserDto, but under "oldPassword", so the two can be
    /// sent as separate request bodies.
    /// </summary>
    public class OldPasswordForUserDto

    {

        public OldPasswordForUserDto()

        {

        }

        [JsonProperty(PropertyName="oldPassword")]

        public string OldPassword { get; set; }
    }


    /// <summary>
    /// The C# names differ from the keys: StartModule reads "mobileEntry" and StartedBoard reads
    /// "mobileDashboard", so searching the JSON for the property names will not find them.
    /// </summary>
    public class StartSettingsDto

    {

        public StartSettingsDto()

        {

        }

        [JsonProperty(PropertyName="mobileEntry")]

        public Nullable<long> StartModule { get; set; }


        [JsonProperty(PropertyName="mobileDashboard")]

        public Nullable<long> StartedBoard { get; set; }


        [JsonProperty(PropertyName="mobileTaskView")]

        public Nullable<long> MobileTaskView { get; set; }


        [JsonProperty(PropertyName="webTaskView")]

        public Nullable<long> WebTaskView { get; set; }
    }


    /// <summary>
    /// Adds nothing of its own; it fixes BaseResponseDto's type argument to UserNotificationsDto so
    /// the serializer knows what to build for the payload.
    /// </summary>
    public class UserNotificationsResponseDto :BaseResponseDto<UserNotificationsDto>

    {

        public UserNotificationsResponseDto():base()

        {

        }
    }


    public class UserNotificationsDto

    {

        public UserNotificationsDto()

        {

        }

        /// <summary>
        /// Stays null when the key is absent, since the constructor creates no list; iterate only
        /// after a null check.
        /// </summary>
        [JsonProperty(PropertyName="notifications")]

        public IList<UserNotificationDto> Notifications { get; set; }


        /// <summary>
        /// Typed as object, so Newtonsoft fills it with whatever the JSON holds: a JObject or
        /// JArray for structured values, or a primitive for scalars.
        /// </summary>
        [JsonProperty(PropertyName="layout")]

        public object Layout { get; set; }
    }


    public class UserNotificationDto

    {

        public UserNotificationDto()

        {

        }

        /// <summary>
        /// Unlike the nullable ids in the other classes, these Int64 fields become 0 when the key
        /// is missing, and a JSON null makes Newtonsoft throw under default settings instead of
        /// leaving a default.
        /// </summary>
        [JsonProperty(PropertyName="id")]

        public Int64 Id { get; set; }


        [JsonProperty(PropertyName="locationId")]

        public Int64 LocationId { get; set; }


        [JsonProperty(PropertyName="locationName")]

        public string LocationName { get; set; }


        [JsonProperty(PropertyName="eventId")]

        public Int64 EventId { get; set; }


        [JsonProperty(PropertyName="eventName")]

        public string EventName { get; set; }


        [JsonProperty(PropertyName="eventDescription")]

        public string EventDescription { get; set; }


        [JsonProperty(PropertyName="entityId")]

        public Int64 EntityId { get; set; }


        [JsonProperty(PropertyName="entityName")]

        public string EntityName { get; set; }


        [JsonProperty(PropertyName="entityDescription")]

        public string EntityDescription { get; set; }


        [JsonProperty(PropertyName="recipientId")]

        public Int64 RecipientId { get; set; }


        [JsonProperty(PropertyName="recipientName")]

        public string RecipientName { get; set; }


        [JsonProperty(PropertyName="recipientDescription")]

        public string RecipientDescription { get; set; }


        [JsonProperty(PropertyName="categoryId")]

        public Int64 CategoryId { get; set; }

        [JsonProperty(PropertyName="categoryName")]

        public string СategoryName { get; set; }

        [JsonProperty(PropertyName="categoryDescription")]

        public string СategoryDescription { get; set; }

        /// <summary>
        /// Each channel carries its own Enabled flag, so one notification can be switched on for
        /// some channels and off for others.
        /// </summary>
        [JsonProperty(PropertyName="channels")]

        public IList<NotificationChannelDto> Channels { get; set; }
    }


    public class NotificationChannelDto

    {

        public NotificationChannelDto()

        {

        }

        /// <summary>
        /// A plain bool: a missing "enabled" key reads as false, which cannot be told apart from an
        /// explicit false.
        /// </summary>
        [JsonProperty(PropertyName="enabled")]

        public bool Enabled { get; set; }


        [JsonProperty(PropertyName="id")]

        public Int64 Id { get; set; }


        [JsonProperty(PropertyName="name")]

        public string Name { get; set; }


        [JsonProperty(PropertyName="description")]

        public string Description { get; set; }
    }


    /// <summary>
    /// Serializes flat. Its keys sit in the same JSON object as those of UserDto, so a key added
    /// here must not clash with one declared there.
    /// </summary>
    public class UserProfileDto : UserDto

    {

        public UserProfileDto():base()

        {

        }

        [JsonProperty(PropertyName="rolesList")]

        public IList<ZennoVexCommonRolesRoleDto> RolesList { get; set; }


        [JsonProperty(PropertyName="supportGroups")]

        public IList<SupportGroupDto> SupportGroups { get; set; }


        [JsonProperty(PropertyName="primaryLocation")]

        public ZennoVexApiModelsLocationModel PrimaryLocation { get; set; }


        [JsonProperty(PropertyName="additionalLocations")]

        public IList<ZennoVexApiModelsLocationModel> AdditionalLocations { get; set; }


        [JsonProperty(PropertyName="loginLocation")]

        public ZennoVexApiModelsLocationModel LoginLocation { get; set; }


        [JsonProperty(PropertyName="timeZone")]

        public UserTimeZoneDto TimeZone { get; set; }


        /// <summary>
        /// Roles is a single string under "roles", separate from the structured RolesList under
        /// "rolesList"; both are read independently and nothing here keeps them in agreement.
        /// </summary>
        [JsonProperty(PropertyName="roles")]

        public string Roles { get; set; }

        [JsonProperty(PropertyName="smallFormat")]

        public string SmallFormat { get; set; }

        [JsonProperty(PropertyName="shortFormat")]

        public string ShortFormat { get; set; }

        [JsonProperty(PropertyName="longFormat")]

        public string LongFormat { get; set; }

        /// <summary>
        /// TimeFormat and DateFormat also exist on UserProfileOrganizationProfileDto; each copy is
        /// filled only from its own JSON object, and nothing here decides which one wins.
        /// </summary>
        [JsonProperty(PropertyName="timeFormat")]

        public string TimeFormat { get; set; }

        [JsonProperty(PropertyName="dateFormat")]

        public string DateFormat { get; set; }

        [JsonProperty(PropertyName="language")]

        public LanguageDto Language { get; set; }


        [JsonProperty(PropertyName="organization")]

        public UserProfileOrganizationProfileDto Organization { get; set; }


        [JsonProperty(PropertyName="userName")]

        public string UserName { get; set; }


        [JsonProperty(PropertyName="isPasswordChanged")]

        public bool IsPasswordChanged { get; set; }


        /// <summary>
        /// Kept as the raw string from the server, not parsed into a DayOfWeek, so comparisons must
        /// match the server's spelling.
        /// </summary>
        [JsonProperty(PropertyName="startingDayOfWeek")]

        public string StartingDayOfWeek { get; set; }
    }


    public class UserProfileOrganizationProfileDto

    {

        public UserProfileOrganizationProfileDto()

        {

        }

        [JsonProperty(PropertyName="id")]

        public Nullable<long> Id { get; set; }


        [JsonProperty(PropertyName="primaryLanguage")]

        public LanguageDto PrimaryLanguage { get; set; }


        /// <summary>
        /// Left as an unparsed string; its allowed values are set by the server, not by this class.
        /// </summary>
        [JsonProperty(PropertyName="multilingualStatus")]

        public string MultilingualStatus { get; set; }


        [JsonProperty(PropertyName="modulesMobile")]

        public MobileModulesSettingsDto MobileModulesSettings { get; set; }


        [JsonProperty(PropertyName="modulesMobileOn")]

        public Nullable<bool> ModulesMobileOn { get; set; }

        [JsonProperty(PropertyName="timeFormat")]

        public string TimeFormat { get; set; }

        [JsonProperty(PropertyName="dateFormat")]

        public string DateFormat { get; set; }


        [JsonProperty(PropertyName="globalSettings")]

        public GlobalSettingsDto GlobalSettings { get; set; }


        /// <summary>
        /// These non-nullable bools read as false when their keys are missing, so an older or
        /// partial response turns both first-login rules off.
        /// </summary>
        [JsonProperty(PropertyName="isFirstLogin")]

        public bool IsFirstLogin { get; set; }


        [JsonProperty(PropertyName="requirePasswordValidation")]

        public bool RequirePasswordValidation { get; set; }


        /// <summary>
        /// Holds the pattern only as text; nothing in this class compiles or applies it, so callers
        /// that validate passwords must build the Regex themselves.
        /// </summary>
        [JsonProperty(PropertyName="passwordValidationRegex")]

        public string PasswordValidationRegex { get; set; }


        [JsonProperty(PropertyName="passwordValidationHelp")]

        public string PasswordValidationHelp { get; set; }


        [JsonProperty(PropertyName="requirePasswordChangeOnFirstLogin")]

        public bool RequirePasswordChangeOnFirstLogin { get; set; }
    }


    /// <summary>
    /// Carries the same core keys as LanguageDto but with non-nullable Int32 and bool fields, a
    /// public FullName setter, and no parentLocaleIsoCode or orgId; missing counts read as 0.
    /// </summary>
    public class UserProfileLanguageModel

    {

        public UserProfileLanguageModel()

        {

        }

        /// <summary>
        /// Int32 here against Nullable long in LanguageDto: an id above 2,147,483,647 does not fit,
        /// and conversion fails during deserialization.
        /// </summary>
        [JsonProperty(PropertyName="id")]

        public Int32 Id { get; set; }


        [JsonProperty(PropertyName="name")]

        public string Name { get; set; }


        [JsonProperty(PropertyName="isoCode")]

        public string IsoCode { get; set; }


        [JsonProperty(PropertyName="totalStringsCount")]

        public Int32 TotalStringsCount { get; set; }


        [JsonProperty(PropertyName="notTranslatedStringsCount")]

        public Int32 NotTranslatedStringsCount { get; set; }


        [JsonProperty(PropertyName="changedStringsCount")]

        public Int32 ChangedStringsCount { get; set; }


        [JsonProperty(PropertyName="isDeleted")]

        public bool IsDeleted { get; set; }

        [JsonProperty(PropertyName="fullName")]

        public string FullName { get; set; }
    }
}
