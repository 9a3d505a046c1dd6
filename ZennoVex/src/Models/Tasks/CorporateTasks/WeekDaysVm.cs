using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// Days as DayOfWeek numbers them; Undefined (-1) is the WeekDay of an entry that names no weekday.
    /// </summary>
    public enum WeekDaysVm
    {
        [Description(AppStringKeys.MobileUndefined)]
        Undefined = -1,

        [Description(AppStringKeys.MobileSunday)]
        Sunday = 0,

        [Description(AppStringKeys.MobileMonday)]
        Monday = 1,

        [Description(AppStringKeys.MobileTuesday)]
        Tuesday = 2,

        [Description(AppStringKeys.MobileWednesday)]
        Wednesday = 3,

        [Description(AppStringKeys.MobileThursday)]
        Thursday = 4,

        [Description(AppStringKeys.MobileFriday)]
        Friday = 5,

        [Description(AppStringKeys.MobileSaturday)]
        Saturday = 6
    }
}
