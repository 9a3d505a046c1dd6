using System.ComponentModel;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// Day of the week of a recurring occurrence, numbered from Sunday (0); Undefined (-1) is no weekday.
    /// </summary>
    public enum WeekDaysVm
    {
        [Description("MobileUndefined")]
        Undefined = -1,

        [Description("MobileSunday")]
        Sunday = 0,

        [Description("MobileMonday")]
        Monday = 1,

        [Description("MobileTuesday")]
        Tuesday = 2,

        [Description("MobileWednesday")]
        Wednesday = 3,

        [Description("MobileThursday")]
        Thursday = 4,

        [Description("MobileFriday")]
        Friday = 5,

        [Description("MobileSaturday")]
        Saturday = 6
    }
}
