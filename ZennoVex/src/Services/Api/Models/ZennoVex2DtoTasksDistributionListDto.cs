using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// Saved distribution list: which locations are included or excluded, plus per-language text in
    /// Translation.
    /// </summary>
    public class ZennoVex2DtoTasksDistributionListDto 
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVex2DtoTasksDistributionListDto" /> class.
        /// </summary>
        public ZennoVex2DtoTasksDistributionListDto()
        {
        }


        /// <summary>
        /// Initializes a new instance of the <see cref="ZennoVex2DtoTasksDistributionListDto" /> class.
        /// </summary>
        /// <param name="id">Gets or Sets Id</param>
        /// <param name="name">Gets or Sets Name</param>
        /// <param name="creator">Gets or Sets Creator</param>
        /// <param name="excludedLocations">Gets or Sets ExcludedLocations</param>
        /// <param name="includedLocations">Gets or Sets IncludedLocations</param>
        /// <param name="isDeleted">Gets or Sets IsDeleted</param>
        /// <param name="locationId">Gets or Sets LocationId</param>
        /// <param name="primaryLanguageIsoCode">Gets or Sets PrimaryLanguageIsoCode</param>
        /// <param name="multilingualStatus">Gets or Sets MultilingualStatus</param>
        /// <param name="languages">Gets or Sets Languages</param>
        /// <param name="translation">Gets or Sets Translation</param>
        public ZennoVex2DtoTasksDistributionListDto(long? id = null, string name = null, ZennoVexCommonCoreUserDto creator = null, IList<ZennoVexCommonLocationsLocationDto> excludedLocations = null, IList<ZennoVexCommonLocationsLocationDto> includedLocations = null, bool? isDeleted = null, long? locationId = null, string primaryLanguageIsoCode = null, string multilingualStatus = null, IList<ZennoVexCommonSystemAdminSystemLanguageDto> languages = null, IDictionary<string, ZennoVex2DtoTasksDistributionListTranslationDto> translation = null)
        {
            // Lists and the dictionary are stored as passed, not copied, so changes the caller
            // makes afterwards show up here.
            Id = id;
            Name = name;
            Creator = creator;
            ExcludedLocations = excludedLocations;
            IncludedLocations = includedLocations;
            IsDeleted = isDeleted;
            LocationId = locationId;
            PrimaryLanguageIsoCode = primaryLanguageIsoCode;
            MultilingualStatus = multilingualStatus;
            Languages = languages;
            // Translation is keyed by a string, which the JSON supplies as the object's property
            // names.
            Translation = translation;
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
        /// Gets or Sets Creator
        /// </summary>
        [JsonProperty(PropertyName = "creator")]
        public ZennoVexCommonCoreUserDto Creator { get; set; }

        /// <summary>
        /// Gets or Sets ExcludedLocations
        /// </summary>
        [JsonProperty(PropertyName = "excludedLocations")]
        public IList<ZennoVexCommonLocationsLocationDto> ExcludedLocations { get; set; }

        /// <summary>
        /// Gets or Sets IncludedLocations
        /// </summary>
        [JsonProperty(PropertyName = "includedLocations")]
        public IList<ZennoVexCommonLocationsLocationDto> IncludedLocations { get; set; }

        /// <summary>
        /// Gets or Sets IsDeleted
        /// </summary>
        [JsonProperty(PropertyName = "isDeleted")]
        public bool? IsDeleted { get; set; }

        /// <summary>
        /// Gets or Sets LocationId
        /// </summary>
        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }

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
        public IDictionary<string, ZennoVex2DtoTasksDistributionListTranslationDto> Translation { get; set; }
    }
}
