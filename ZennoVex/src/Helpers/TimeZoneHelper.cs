/*
 * Converts a UTC offset in seconds to hours using a fixed table of cases, and throws for any
 * offset the table does not list.
 */
using System;

namespace ZennoVex.Helpers
{
    public class TimeZoneHelper
    {
        /// <summary>
        /// Maps a UTC offset in seconds to an offset in hours; for example, 19800 seconds gives 5.5
        /// hours.
        /// </summary>
        public static double ToWindowsTimeZoneOffset(double offset)
        {
            // The double is matched exactly, so a fractional or rounded input such as 19799.9
            // matches no case and reaches the default throw.
            switch (offset)
            {
                // Zero returns 0 hours; without this case a UTC offset would throw.
                case 0:
                    return 0;

                case -39600:
                    return -11;

                case -36000:
                    return -10;

                case -32400:
                    return -9;

                case -28800:
                    return -8;

                case -25200:
                    return -7;

                case -21600:
                    return -6;

                case -18000:
                    return -5;

                case -14400:
                    return -4;

                // Half-hour and three-quarter-hour offsets give fractions: -12600 / 3600 is -3.5,
                // and 20700 / 3600 is 5.75.
                case -12600:
                    return -3.5;

                case -10800:
                    return -3;

                case -7200:
                    return -2;

                case -3600:
                    return -1d;

                case 3600:
                    return 1;

                case 7200:
                    return 2;

                case 10800:
                    return 3;

                case 12600:
                    return 3.5;

                case 14400:
                    return 4;

                case 16200:
                    return 4.5;

                case 18000:
                    return 5;

                case 19800:
                    return 5.5;

                case 20700:
                    return 5.75;

                case 21600:
                    return 6;

                case 25200:
                    return 7;

                case 28800:
                    return 8;

                case 32400:
                    return 9;

                case 36000:
                    return 10;

                case 39600:
                    return 11;

                // Positive offsets go up to 46800 (13 hours), but negative ones stop at -39600
                // (-11 hours), so inputs such as -43200 or 50400 throw.
                case 43200:
                    return 12;

                case 46800:
                    return 13;

                // Any offset without its own case throws, so each supported offset needs its own case.
                default:
                    // Callers must catch the base Exception type to handle an unlisted offset.
                    throw new Exception("New offset need to be updated here");
            }
        }
    }
}
