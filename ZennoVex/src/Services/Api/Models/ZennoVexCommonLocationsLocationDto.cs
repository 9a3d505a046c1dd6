namespace ZennoVex.Services.Api.Models
{
    using Microsoft.Rest;
    using Newtonsoft.Json;
    using System;
    using System.Collections.Generic;

    /// <summary>
    /// location
    /// </summary>
    public class ZennoVexCommonLocationsLocationDto
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonLocationsLocationDto class.
        /// </summary>
        public ZennoVexCommonLocationsLocationDto()
        {
        }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexCommonLocationsLocationDto class.
        /// </summary>
        /// <param name="name">Id</param>
        /// <param name="shortName">Id</param>
        /// <param name="levelId">Id</param>
        /// <param name="levelStr">Id</param>
        /// <param name="organizationId">Id</param>
        /// <param name="parentLocationId">Id</param>
        /// <param name="parentLocationName">Id</param>
        /// <param name="isActive">Id</param>
        /// <param name="importedId">Id</param>
        /// <param name="hierarchy">Id</param>
        /// <param name="evariables">Id</param>
        /// <param name="evariablesPercentage">Id</param>
        /// <param name="primaryLanguage">Primary Language</param>
        /// <param name="levelNameTranslationId">Level Name
        /// Translation</param>
        /// <param name="lastUpdatedAt">Last Updated At</param>
        /// <param name="createdAt">Created At</param>
        /// <param name="dateFormat">Id</param>
        /// <param name="timeFormat">Id</param>
        /// <param name="startingDayOfWeek">Id</param>
        /// <param name="removeIfUnselected">Id</param>
        /// <param name="timeZoneId">Id</param>
        /// <param name="displayName">Display Name</param>
        /// <param name="hasChildren">Id</param>
        /// <param name="isBatchImported">Id</param>
        public ZennoVexCommonLocationsLocationDto(long? id = default(long?), string name = default(string), string shortName = default(string), long? levelId = default(long?), string levelStr = default(string), long? organizationId = default(long?), long? parentLocationId = default(long?), string parentLocationName = default(string), bool? isActive = default(bool?), string importedId = default(string), string hierarchy = default(string), System.Collections.Generic.IDictionary<string, long?> evariables = default(System.Collections.Generic.IDictionary<string, long?>), System.Collections.Generic.IDictionary<string, string> evariablesPercentage = default(System.Collections.Generic.IDictionary<string, string>), ZennoVexCommonSystemAdminSystemLanguageDto primaryLanguage = default(ZennoVexCommonSystemAdminSystemLanguageDto), long? levelNameTranslationId = default(long?), System.DateTime? lastUpdatedAt = default(System.DateTime?), System.DateTime? createdAt = default(System.DateTime?), string dateFormat = default(string), string timeFormat = default(string), string startingDayOfWeek = default(string), bool? removeIfUnselected = default(bool?), string timeZoneId = default(string), string displayName = default(string), bool? hasChildren = default(bool?), bool? isBatchImported = default(bool?))
        {
            // Every field arrives through a nullable parameter that defaults to null, so a caller
            // can set any subset by name and the rest stay null, which Newtonsoft.Json writes as
            // explicit nulls unless the serializer settings say otherwise.
            Id = id;
            Name = name;
            ShortName = shortName;
            LevelId = levelId;
            LevelStr = levelStr;
            OrganizationId = organizationId;
            ParentLocationId = parentLocationId;
            ParentLocationName = parentLocationName;
            IsActive = isActive;
            ImportedId = importedId;
            Hierarchy = hierarchy;
            // Evariables and EvariablesPercentage are kept as the caller's dictionary instances,
            // so later changes made by the caller show up in this object and in what is
            // serialized.
            Evariables = evariables;
            EvariablesPercentage = evariablesPercentage;
            // PrimaryLanguage is a nested object; it holds only what the service sent and stays
            // null when the field is missing.
            PrimaryLanguage = primaryLanguage;
            LevelNameTranslationId = levelNameTranslationId;
            // LastUpdatedAt and CreatedAt are nullable DateTime values whose Kind depends on how
            // the JSON text was written and on the serializer's date handling, so compare them
            // with care.
            LastUpdatedAt = lastUpdatedAt;
            CreatedAt = createdAt;
            DateFormat = dateFormat;
            TimeFormat = timeFormat;
            StartingDayOfWeek = startingDayOfWeek;
            RemoveIfUnselected = removeIfUnselected;
            TimeZoneId = timeZoneId;
            // DisplayName has a private setter, so outside this class it can only be set here or
            // by Newtonsoft.Json, which can use private setters on properties marked with
            // JsonProperty.
            DisplayName = displayName;
            HasChildren = hasChildren;
            IsBatchImported = isBatchImported;
        }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "shortName")]
        public string ShortName { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "levelId")]
        public long? LevelId { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "levelStr")]
        public string LevelStr { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "organizationId")]
        public long? OrganizationId { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "parentLocationId")]
        public long? ParentLocationId { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "parentLocationName")]
        public string ParentLocationName { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "isActive")]
        public bool? IsActive { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "importedId")]
        public string ImportedId { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "hierarchy")]
        public string Hierarchy { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "evariables")]
        public System.Collections.Generic.IDictionary<string, long?> Evariables { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "evariablesPercentage")]
        public System.Collections.Generic.IDictionary<string, string> EvariablesPercentage { get; set; }

        /// <summary>
        /// Gets or sets primary language.
        /// </summary>
        [JsonProperty(PropertyName = "primaryLanguage")]
        public ZennoVexCommonSystemAdminSystemLanguageDto PrimaryLanguage { get; set; }

        /// <summary>
        /// Get: Level Name Translation
        /// </summary>
        [JsonProperty(PropertyName = "levelNameTranslationId")]
        public long? LevelNameTranslationId { get; set; }

        /// <summary>
        /// Get: Last Updated At
        /// </summary>
        [JsonProperty(PropertyName = "lastUpdatedAt")]
        public System.DateTime? LastUpdatedAt { get; set; }

        /// <summary>
        /// Get: Created At
        /// </summary>
        [JsonProperty(PropertyName = "createdAt")]
        public System.DateTime? CreatedAt { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "dateFormat")]
        public string DateFormat { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "timeFormat")]
        public string TimeFormat { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "startingDayOfWeek")]
        public string StartingDayOfWeek { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "removeIfUnselected")]
        public bool? RemoveIfUnselected { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "timeZoneId")]
        public string TimeZoneId { get; set; }

        /// <summary>
        /// Get: Display Name
        /// </summary>
        [JsonProperty(PropertyName = "displayName")]
        public string DisplayName { get; private set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "hasChildren")]
        public bool? HasChildren { get; set; }

        /// <summary>
        /// Get: Id
        /// </summary>
        [JsonProperty(PropertyName = "isBatchImported")]
        public bool? IsBatchImported { get; set; }
    }
}
