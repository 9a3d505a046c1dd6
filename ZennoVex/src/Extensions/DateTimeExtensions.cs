/*
 * Compares, formats and converts dates, times and minute counts for display and for the server
 * API. Display formatting reads its patterns from the IUserProfileService resolved through Splat's
 * Locator, returns empty text when no service is registered, and takes its words from AppStrings.
 * The passed-time tests round the gap to now upward with Math.Ceiling, so a moment counts as
 * passed only once it is at least one whole unit behind. Helper methods convert hours between
 * 12-hour and 24-hour form in both directions.
 */
using System;
using System.Linq;
using Splat;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.Extensions
{
    public static class DateTimeExtensions
    {
        public static bool IsPassed(this DateTime self)
        {
            // Example: 1.5 s ago gives ceiling(-1.5) = -1, so it has passed; 0.5 s ago gives
            // ceiling(-0.5) = 0, so it has not yet.
            return Math.Ceiling((self - DateTime.Now).TotalSeconds) < 0;
        }

        public static bool IsDayPassed(this DateTime self)
        {
            return Math.Ceiling((self - DateTime.Now).TotalDays) < 0;
        }

        public static bool IsUtcDayPassed(this DateTime self)
        {
            // SpecifyKind relabels the value as UTC without shifting it, so self must already hold
            // UTC clock time.
            return Math.Ceiling((DateTime.SpecifyKind(self, DateTimeKind.Utc) - DateTime.UtcNow).TotalDays) < 0;
        }

        public static double GetDaysPassed(this DateTime self)
        {
            // Signed whole days from today to self's date, ignoring time of day: tomorrow gives 1
            // and yesterday gives -1.
            return Math.Ceiling((self.Date - DateTime.Now.Date).TotalDays);
        }

        public static DateTime StartOfWeek(this DateTime dt, DayOfWeek startOfWeek)
        {
            // Example: Wednesday with Monday as the start goes 3 - 1 = 2 days back; Sunday gives 0
            // - 1 = -1, which wraps to 6.
            int diff = (int)dt.DayOfWeek - (int)startOfWeek;
            if (diff < 0)
            {
                diff += 7;
            }

            return dt.AddDays(-1 * diff)
                     .Date;
        }

        public static bool InRange(this DateTime? dateToCheck, DateTime? startDate, DateTime? endDate)
        {
            // Compares dates only, inclusive at both ends; any null argument gives false.
            if (!dateToCheck.HasValue || !startDate.HasValue || !endDate.HasValue)
            {
                return false;
            }

            return dateToCheck.Value.Date >= startDate.Value.Date && dateToCheck.Value.Date <= endDate.Value.Date;
        }

        public static DateTime ToMidDay(this DateTime date)
        {
            // Subtracting each component lands on midnight of the same date, and then 12 hours are
            // added; Kind is kept, and ticks below a millisecond are not cleared.
            var result = date.AddHours(-date.Hour);
            result = result.AddMinutes(-date.Minute);
            result = result.AddSeconds(-date.Second);
            result = result.AddMilliseconds(-date.Millisecond);

            result = result.AddHours(12);

            return result;
        }

        public static string ToServerApiFormat(this DateTime? date)
        {
            if (date.HasValue)
            {
                return ToServerApiFormat(date.Value);
            }

            return string.Empty;
        }

        public static string ToServerApiFormat(this DateTime date)
        {
            return date.ToString("yyyy-MM-dd");
        }

        public static string ToIsoFormat(this DateTime? date)
        {
            if (date.HasValue)
            {
                return ToIsoFormat(date.Value);
            }

            return string.Empty;
        }

        public static string ToIsoFormat(this DateTime date)
        {
            // FFFFFFF drops trailing zero digits, and the dot too when the fraction is zero; K
            // writes Z for UTC, the offset for Local, and nothing for Unspecified.
            return date.ToString("yyyy'-'MM'-'dd'T'HH':'mm':'ss.FFFFFFFK");
        }

        public static string ToWorkEffort(this int value)
        {
            TimeSpan t = TimeSpan.FromMinutes(value);
            // Hours come from TotalHours and are not capped at 24: 1500 minutes gives 25 hours and
            // 0 minutes.
            return $"{(int)t.TotalHours}{AppStrings.ShortHour} {t.Minutes}{AppStrings.ShortMinute}";
        }

        public static string ToTicketTimeLogged(this int value)
        {
            string result = "";

            // Works on the absolute value and adds the minus sign at the end. For example, -1530
            // gives "-1 day, 1 hr 30 min" in AppStrings words. Hours always appear, even as 0;
            // days and minutes appear only when they are nonzero.
            TimeSpan time = TimeSpan.FromMinutes(Math.Abs(value));

            int days  = time.Days;
            int hours = time.Hours;
            int mins  = time.Minutes;

            string daysString = "";
            if (days > 0)
            {
                daysString = days > 1 ? $"{days} {AppStrings.days}" : $"{days} {AppStrings.day}";
                daysString += ", ";
            }

            string hoursString = $"{0} {AppStrings.hrs}";
            if (hours > 0)
            {
                hoursString = hours > 1 ? $"{hours} {AppStrings.hrs}" : $"{hours} {AppStrings.hr}";
            }

            string minsString = "";
            if (mins > 0)
            {
                minsString = $"{mins} {AppStrings.min}";
            }

            result += !string.IsNullOrEmpty(daysString) ? daysString : "";
            result += hoursString;
            result += !string.IsNullOrEmpty(minsString) ? " " + minsString : "";

            if (value < 0)
            {
                result = "-" + result;
            }

            return result;
        }

        public static string ToDateTimeFormat(this DateTime? date, DateTimeFormatType formatType = DateTimeFormatType.DateFormat)
        {
            if (!date.HasValue)
            {
                return string.Empty;
            }

            return ToDateTimeFormat(date.Value, formatType);
        }

        public static string ToDateTimeFormat(this DateTime date, DateTimeFormatType formatType = DateTimeFormatType.DateFormat)
        {
            // MaxValue is shown as the no-due-date text.
            if (date.Equals(DateTime.MaxValue))
            {
                return AppStrings.NoDueDate;
            }

            IUserProfileService userProfileService = Locator.Current.GetService<IUserProfileService>();

            if (userProfileService == null)
            {
                return string.Empty;
            }

            string result = string.Empty;

            // The first date flag found, in the order Date, Small, Short, Long, picks the profile
            // pattern. Any exception, such as a null Profile or a bad pattern, falls back to
            // MM/dd/yyyy. When no flag matches, the date part stays empty.
            try
            {
                if (formatType.IsContain(DateTimeFormatType.DateFormat))
                {
                    result = date.ToString(userProfileService.Profile.DateFormat);
                }
                else if (formatType.IsContain(DateTimeFormatType.DateSmallFormat))
                {
                    result = date.ToString(userProfileService.Profile.SmallFormat);
                }
                else if (formatType.IsContain(DateTimeFormatType.DateShortFormat))
                {
                    result = date.ToString(userProfileService.Profile.ShortFormat);
                }
                else if (formatType.IsContain(DateTimeFormatType.DateLongFormat))
                {
                    result = date.ToString(userProfileService.Profile.LongFormat);
                }
            }
            catch
            {
                result = date.ToString("MM/dd/yyyy");
            }

            // Time is added only when the profile has a time pattern; it stands alone when there
            // is no date part, and otherwise is joined to it through the DateAtTime template.
            if (formatType.IsContain(DateTimeFormatType.TimeFormat))
            {
                if (!string.IsNullOrEmpty(userProfileService.Profile?.TimeFormat))
                {
                    if (string.IsNullOrWhiteSpace(result))
                    {
                        result = date.ToTimeFormat();
                    }
                    else
                    {
                        result = StringHelper.Format(AppStrings.DateAtTime, result, date.ToTimeFormat());
                    }
                }
            }

            return result;
        }

        public static string ToDateTimeFormatOrNoDate(this DateTime? date, DateTimeFormatType formatType = DateTimeFormatType.DateFormat)
        {
            if (!date.HasValue)
            {
                return AppStrings.NoDueDate;
            }

            return ToDateTimeFormat(date.Value, formatType);
        }

        public static string ToTimeFormat(this DateTime date)
        {
            IUserProfileService service = Locator.Current.GetService<IUserProfileService>();

            if (service == null)
            {
                return string.Empty;
            }

            // Any H in the profile pattern means 24-hour output such as 13:05; otherwise 13:05
            // becomes 01:05 followed by the lowercased PM text.
            if (service.Profile.TimeFormat.Contains("H"))
            {
                return date.Hour.ToString("00") + ":" + date.Minute.ToString("00");
            }

            return
                string.Format("{0:00}:{1:00}", date.Hour.To12HourMode(), date.Minute) +
                (date.IsTimeAM() ? AppStrings.TimeAM.ToLower() : AppStrings.TimePM.ToLower());
        }

        public static string ToMonthYear(this DateTime date)
        {
            return date.ToString("MMMM yyyy");
        }

        public static string ToYear(this DateTime date)
        {
            return date.Year.ToString();
        }

        public static string ToMonthYear(this DateTime? date)
        {
            if (!date.HasValue)
            {
                return string.Empty;
            }

            return ToMonthYear(date.Value);
        }

        public static string ToHourText(this int value)
        {
            // The singular is used only for exactly 1, so 0 and negative values take the plural.
            return value + " " + (value == 1 ? AppStrings.Hour.ToLower() : AppStrings.Hours.ToLower());
        }

        public static string ToMinuteText(this int value)
        {
            return value + " " + (value == 1 ? AppStrings.Minute.ToLower() : AppStrings.Minutes.ToLower());
        }

        public static int To12HourMode(this int hour)
        {
            // 0 and 12 both map to 12, and later hours drop 12: 13 gives 1 and 23 gives 11.
            if (hour == 0 || hour == 12)
            {
                return 12;
            }

            if (hour < 12)
            {
                return hour;
            }

            return hour - 12;
        }

        public static int To24HourMode(this int hour, bool isAM)
        {
            // 12 AM is midnight, 0; 12 PM stays 12; other PM hours add 12, so 3 PM gives 15.
            if (hour == 12 && isAM)
            {
                return 0; //midnight
            }

            if (hour < 12 && (isAM))
            {
                return hour;
            }

            if (hour == 12 && !isAM)
            {
                return 12;
            }

            return hour + 12;
        }

        public static bool IsTimeAM(this DateTime date)
        {
            return date.Hour < 12;
        }
    }
}
