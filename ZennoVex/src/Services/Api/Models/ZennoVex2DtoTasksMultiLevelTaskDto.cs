using System.Collections.Generic;
using Newtonsoft.Json;
namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// One level of a multi-level task distribution. Locations come either from the inline include
    /// and exclude lists or from SavedDistrList.
    /// </summary>
    public class ZennoVex2DtoTasksMultiLevelTaskDto 
    {
        /// <summary>
        /// Used by the deserializer; everything starts null.
        /// </summary>
        public ZennoVex2DtoTasksMultiLevelTaskDto()
        {
        }

        /// <summary>
        /// All arguments are optional. The location lists and SavedDistrList are stored as given.
        /// </summary>
        public ZennoVex2DtoTasksMultiLevelTaskDto(long? id = null, string distributionListType = null, ZennoVexCommonRolesRoleDto role = null, ZennoVexCommonLocationsLevelDto level = null, IList<ZennoVexCommonLocationsLocationDto> exclDistrLocations = null, IList<ZennoVexCommonLocationsLocationDto> inclDistrLocations = null, ZennoVex2DtoTasksDistributionListDto savedDistrList = null, long? corporateTaskId = null, string status = null, bool? allowModifyDistrLocations = null, bool? allowModifyStartDueDates = null)
        {
            Id = id;
            DistributionListType = distributionListType;
            Role = role;
            Level = level;
            ExclDistrLocations = exclDistrLocations;
            InclDistrLocations = inclDistrLocations;
            SavedDistrList = savedDistrList;
            CorporateTaskId = corporateTaskId;
            Status = status;
            AllowModifyDistrLocations = allowModifyDistrLocations;
            AllowModifyStartDueDates = allowModifyStartDueDates;
        }

        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or Sets DistributionListType
        /// </summary>
        [JsonProperty(PropertyName = "distributionListType")]
        public string DistributionListType { get; set; }

        /// <summary>
        /// Gets or Sets Role
        /// </summary>
        [JsonProperty(PropertyName = "role")]
        public ZennoVexCommonRolesRoleDto Role { get; set; }

        /// <summary>
        /// Gets or Sets Level
        /// </summary>
        [JsonProperty(PropertyName = "level")]
        public ZennoVexCommonLocationsLevelDto Level { get; set; }

        /// <summary>
        /// Gets or Sets ExclDistrLocations
        /// </summary>
        [JsonProperty(PropertyName = "exclDistrLocations")]
        public IList<ZennoVexCommonLocationsLocationDto> ExclDistrLocations { get; set; }

        /// <summary>
        /// Gets or Sets InclDistrLocations
        /// </summary>
        [JsonProperty(PropertyName = "inclDistrLocations")]
        public IList<ZennoVexCommonLocationsLocationDto> InclDistrLocations { get; set; }

        /// <summary>
        /// Gets or Sets SavedDistrList
        /// </summary>
        [JsonProperty(PropertyName = "savedDistrList")]
        public ZennoVex2DtoTasksDistributionListDto SavedDistrList { get; set; }

        /// <summary>
        /// Gets or Sets CorporateTaskId
        /// </summary>
        [JsonProperty(PropertyName = "corporateTaskId")]
        public long? CorporateTaskId { get; set; }

        /// <summary>
        /// Gets or Sets Status
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        /// <summary>
        /// Gets or Sets AllowModifyDistrLocations
        /// </summary>
        [JsonProperty(PropertyName = "allowModifyDistrLocations")]
        public bool? AllowModifyDistrLocations { get; set; }

        /// <summary>
        /// Gets or Sets AllowModifyStartDueDates
        /// </summary>
        [JsonProperty(PropertyName = "allowModifyStartDueDates")]
        public bool? AllowModifyStartDueDates { get; set; }
    }
}
