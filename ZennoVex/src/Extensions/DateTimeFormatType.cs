/*
 * Flags for date and time formats. Each date style and TimeFormat is a single bit, and each
 * DateTime member combines one date style with TimeFormat; for example, DateTimeShortFormat is 8 |
 * 2 = 10.
 */
using System;
using Syncfusion.GridCommon.ScrollAxis;
using ZennoVex.Models.Tasks;

namespace ZennoVex.Extensions
{
    [Flags]
    public enum DateTimeFormatType
    {
        DateFormat = 1 << 0,
        TimeFormat = 1 << 1,
        DateSmallFormat = 1 << 2,
        DateShortFormat = 1 << 3,
        DateLongFormat = 1 << 4,
        
        DateTimeFormat = DateFormat | TimeFormat,
        DateTimeSmallFormat = DateSmallFormat | TimeFormat,
        DateTimeShortFormat = DateShortFormat | TimeFormat,
        DateTimeLongFormat = DateLongFormat | TimeFormat
    }
}
