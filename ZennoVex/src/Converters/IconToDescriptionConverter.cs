/*
 * Builds a spoken description for a dashboard button from its icon file name. The binding
 * parameter is used as a prefix, and the localized section name looked up from the file name is
 * appended to it.
 */
using System;
using System.Globalization;
using Xamarin.Forms;
using ZennoVex.Resources;

namespace ZennoVex.Converters
{
    public class IconToDescriptionConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null parameter adds nothing, and an unknown or non-string icon adds an empty
            // string, so the result is then just the prefix. For example, a parameter "Button "
            // with "dashboard_btn_kb.png" gives "Button " followed by AppStrings.KnowledgeBase.
            return (parameter?.ToString()) + GetImageName(value as string);
        }

        private string GetImageName(string fileName)
        {
            // Each section has an active and an inactive icon name, and both map to the same text,
            // so the description does not change with the button's selected state.
            switch (fileName)
            {
                case "dashboard_btn_tasks_active.png":
                case "dashboard_btn_tasks.png":
                    {
                        return AppStrings.MyTasks;
                    }
                case "dashboard_btn_location_active.png":
                case "dashboard_btn_location.png":
                    {
                        return AppStrings.LocationTasks;
                    }
                case "dashboard_btn_reporting_active.png":
                case "dashboard_btn_reporting.png":
                    {
                        return AppStrings.ReportingLocations;
                    }
                case "dashboard_btn_orgtools_active.png":
                case "dashboard_btn_orgtools.png":
                    {
                        return AppStrings.OrganizationTools;
                    }
                case "dashboard_btn_departments_active.png":
                case "dashboard_btn_departments.png":
                    {
                        return AppStrings.DepartmentTasks;
                    }
                case "dashboard_btn_kb_active.png":
                case "dashboard_btn_kb.png":
                    {
                        return AppStrings.KnowledgeBase;
                    }
                default:
                    return string.Empty;
            }
        }

        /// <summary>
        /// Returns a fresh empty object instead of throwing, so a two-way binding gets no usable
        /// value back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return new object();
        }
    }
}
