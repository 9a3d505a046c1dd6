/*
 * Derives display and state for status enum values from their StatusAttribute. Status pulls a
 * Status property from an object by reflection. The icon and label methods check the same cases in
 * the same order: a local item first, then an explicit overdue flag unless the status is completed
 * or closed, then the attribute's date-based overdue rule, and finally the attribute's own image
 * or localized text. The DateTimeOffset overloads pass only the DateTime part on.
 */
using System;
using System.Reflection;
using ZennoVex.Extensions;
using ZennoVex.Resources;
using ZennoVex.Services.Utilities.Multilingual;
using Splat;
using Xamarin.Forms;

namespace ZennoVex.Models.Common
{
    public static class StatusExtension
    {
        public static Enum Status(this IStatusConvertible taskData)
        {
            try
            {
                // Any exception from the reflection lookup yields null, as does a missing Status
                // property or one that does not hold an Enum.
                return taskData?.GetType().GetProperty("Status")?.GetValue(taskData) as Enum;
            }
            catch (Exception)
            {
                return default;
            }
        }

        public static ImageSource GetImageSource(this Enum p, DateTimeOffset? dueDate = default, bool isLocal = false, bool isDueTime = false, bool isOverdue = false)
        {
            // Passes the offset's DateTime, which keeps the clock time but drops the offset.
            return p.GetImageSource(dueDate?.DateTime, isLocal, isDueTime, isOverdue);
        }

        private static bool IsCompletedOrClosed(Enum p)
        {
            // Matches the attribute's StringId against four completed or closed keys. A null
            // status, or one without the attribute, returns false.
            return p?.GetAttr<StatusAttribute>()?.StringId == "MobileCompleted"
                   || p?.GetAttr<StatusAttribute>()?.StringId == "MobileClosed"
                   || p?.GetAttr<StatusAttribute>()?.StringId == "MobileFilterClosed"
                   || p?.GetAttr<StatusAttribute>()?.StringId == "MobileComplete";
        }

        public static ImageSource GetImageSource(this Enum p, DateTime? dueDate, bool isLocal = false, bool isDueTime = false, bool isOverdue = false)
        {

            if (isLocal)
            {
                return ImageSource.FromFile("status_scheduled.png");
            }

            // An explicit overdue flag wins over the attribute, but completed or closed statuses
            // keep their normal icon.
            if (isOverdue && !IsCompletedOrClosed(p))
            {
                return ImageSource.FromFile("status_overdue.png");
            }

            var attr = p.GetAttr<StatusAttribute>();

            // The date-based overdue check runs only for statuses whose attribute has an image
            // name.
            if (attr != null && !string.IsNullOrEmpty(attr.ImageName))
            {
                if (IsOverdue(dueDate, attr, isDueTime))
                {
                    return ImageSource.FromFile("status_overdue.png");
                }
               
                return ImageSource.FromFile(attr.ImageName);
            }

            // Without an attribute or image name, a file source is still returned rather than
            // null.
            return ImageSource.FromFile("");
        }

        public static string GetStatusLabel(this Enum p, DateTimeOffset? dueDate = default, bool isLocal = false, bool isDueTime = false, bool isOverdue = false)
        {
            return p.GetStatusLabel(dueDate?.DateTime, isLocal, isDueTime, isOverdue);
        }

        public static string GetStatusLabel(this Enum p, DateTime? dueDate, bool isLocal = false, bool isDueTime = false, bool isOverdue = false)
        {
            var value = string.Empty;

            if (isLocal)
            {
                value = AppStrings.Queued;
            }
            else if (isOverdue && !IsCompletedOrClosed(p))
            {
                value = AppStrings.Overdue;
            }
            else
            {
                var attribute = p.GetAttr<StatusAttribute>();

                if (attribute != default && !string.IsNullOrEmpty(attribute.StringId))
                {
                    // Text is looked up by StringId in the multilingual service, which is resolved
                    // through Splat's locator. An overdue status shows AppStrings.Overdue instead.
                    value = IsOverdue(dueDate, attribute, isDueTime) ? AppStrings.Overdue : Locator.Current.GetService<IMultilingualService>()[(attribute.StringId)];

                    // Upper-casing also applies to the Overdue text when the attribute asks for
                    // it.
                    if (attribute.IsLabelUpperCase)
                    {
                        value = value.ToUpper();
                    }
                }
            }

            // An empty result is only written to the console, and the empty string is still
            // returned.
            if (string.IsNullOrWhiteSpace(value))
            {
                Console.Write("Wrong Status");
            }

            return value;
        }
       
        public static bool IsOverdue(this Enum p, DateTimeOffset? dueDate, bool isDueTime = false)
        {
            return p.IsOverdue(dueDate?.DateTime, isDueTime);
        }
      
        public static bool IsOverdue(this Enum p, DateTime? dueDate, bool isDueTime = false)
        {
            var prop = p.GetAttr<StatusAttribute>();

            // A missing due date, or a status without the attribute, is never overdue.
            if (dueDate == null || prop is null)
            {
                return false;
            }

            if (prop.CanBeOverdue)
            {

                // When isDueTime is set, the full date and time goes to IsPassed; otherwise the
                // date goes to IsDayPassed.
                return !isDueTime ? ((DateTime)dueDate).IsDayPassed() : ((DateTime)dueDate).IsPassed();
            }

            return false;
        }

        /// <summary>
        /// Applies the same rule as the public IsOverdue to an attribute the caller has already
        /// fetched, so the attribute is not looked up a second time.
        /// </summary>
        private static bool IsOverdue(DateTime? dueDate, StatusAttribute attr, bool isDueTime = false)
        {
            if (dueDate == null)
            {
                return false;
            }

            if (attr.CanBeOverdue)
            {
                return !isDueTime ? ((DateTime)dueDate).IsDayPassed() : ((DateTime)dueDate).IsPassed();
            }

            return false;
        }

        public static bool IsOpen(this Enum p)
        {
            return p.GetAttr<StatusAttribute>().IsOpen;
        }
    }
}
