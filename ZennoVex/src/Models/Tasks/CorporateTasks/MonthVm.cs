/*
 * Lists the twelve months, each with a Description holding the month's string key. Values run from
 * 1 to 12, as DateTime.Month does, so (MonthVm)date.Month gives the member; for example, 3 gives
 * March. There is no 0, so default(MonthVm) names no member.
 */
using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// Months numbered 1..12.
    /// </summary>
    public enum MonthVm
    {
        [Description(AppStringKeys.MobileJanuary)]
        January = 1,

        [Description(AppStringKeys.MobileFebruary)]
        February = 2,

        [Description(AppStringKeys.MobileMarch)]
        March = 3,

        [Description(AppStringKeys.MobileApril)]
        April = 4,

        [Description(AppStringKeys.MobileMay)]
        May = 5,

        [Description(AppStringKeys.MobileJune)]
        June = 6,

        [Description(AppStringKeys.MobileJuly)]
        July = 7,

        [Description(AppStringKeys.MobileAugust)]
        August = 8,

        [Description(AppStringKeys.MobileSeptember)]
        September = 9,

        [Description(AppStringKeys.MobileOctober)]
        October = 10,

        [Description(AppStringKeys.MobileNovember)]
        November = 11,

        [Description(AppStringKeys.MobileDecember)]
        December = 12
    }
}
