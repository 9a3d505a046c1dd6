using System.ComponentModel;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// Day of the month of a recurring occurrence; Day1..Day31 are the day numbers, Last the last one.
    /// </summary>
    public enum DayOfMonthVm
    {
        [Description("MobileOrder1st")]
        Day1 = 1,

        [Description("MobileOrder2nd")]
        Day2 = 2,

        [Description("MobileOrder3rd")]
        Day3 = 3,

        [Description("MobileOrder4th")]
        Day4 = 4,

        [Description("MobileOrder5th")]
        Day5 = 5,

        [Description("MobileOrder6th")]
        Day6 = 6,

        [Description("MobileOrder7th")]
        Day7 = 7,

        [Description("MobileOrder8th")]
        Day8 = 8,

        [Description("MobileOrder9th")]
        Day9 = 9,

        [Description("MobileOrder10th")]
        Day10 = 10,

        [Description("MobileOrder11th")]
        Day11 = 11,

        [Description("MobileOrder12th")]
        Day12 = 12,

        [Description("MobileOrder13th")]
        Day13 = 13,

        [Description("MobileOrder14th")]
        Day14 = 14,

        [Description("MobileOrder15th")]
        Day15 = 15,

        [Description("MobileOrder16th")]
        Day16 = 16,

        [Description("MobileOrder17th")]
        Day17 = 17,

        [Description("MobileOrder18th")]
        Day18 = 18,

        [Description("MobileOrder19th")]
        Day19 = 19,

        [Description("MobileOrder20th")]
        Day20 = 20,

        [Description("MobileOrder21st")]
        Day21 = 21,

        [Description("MobileOrder22nd")]
        Day22 = 22,

        [Description("MobileOrder23rd")]
        Day23 = 23,

        [Description("MobileOrder24th")]
        Day24 = 24,

        [Description("MobileOrder25th")]
        Day25 = 25,

        [Description("MobileOrder26th")]
        Day26 = 26,

        [Description("MobileOrder27th")]
        Day27 = 27,

        [Description("MobileOrder28th")]
        Day28 = 28,

        [Description("MobileOrder29th")]
        Day29 = 29,

        [Description("MobileOrder30th")]
        Day30 = 30,

        [Description("MobileOrder31st")]
        Day31 = 31,

        [Description("MobileLast")]
        Last = 32
    }
}
