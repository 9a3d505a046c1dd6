/*
 * Pairs a list of managed locations with a list of all location ids.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Common
{
    public class LocationsSynchronizationInfo
    {
        public IList<Location> ManagedLocations { get; set; }
        public IList<string> AllLocationsIds { get; set; }
    }
}
