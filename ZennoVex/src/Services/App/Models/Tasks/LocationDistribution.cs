/*
 * Groups the distribution locations with a custom-list flag and a saved distribution list.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class LocationDistribution
    {
        public SavedDistributionList SaveAsNewDistributionList { get; set; }

        public bool CustomDistributionList { get; set; }

        public List<TaskDistributionLocationModel> DistributionLocations { get; set; }
    }
}
