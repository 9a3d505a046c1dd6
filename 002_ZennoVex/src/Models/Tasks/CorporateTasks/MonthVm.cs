using System.ComponentModel;

namespace ZennoVex.Models.Tasks.CorporateTasks
{
    /// <summary>
    /// Month of a yearly recurring occurrence, numbered as the server does (January is 1).
    /// </summary>
    public enum MonthVm
    {
        [Description("MobileJanuary")]
        January = 1,

        [Description("MobileFebruary")]
        February = 2,

        [Description("MobileMarch")]
        March = 3,

        [Description("MobileApril")]
        April = 4,

        [Description("MobileMay")]
        May = 5,

        [Description("MobileJune")]
        June = 6,

        [Description("MobileJuly")]
        July = 7,

        [Description("MobileAugust")]
        August = 8,

        [Description("MobileSeptember")]
        September = 9,

        [Description("MobileOctober")]
        October = 10,

        [Description("MobileNovember")]
        November = 11,

        [Description("MobileDecember")]
        December = 12
    }
}
