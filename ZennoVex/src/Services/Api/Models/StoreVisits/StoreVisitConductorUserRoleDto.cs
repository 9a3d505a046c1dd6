/*
 * Carries an id, a name and a type string for a store visit conductor; the JSON key type is bound
 * to ConductorTypeStr.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.StoreVisits
{
    public class StoreVisitConductorUserRoleDto
    {
        [JsonProperty("id")]
        public string Id { get; set; }

        [JsonProperty("name")]
        public string Name { get; set; }

        [JsonProperty("type")]
        public string ConductorTypeStr { get; set; }
    }
}
