/*
 * Lists the choices for a day of the month. Each member has a Description holding the string key
 * of its ordinal label. Because each member's value is its day number, (int)DayOfMonthVm.Day15 is
 * 15 and (DayOfMonthVm)15 is Day15, with no lookup table needed.
 */
using System.ComponentModel;
using ZennoVex.Resources;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// Day1..Day31 hold the day number; Last (-1) stands for the last day or weekday of the month.
    /// </summary>
    public enum DayOfMonthVm
    {
        /// <summary>
        /// At -1 this member heads both the declaration order and the numeric order, ahead of Day1,
        /// and it shares no value with a real day.
        /// </summary>
        [Description(AppStringKeys.MobileLast)]
        Last = -1,

        /// <summary>
        /// The run has no 0. default(DayOfMonthVm) is 0, which names no member, so Enum.IsDefined
        /// returns false for it, just as it does for 32.
        /// </summary>
        [Description(AppStringKeys.MobileOrder1st)]
        Day1 = 1,

        [Description(AppStringKeys.MobileOrder2nd)]
        Day2 = 2,

        [Description(AppStringKeys.MobileOrder3rd)]
        Day3 = 3,

        [Description(AppStringKeys.MobileOrder4th)]
        Day4 = 4,

        [Description(AppStringKeys.MobileOrder5th)]
        Day5 = 5,

        [Description(AppStringKeys.MobileOrder6th)]
        Day6 = 6,

        [Description(AppStringKeys.MobileOrder7th)]
        Day7 = 7,

        [Description(AppStringKeys.MobileOrder8th)]
        Day8 = 8,

        [Description(AppStringKeys.MobileOrder9th)]
        Day9 = 9,

        [Description(AppStringKeys.MobileOrder10th)]
        Day10 = 10,

        [Description(AppStringKeys.MobileOrder11th)]
        Day11 = 11,

        [Description(AppStringKeys.MobileOrder12th)]
        Day12 = 12,

        [Description(AppStringKeys.MobileOrder13th)]
        Day13 = 13,

        [Description(AppStringKeys.MobileOrder14th)]
        Day14 = 14,

        [Description(AppStringKeys.MobileOrder15th)]
        Day15 = 15,

        [Description(AppStringKeys.MobileOrder16th)]
        Day16 = 16,

        [Description(AppStringKeys.MobileOrder17th)]
        Day17 = 17,

        [Description(AppStringKeys.MobileOrder18th)]
        Day18 = 18,

        [Description(AppStringKeys.MobileOrder19th)]
        Day19 = 19,

        [Description(AppStringKeys.MobileOrder20th)]
        Day20 = 20,

        /// <summary>
        /// The keys follow English ordinal suffixes: 21st, 22nd and 23rd, while 11th to 13th take
        /// th.
        /// </summary>
        [Description(AppStringKeys.MobileOrder21st)]
        Day21 = 21,

        [Description(AppStringKeys.MobileOrder22nd)]
        Day22 = 22,

        [Description(AppStringKeys.MobileOrder23rd)]
        Day23 = 23,

        [Description(AppStringKeys.MobileOrder24th)]
        Day24 = 24,

        [Description(AppStringKeys.MobileOrder25th)]
        Day25 = 25,

        [Description(AppStringKeys.MobileOrder26th)]
        Day26 = 26,

        [Description(AppStringKeys.MobileOrder27th)]
        Day27 = 27,

        [Description(AppStringKeys.MobileOrder28th)]
        Day28 = 28,

        /// <summary>
        /// Day29 to Day31 are listed for every month alike; the enum itself knows nothing of
        /// February or 30-day months.
        /// </summary>
        [Description(AppStringKeys.MobileOrder29th)]
        Day29 = 29,

        [Description(AppStringKeys.MobileOrder30th)]
        Day30 = 30,

        [Description(AppStringKeys.MobileOrder31st)]
        Day31 = 31
    }
}
