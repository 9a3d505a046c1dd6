/*
 * Describes a user profile as received in JSON: identity, roles, support groups, locations, time
 * zone, date formats, language and organization. Roles arrive twice, as a list of role objects in
 * RolesList and as a single string in Roles, and nothing here keeps the two consistent. Locations
 * come as one primary, one login and a list of additional ones, all of the same location model.
 * Organization nests ZennoVexApiModelsUserProfileOrganizationProfile, which in turn holds the
 * global settings.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsUserProfileUserProfile
    {
        public ZennoVexApiModelsUserProfileUserProfile()
        {
        }

        /// <summary>
        /// Copies every argument straight into its property, and lists are kept by reference.
        /// UserName is the one property with no parameter, so it stays null here and is set only
        /// through its setter or from JSON.
        /// </summary>
        public ZennoVexApiModelsUserProfileUserProfile(long? id = default, long? organizationId = default, string name = default, string photo = default, string email = default, IList<ZennoVexCommonRolesRoleDto> rolesList = default, IList<ZennoVexApiModelsSupportGroupModel> supportGroups = default, ZennoVexApiModelsLocationModel primaryLocation = default, IList<ZennoVexApiModelsLocationModel> additionalLocations = default, ZennoVexApiModelsLocationModel loginLocation = default, ZennoVexApiModelsCommonTimeZoneModel timeZone = default, string roles = default, string smallFormat = default, string shortFormat = default, string longFormat = default, ZennoVexCommonSystemAdminSystemLanguageDto language = default, ZennoVexApiModelsUserProfileOrganizationProfile organization = default)
        {
            Id = id;
            OrganizationId = organizationId;
            Name = name;
            Photo = photo;
            Email = email;
            RolesList = rolesList;
            SupportGroups = supportGroups;
            PrimaryLocation = primaryLocation;
            AdditionalLocations = additionalLocations;
            LoginLocation = loginLocation;
            TimeZone = timeZone;
            Roles = roles;
            SmallFormat = smallFormat;
            ShortFormat = shortFormat;
            LongFormat = longFormat;
            Language = language;
            Organization = organization;
        }

        [Newtonsoft.Json.JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "organizationId")]
        public long? OrganizationId { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "photo")]
        public string Photo { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "email")]
        public string Email { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "rolesList")]
        public IList<ZennoVexCommonRolesRoleDto> RolesList { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "supportGroups")]
        public IList<ZennoVexApiModelsSupportGroupModel> SupportGroups { get; set; }

        /// <summary>
        /// PrimaryLocation, LoginLocation and each AdditionalLocations entry all use
        /// ZennoVexApiModelsLocationModel, the same type as the task view item's Location.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "primaryLocation")]
        public ZennoVexApiModelsLocationModel PrimaryLocation { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "additionalLocations")]
        public IList<ZennoVexApiModelsLocationModel> AdditionalLocations { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "loginLocation")]
        public ZennoVexApiModelsLocationModel LoginLocation { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "timeZone")]
        public ZennoVexApiModelsCommonTimeZoneModel TimeZone { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "roles")]
        public string Roles { get; set; }

        /// <summary>
        /// SmallFormat, ShortFormat and LongFormat are plain strings; nothing in this class parses
        /// or checks them.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "smallFormat")]
        public string SmallFormat { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "shortFormat")]
        public string ShortFormat { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "longFormat")]
        public string LongFormat { get; set; }

        /// <summary>
        /// Language has the same type as the organization's PrimaryLanguage, but the two are stored
        /// independently and can differ.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "language")]
        public ZennoVexCommonSystemAdminSystemLanguageDto Language { get; set; }

        [Newtonsoft.Json.JsonProperty(PropertyName = "organization")]
        public ZennoVexApiModelsUserProfileOrganizationProfile Organization { get; set; }

        /// <summary>
        /// UserName is separate from both Name and Email.
        /// </summary>
        [Newtonsoft.Json.JsonProperty(PropertyName = "userName")]
        public string UserName { get; set; }
    }
}
