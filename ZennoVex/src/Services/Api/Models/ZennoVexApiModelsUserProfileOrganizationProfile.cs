/*
 * Holds the organization part of a user profile as JSON: its id, primary language, multilingual
 * status, mobile module settings with an on/off flag, and the nested GlobalSettingsDto.
 * ZennoVexApiModelsUserProfileUserProfile reaches all of these through its Organization property.
 */
namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsUserProfileOrganizationProfile
    {
        public ZennoVexApiModelsUserProfileOrganizationProfile()
        {
        }

        public ZennoVexApiModelsUserProfileOrganizationProfile(long? id = default, ZennoVexCommonSystemAdminSystemLanguageDto primaryLanguage = default, string multilingualStatus = default, ZennoVexCommonCoreModulesDto modulesMobile = default, bool? modulesMobileOn = default, GlobalSettingsDto globalSettings = default)
        {
            Id = id;
            PrimaryLanguage = primaryLanguage;
            MultilingualStatus = multilingualStatus;
            ModulesMobile = modulesMobile;
            ModulesMobileOn = modulesMobileOn;
            GlobalSettings = globalSettings;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "primaryLanguage")]
        public ZennoVexCommonSystemAdminSystemLanguageDto PrimaryLanguage { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "multilingualStatus")]
        public string MultilingualStatus { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "modulesMobile")]
        public ZennoVexCommonCoreModulesDto ModulesMobile { get; set; }

        /// <summary>
        /// ModulesMobileOn is a bool? separate from ModulesMobile, and nothing here ties the two
        /// together, so readers need to check both.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "modulesMobileOn")]
        public bool? ModulesMobileOn { get; set; }

        /// <summary>
        /// GlobalSettings may be null, so reading QuickTaskAssignedTo needs a null check on it
        /// first.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "globalSettings")]
        public GlobalSettingsDto GlobalSettings { get; set; }
    }
}
