using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// A help-desk support group with its department, members, categories, service levels,
    /// languages and translations.
    /// </summary>
    public class ZennoVexCommonDtoTicketsSupportGroupDto
    {
        public ZennoVexCommonDtoTicketsSupportGroupDto() { }

        /// <summary>
        /// Every argument defaults to null, so partial objects built in code serialize their unset
        /// members as null.
        /// </summary>
        public ZennoVexCommonDtoTicketsSupportGroupDto(long? id = default(long?), string name = default(string), string departmentName = default(string), string description = default(string), string color = default(string), long? departmentId = default(long?), long? slaPolicyId = default(long?), int? autoCloseTicketsDays = default(int?), IList<ZennoVexCommonCoreUserDto> owners = default(IList<ZennoVexCommonCoreUserDto>), IList<ZennoVexCommonCoreUserDto> users = default(IList<ZennoVexCommonCoreUserDto>), IList<ZennoVexCommonDtoTicketsSupportGroupCategoryDto> activeCategories = default(IList<ZennoVexCommonDtoTicketsSupportGroupCategoryDto>), IList<ZennoVexCommonDtoTicketsSupportGroupCategoryDto> disabledCategories = default(IList<ZennoVexCommonDtoTicketsSupportGroupCategoryDto>), IList<long?> levels = default(IList<long?>), bool? slaEmailNotifications = default(bool?), bool? enableCategories = default(bool?), bool? enableCustomForms = default(bool?), string customFormGuid = default(string), string shortName = default(string), string colorValue = default(string), string customFormRelationType = default(string), string helpDeskEmail = default(string), long? helpDeskHoursId = default(long?), long? location = default(long?), long? createdByLocationId = default(long?), string createdByLocationName = default(string), IList<ZennoVexCommonCoreUserIdEmailDto> usersLight = default(IList<ZennoVexCommonCoreUserIdEmailDto>), string primaryLanguageIsoCode = default(string), string multilingualStatus = default(string), IList<ZennoVexCommonSystemAdminSystemLanguageDto> languages = default(IList<ZennoVexCommonSystemAdminSystemLanguageDto>), IDictionary<string, ZennoVexCommonTicketsSupportGroupTranslationDto> translation = default(IDictionary<string, ZennoVexCommonTicketsSupportGroupTranslationDto>), bool? categoriesEnabled = default(bool?))
        {
            Id = id;
            Name = name;
            DepartmentName = departmentName;
            Description = description;
            Color = color;
            DepartmentId = departmentId;
            SlaPolicyId = slaPolicyId;
            AutoCloseTicketsDays = autoCloseTicketsDays;
            // Owners and Users are separate lists; a user may appear in both, and nothing here
            // removes duplicates.
            Owners = owners;
            Users = users;
            // Categories are split into active and disabled lists rather than flagged one by one,
            // so moving a category means taking it out of one list and adding it to the other.
            ActiveCategories = activeCategories;
            DisabledCategories = disabledCategories;
            // Levels holds nullable longs, so a JSON null inside the array is kept as a null
            // entry.
            Levels = levels;
            SlaEmailNotifications = slaEmailNotifications;
            // EnableCategories and CategoriesEnabled are two separate keys and are never kept in
            // step here.
            EnableCategories = enableCategories;
            EnableCustomForms = enableCustomForms;
            CustomFormGuid = customFormGuid;
            // ShortName and ColorValue have private setters; they can be set only through this
            // constructor or by Newtonsoft.Json on read, not by other code afterwards.
            ShortName = shortName;
            ColorValue = colorValue;
            // CustomFormRelationType is held as free text rather than an enum, so unknown values
            // from the server are kept as they are.
            CustomFormRelationType = customFormRelationType;
            HelpDeskEmail = helpDeskEmail;
            HelpDeskHoursId = helpDeskHoursId;
            Location = location;
            CreatedByLocationId = createdByLocationId;
            CreatedByLocationName = createdByLocationName;
            // UsersLight carries users with only id and email, next to the full Users list; both
            // are filled from the JSON independently.
            UsersLight = usersLight;
            PrimaryLanguageIsoCode = primaryLanguageIsoCode;
            MultilingualStatus = multilingualStatus;
            Languages = languages;
            // Translation is keyed by string, with one translated entry per key; a duplicate key
            // in the JSON leaves only one entry.
            Translation = translation;
            CategoriesEnabled = categoriesEnabled;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets DepartmentName
        /// </summary>
        [JsonProperty(PropertyName = "departmentName")]
        public string DepartmentName { get; set; }

        /// <summary>
        /// Gets or Sets Description
        /// </summary>
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Gets or Sets Color
        /// </summary>
        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }

        /// <summary>
        /// Gets or Sets DepartmentId
        /// </summary>
        [JsonProperty(PropertyName = "departmentId")]
        public long? DepartmentId { get; set; }

        /// <summary>
        /// Gets or Sets SlaPolicyId
        /// </summary>
        [JsonProperty(PropertyName = "slaPolicyId")]
        public long? SlaPolicyId { get; set; }

        /// <summary>
        /// Gets or Sets AutoCloseTicketsDays
        /// </summary>
        [JsonProperty(PropertyName = "autoCloseTicketsDays")]
        public int? AutoCloseTicketsDays { get; set; }

        /// <summary>
        /// Gets or Sets Owners
        /// </summary>
        [JsonProperty(PropertyName = "owners")]
        public IList<ZennoVexCommonCoreUserDto> Owners { get; set; }

        /// <summary>
        /// Gets or Sets Users
        /// </summary>
        [JsonProperty(PropertyName = "users")]
        public IList<ZennoVexCommonCoreUserDto> Users { get; set; }

        /// <summary>
        /// Gets or Sets ActiveCategories
        /// </summary>
        [JsonProperty(PropertyName = "activeCategories")]
        public IList<ZennoVexCommonDtoTicketsSupportGroupCategoryDto> ActiveCategories { get; set; }

        /// <summary>
        /// Gets or Sets DisabledCategories
        /// </summary>
        [JsonProperty(PropertyName = "disabledCategories")]
        public IList<ZennoVexCommonDtoTicketsSupportGroupCategoryDto> DisabledCategories { get; set; }

        /// <summary>
        /// Gets or Sets Levels
        /// </summary>
        [JsonProperty(PropertyName = "levels")]
        public IList<long?> Levels { get; set; }

        /// <summary>
        /// Gets or Sets SlaEmailNotifications
        /// </summary>
        [JsonProperty(PropertyName = "slaEmailNotifications")]
        public bool? SlaEmailNotifications { get; set; }

        /// <summary>
        /// Gets or Sets EnableCategories
        /// </summary>
        [JsonProperty(PropertyName = "enableCategories")]
        public bool? EnableCategories { get; set; }

        /// <summary>
        /// Gets or Sets EnableCustomForms
        /// </summary>
        [JsonProperty(PropertyName = "enableCustomForms")]
        public bool? EnableCustomForms { get; set; }

        /// <summary>
        /// Gets or Sets CustomFormGuid
        /// </summary>
        [JsonProperty(PropertyName = "customFormGuid")]
        public string CustomFormGuid { get; set; }

        /// <summary>
        /// Gets or Sets ShortName
        /// </summary>
        [JsonProperty(PropertyName = "shortName")]
        public string ShortName { get; private set; }

        /// <summary>
        /// Gets or Sets ColorValue
        /// </summary>
        [JsonProperty(PropertyName = "colorValue")]
        public string ColorValue { get; private set; }

        /// <summary>
        /// Gets or Sets CustomFormRelationType
        /// </summary>
        [JsonProperty(PropertyName = "customFormRelationType")]
        public string CustomFormRelationType { get; set; }

        /// <summary>
        /// Gets or Sets HelpDeskEmail
        /// </summary>
        [JsonProperty(PropertyName = "helpDeskEmail")]
        public string HelpDeskEmail { get; set; }

        /// <summary>
        /// Gets or Sets HelpDeskHoursId
        /// </summary>
        [JsonProperty(PropertyName = "helpDeskHoursId")]
        public long? HelpDeskHoursId { get; set; }

        /// <summary>
        /// Gets or Sets Location
        /// </summary>
        [JsonProperty(PropertyName = "location")]
        public long? Location { get; set; }

        /// <summary>
        /// Gets or Sets CreatedByLocationId
        /// </summary>
        [JsonProperty(PropertyName = "createdByLocationId")]
        public long? CreatedByLocationId { get; set; }

        /// <summary>
        /// Gets or Sets CreatedByLocationName
        /// </summary>
        [JsonProperty(PropertyName = "createdByLocationName")]
        public string CreatedByLocationName { get; set; }

        /// <summary>
        /// Gets or Sets UsersLight
        /// </summary>
        [JsonProperty(PropertyName = "usersLight")]
        public IList<ZennoVexCommonCoreUserIdEmailDto> UsersLight { get; set; }

        /// <summary>
        /// Gets or Sets PrimaryLanguageIsoCode
        /// </summary>
        [JsonProperty(PropertyName = "primaryLanguageIsoCode")]
        public string PrimaryLanguageIsoCode { get; set; }

        /// <summary>
        /// Gets or Sets MultilingualStatus
        /// </summary>
        [JsonProperty(PropertyName = "multilingualStatus")]
        public string MultilingualStatus { get; set; }

        /// <summary>
        /// Gets or Sets Languages
        /// </summary>
        [JsonProperty(PropertyName = "languages")]
        public IList<ZennoVexCommonSystemAdminSystemLanguageDto> Languages { get; set; }

        /// <summary>
        /// Gets or Sets Translation
        /// </summary>
        [JsonProperty(PropertyName = "translation")]
        public IDictionary<string, ZennoVexCommonTicketsSupportGroupTranslationDto> Translation { get; set; }

        /// <summary>
        /// Gets or Sets CategoriesEnabled
        /// </summary>
        [JsonProperty(PropertyName = "categoriesEnabled")]
        public bool? CategoriesEnabled { get; set; }
   }
}
