/*
 * Describes a user record exchanged as JSON through Newtonsoft.Json: ids for the user,
 * organization and company, contact details, display formats, notification switches, sign-in and
 * lockout timestamps, location, group and role id lists, authentication settings and a nested
 * language DTO. Every property is nullable or a reference type, so any key missing from the
 * payload leaves that property null. Newtonsoft creates instances with the parameterless
 * constructor and fills properties by their JsonProperty names. The long constructor is for code
 * that builds a user itself; it assigns each of its forty-six parameters straight through, with no
 * checks.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Because every value is optional, code reading a user must treat null as unknown. An
    /// IsDeleted of null is neither true nor false, and a null FailedAttempts is not the same as
    /// zero.
    /// </summary>
    public class ZennoVexCommonCoreUserDto
    {
        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCoreUserDto" /> class.
        /// </summary>
        public ZennoVexCommonCoreUserDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see
        /// cref="ZennoVexCommonCoreUserDto" /> class.
        /// </summary>
        /// <param name="id">Id.</param>
        /// <param name="name">Name.</param>
        /// <param name="organizationId">OrganizationId.</param>
        /// <param name="companyId">CompanyId.</param>
        /// <param name="email">Email.</param>
        /// <param name="photo">Photo.</param>
        /// <param name="fullName">FullName.</param>
        /// <param name="address">Address.</param>
        /// <param name="cellPhone">CellPhone.</param>
        /// <param name="workPhone">WorkPhone.</param>
        /// <param name="dateFormat">DateFormat.</param>
        /// <param name="timeFormat">TimeFormat.</param>
        /// <param name="startingDayOfWeek">StartingDayOfWeek.</param>
        /// <param name="nameAndEmail">NameAndEmail.</param>
        /// <param name="timeZoneStr">TimeZoneStr.</param>
        /// <param name="timeZoneId">TimeZoneId.</param>
        /// <param name="isDailyProjectNotification">IsDailyProjectNotification.</param>
        /// <param name="isDailyTicketRecap">IsDailyTicketRecap.</param>
        /// <param name="isWeeklyTicketRecap">IsWeeklyTicketRecap.</param>
        /// <param name="isWeeklyProjectNotification">IsWeeklyProjectNotification.</param>
        /// <param name="previousSigninAt">PreviousSigninAt.</param>
        /// <param name="isTicketAlert">IsTicketAlert.</param>
        /// <param name="isTicketAlertSound">IsTicketAlertSound.</param>
        /// <param name="isDeleted">IsDeleted.</param>
        /// <param name="createdAt">CreatedAt.</param>
        /// <param name="lastUpdatedAt">LastUpdatedAt.</param>
        /// <param name="filter">Filter.</param>
        /// <param name="title">Title.</param>
        /// <param name="primaryLocationId">PrimaryLocationId.</param>
        /// <param name="primaryLocationName">PrimaryLocationName.</param>
        /// <param name="loginLocationId">LoginLocationId.</param>
        /// <param name="additionalLocationsId">AdditionalLocationsId.</param>
        /// <param name="supportGroupsIds">SupportGroupsIds.</param>
        /// <param name="rolesIds">RolesIds.</param>
        /// <param name="lastSigninAt">LastSigninAt.</param>
        /// <param name="failedAttempts">FailedAttempts.</param>
        /// <param name="failedAttempAt">FailedAttempAt.</param>
        /// <param name="userAuthType">UserAuthType.</param>
        /// <param name="samlProviderId">SamlProviderId.</param>
        /// <param name="language">Language.</param>
        /// <param name="budgetFilter">BudgetFilter.</param>
        /// <param name="userName">UserName.</param>
        /// <param name="showTaskNotifications">ShowTaskNotifications.</param>
        /// <param name="fullAccess">FullAccess.</param>
        /// <param name="currentLanguageIsoCode">CurrentLanguageIsoCode.</param>
        /// <param name="adAuthId">AdAuthId.</param>
        public ZennoVexCommonCoreUserDto(long? id = default(long?), string name = default(string), long? organizationId = default(long?), long? companyId = default(long?),
        string email = default(string), string photo = default(string), string fullName = default(string), string address = default(string), string cellPhone = default(string),
        string workPhone = default(string), string dateFormat = default(string), string timeFormat = default(string), string startingDayOfWeek = default(string),
        string nameAndEmail = default(string), string timeZoneStr = default(string), string timeZoneId = default(string), bool? isDailyProjectNotification = default(bool?),
        bool? isDailyTicketRecap = default(bool?), bool? isWeeklyTicketRecap = default(bool?), bool? isWeeklyProjectNotification = default(bool?),
        DateTime? previousSigninAt = default(DateTime?), bool? isTicketAlert = default(bool?), bool? isTicketAlertSound = default(bool?), bool? isDeleted = default(bool?),
        DateTime? createdAt = default(DateTime?), DateTime? lastUpdatedAt = default(DateTime?), string filter = default(string), string title = default(string),
        long? primaryLocationId = default(long?), string primaryLocationName = default(string), long? loginLocationId = default(long?), IList<long?> additionalLocationsId = default(IList<long?>),
        IList<long?> supportGroupsIds = default(IList<long?>), IList<long?> rolesIds = default(IList<long?>), DateTime? lastSigninAt = default(DateTime?),
        int? failedAttempts = default(int?), DateTime? failedAttempAt = default(DateTime?), string userAuthType = default(string), long? samlProviderId = default(long?),
        ZennoVexCommonSystemAdminSystemLanguageDto language = default(ZennoVexCommonSystemAdminSystemLanguageDto), string budgetFilter = default(string),
        string userName = default(string), bool? showTaskNotifications = default(bool?), bool? fullAccess = default(bool?), string currentLanguageIsoCode = default(string),
        string adAuthId = default(string))
        {
            // Values are stored exactly as given. Nothing here checks formats such as Email or
            // TimeZoneId, so a string that would not parse is kept as is.
            Id = id;
            Name = name;
            OrganizationId = organizationId;
            CompanyId = companyId;
            Email = email;
            Photo = photo;
            FullName = fullName;
            Address = address;
            CellPhone = cellPhone;
            WorkPhone = workPhone;
            DateFormat = dateFormat;
            TimeFormat = timeFormat;
            StartingDayOfWeek = startingDayOfWeek;
            // This is the only code in the class that writes NameAndEmail, because its setter is
            // private.
            NameAndEmail = nameAndEmail;
            TimeZoneStr = timeZoneStr;
            TimeZoneId = timeZoneId;
            IsDailyProjectNotification = isDailyProjectNotification;
            IsDailyTicketRecap = isDailyTicketRecap;
            IsWeeklyTicketRecap = isWeeklyTicketRecap;
            IsWeeklyProjectNotification = isWeeklyProjectNotification;
            // PreviousSigninAt, LastSigninAt, CreatedAt and LastUpdatedAt are stored
            // independently; none of them is derived from another here.
            PreviousSigninAt = previousSigninAt;
            IsTicketAlert = isTicketAlert;
            IsTicketAlertSound = isTicketAlertSound;
            IsDeleted = isDeleted;
            CreatedAt = createdAt;
            LastUpdatedAt = lastUpdatedAt;
            Filter = filter;
            Title = title;
            PrimaryLocationId = primaryLocationId;
            PrimaryLocationName = primaryLocationName;
            LoginLocationId = loginLocationId;
            // The three id lists are stored by reference, not copied, so later changes to the
            // caller's list show through this object. A null list stays null, so code that
            // enumerates these lists must check for null first.
            AdditionalLocationsId = additionalLocationsId;
            SupportGroupsIds = supportGroupsIds;
            RolesIds = rolesIds;
            LastSigninAt = lastSigninAt;
            FailedAttempts = failedAttempts;
            FailedAttempAt = failedAttempAt;
            UserAuthType = userAuthType;
            SamlProviderId = samlProviderId;
            // The language DTO is also held by reference, and a null argument leaves Language
            // null.
            Language = language;
            BudgetFilter = budgetFilter;
            UserName = userName;
            ShowTaskNotifications = showTaskNotifications;
            FullAccess = fullAccess;
            CurrentLanguageIsoCode = currentLanguageIsoCode;
            AdAuthId = adAuthId;
        }

        /// <summary>
        /// Ids are long?, so a missing id deserializes to null rather than 0. This keeps an absent
        /// id distinguishable from an id of 0.
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "organizationId")]
        public long? OrganizationId { get; set; }

        [JsonProperty(PropertyName = "companyId")]
        public long? CompanyId { get; set; }

        [JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [JsonProperty(PropertyName = "photo")]
        public string Photo { get; set; }

        [JsonProperty(PropertyName = "fullName")]
        public string FullName { get; set; }

        [JsonProperty(PropertyName = "address")]
        public string Address { get; set; }

        [JsonProperty(PropertyName = "cellPhone")]
        public string CellPhone { get; set; }

        [JsonProperty(PropertyName = "workPhone")]
        public string WorkPhone { get; set; }

        [JsonProperty(PropertyName = "dateFormat")]
        public string DateFormat { get; set; }

        [JsonProperty(PropertyName = "timeFormat")]
        public string TimeFormat { get; set; }

        [JsonProperty(PropertyName = "startingDayOfWeek")]
        public string StartingDayOfWeek { get; set; }

        /// <summary>
        /// The private setter blocks assignment from outside the class. Newtonsoft still fills this
        /// property from the nameAndEmail key because it carries a JsonProperty attribute. Outside
        /// code can set it only through the constructor.
        /// </summary>
        [JsonProperty(PropertyName = "nameAndEmail")]
        public string NameAndEmail { get; private set; }

        [JsonProperty(PropertyName = "timeZoneStr")]
        public string TimeZoneStr { get; set; }

        [JsonProperty(PropertyName = "timeZoneId")]
        public string TimeZoneId { get; set; }

        /// <summary>
        /// The notification switches are bool?, so three states travel: true, false, and null when
        /// the key is absent or null.
        /// </summary>
        [JsonProperty(PropertyName = "isDailyProjectNotification")]
        public bool? IsDailyProjectNotification { get; set; }

        [JsonProperty(PropertyName = "isDailyTicketRecap")]
        public bool? IsDailyTicketRecap { get; set; }

        [JsonProperty(PropertyName = "isWeeklyTicketRecap")]
        public bool? IsWeeklyTicketRecap { get; set; }

        [JsonProperty(PropertyName = "isWeeklyProjectNotification")]
        public bool? IsWeeklyProjectNotification { get; set; }

        /// <summary>
        /// Timestamps are DateTime?. A missing or null key leaves them null rather than
        /// DateTime.MinValue.
        /// </summary>
        [JsonProperty(PropertyName = "previousSigninAt")]
        public DateTime? PreviousSigninAt { get; set; }

        [JsonProperty(PropertyName = "isTicketAlert")]
        public bool? IsTicketAlert { get; set; }

        [JsonProperty(PropertyName = "isTicketAlertSound")]
        public bool? IsTicketAlertSound { get; set; }

        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        [JsonProperty(PropertyName = "createdAt")]
        public DateTime? CreatedAt { get; set; }

        [JsonProperty(PropertyName = "lastUpdatedAt")]
        public DateTime? LastUpdatedAt { get; set; }

        [JsonProperty(PropertyName = "filter")]
        public string Filter { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "primaryLocationId")]
        public long? PrimaryLocationId { get; set; }

        [JsonProperty(PropertyName = "primaryLocationName")]
        public string PrimaryLocationName { get; set; }

        [JsonProperty(PropertyName = "loginLocationId")]
        public long? LoginLocationId { get; set; }

        /// <summary>
        /// Each list element is itself long?, so a JSON array such as [3, null, 7] deserializes
        /// into three entries with a null in the middle.
        /// </summary>
        [JsonProperty(PropertyName = "additionalLocationsId")]
        public IList<long?> AdditionalLocationsId { get; set; }

        [JsonProperty(PropertyName = "supportGroupsIds")]
        public IList<long?> SupportGroupsIds { get; set; }

        [JsonProperty(PropertyName = "rolesIds")]
        public IList<long?> RolesIds { get; set; }

        [JsonProperty(PropertyName = "lastSigninAt")]
        public DateTime? LastSigninAt { get; set; }

        [JsonProperty(PropertyName = "failedAttempts")]
        public int? FailedAttempts { get; set; }

        /// <summary>
        /// The key failedAttempAt is matched as spelled here, so a payload that spells it another
        /// way leaves this property null on read.
        /// </summary>
        [JsonProperty(PropertyName = "failedAttempAt")]
        public DateTime? FailedAttempAt { get; set; }

        /// <summary>
        /// UserAuthType and SamlProviderId are separate values, and nothing here checks that they
        /// agree; setting one does not change the other.
        /// </summary>
        [JsonProperty(PropertyName = "userAuthType")]
        public string UserAuthType { get; set; }

        [JsonProperty(PropertyName = "samlProviderId")]
        public long? SamlProviderId { get; set; }

        /// <summary>
        /// Language is the only nested object in this DTO. Newtonsoft builds it from the JSON
        /// object under the language key, and a JSON null leaves it null.
        /// </summary>
        [JsonProperty(PropertyName = "language")]
        public ZennoVexCommonSystemAdminSystemLanguageDto Language { get; set; }

        [JsonProperty(PropertyName = "budgetFilter")]
        public string BudgetFilter { get; set; }

        [JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }

        [JsonProperty(PropertyName = "showTaskNotifications")]
        public bool? ShowTaskNotifications { get; set; }

        [JsonProperty(PropertyName = "fullAccess")]
        public bool? FullAccess { get; set; }

        [JsonProperty(PropertyName = "currentLanguageIsoCode")]
        public string CurrentLanguageIsoCode { get; set; }

        /// <summary>
        /// Like the other string properties, AdAuthId keeps null and the empty string as different
        /// values.
        /// </summary>
        [JsonProperty(PropertyName = "adAuthId")]
        public string AdAuthId { get; set; }
    }
}
