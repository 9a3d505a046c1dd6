/*
 * Carries a saved distribution list as JSON through Newtonsoft.Json. The list is a named set of
 * locations split into included and excluded lists, an optional single location id, and language
 * data with translations per language. Each property maps to the camelCase key in its JsonProperty
 * attribute, so C# names can change without changing the wire format. The class holds no logic;
 * callers fill it either through the property setters or through the constructor whose parameters
 * are all optional.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTasksDistributionListModel
    {
        /// <summary>
        /// Initializes a new instance of the ZennoVexApiModelsTasksDistributionListModel class.
        /// </summary>
        public ZennoVexApiModelsTasksDistributionListModel() { }

        /// <summary>
        /// Initializes a new instance of the ZennoVexApiModelsTasksDistributionListModel class.
        /// </summary>
        public ZennoVexApiModelsTasksDistributionListModel(long? id = default(long?), string name = default(string), IList<ZennoVexApiModelsLocationModel> excludedLocations = default(IList<ZennoVexApiModelsLocationModel>), IList<ZennoVexApiModelsLocationModel> includedLocations = default(IList<ZennoVexApiModelsLocationModel>), long? locationId = default(long?), string primaryLanguageIsoCode = default(string), string multilingualStatus = default(string), IList<ZennoVexCommonSystemAdminSystemLanguageDto> languages = default(IList<ZennoVexCommonSystemAdminSystemLanguageDto>), IDictionary<string, ZennoVex2DtoTasksDistributionListTranslationDto> translation = default(IDictionary<string, ZennoVex2DtoTasksDistributionListTranslationDto>))
        {
            // Every parameter defaults to null, so any subset can be passed by name. A call with
            // no arguments binds to the parameterless constructor instead, because C# prefers the
            // overload without optional parameters.
            Id = id;
            Name = name;
            ExcludedLocations = excludedLocations;
            IncludedLocations = includedLocations;
            LocationId = locationId;
            PrimaryLanguageIsoCode = primaryLanguageIsoCode;
            MultilingualStatus = multilingualStatus;
            Languages = languages;
            Translation = translation;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// The excluded and included lists are independent; nothing here checks that a location
        /// appears in only one of them.
        /// </summary>
        [JsonProperty(PropertyName = "excludedLocations")]
        public IList<ZennoVexApiModelsLocationModel> ExcludedLocations { get; set; }

        [JsonProperty(PropertyName = "includedLocations")]
        public IList<ZennoVexApiModelsLocationModel> IncludedLocations { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public long? LocationId { get; set; }

        [JsonProperty(PropertyName = "primaryLanguageIsoCode")]
        public string PrimaryLanguageIsoCode { get; set; }

        [JsonProperty(PropertyName = "multilingualStatus")]
        public string MultilingualStatus { get; set; }

        [JsonProperty(PropertyName = "languages")]
        public IList<ZennoVexCommonSystemAdminSystemLanguageDto> Languages { get; set; }

        /// <summary>
        /// Keyed by string, with entries taken as the JSON object holds them; nothing checks that
        /// the keys match Languages or PrimaryLanguageIsoCode.
        /// </summary>
        [JsonProperty(PropertyName = "translation")]
        public IDictionary<string, ZennoVex2DtoTasksDistributionListTranslationDto> Translation { get; set; }
    }
}
