using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Common
{
    /// <summary>
    /// Users changed since the last sync, with the ids of every user still managed.
    /// </summary>
    public class UsersSynchronizationDto
    {
        [JsonProperty(PropertyName = "managedUsers")]
        public IList<UserDto> ManagedUsers { get; set; }

        [JsonProperty(PropertyName = "allUsersIds")]
        public IList<string> AllUsersIds { get; set; }
    }

    /// <summary>
    /// Locations changed since the last sync, with the ids of every location still managed.
    /// </summary>
    public class LocationsSynchronizationDto
    {
        [JsonProperty(PropertyName = "managedLocations")]
        public IList<LocationDto> ManagedLocations { get; set; }

        [JsonProperty(PropertyName = "allLocationsIds")]
        public IList<string> AllLocationsIds { get; set; }
    }

    /// <summary>
    /// Roles changed since the last sync, their levels, and the ids of every role still managed.
    /// </summary>
    public class RolesSynchronizationDto
    {
        [JsonProperty(PropertyName = "managedRoles")]
        public IList<RoleDto> ManagedRoles { get; set; }

        [JsonProperty(PropertyName = "levels")]
        public IList<LevelShortDto> Levels { get; set; }

        [JsonProperty(PropertyName = "allRolesIds")]
        public IList<string> AllRolesIds { get; set; }
    }

    /// <summary>
    /// One page of users with the total count.
    /// </summary>
    public class UsersTotalDto
    {
        [JsonProperty(PropertyName = "users")]
        public IList<UserDto> Users { get; set; }

        [JsonProperty(PropertyName = "total")]
        public int Total { get; set; }
    }
}
