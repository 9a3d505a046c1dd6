using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.StoreVisits
{
    /// <summary>
    /// The view side of ScheduledDateFilter, with the same values; NoFilter is its All.
    /// </summary>
    public enum ScheduledDateFilterVm
    {
        NoFilter = 0,

        [Description(AppStringKeys.MobileLast12Months)]
        Last12Months = 1,

        [Description(AppStringKeys.MobileLast6Months)]
        Last6Month = 2,

        [Description(AppStringKeys.MobileLast30Days)]
        Last30Days = 3,

        [Description(AppStringKeys.MobileLast7Days)]
        Last7Days = 4,

        [Description(AppStringKeys.MobileNext7Days)]
        Next7Days = 5,

        [Description(AppStringKeys.MobileNext30Days)]
        Next30Days = 6
    }
}
