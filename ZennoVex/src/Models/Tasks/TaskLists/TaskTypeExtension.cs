/*
 * Turns an enum value's TaskTypeAttribute into an icon or a localized label. When the attribute or
 * its field is missing, it writes "Wrong Type" to the console and returns a fallback.
 */
using System;
using ZennoVex.Extensions;
using ZennoVex.Services.Utilities.Multilingual;
using Splat;
using Xamarin.Forms;

namespace ZennoVex.Models.Tasks.TaskLists
{
    public static class TaskTypeExtension
    {
        public static ImageSource GetTypeIcon(this Enum p)
        {
            var attr = p.GetAttr<TaskTypeAttribute>();
            if (attr != null && !string.IsNullOrEmpty(attr.ImageName))
            {
                return ImageSource.FromFile(attr.ImageName);
            }
            Console.Write("Wrong Type");
            // Falls back to an image source with an empty file name rather than to null.
            return ImageSource.FromFile("");
        }

        public static string GetTypeLabel(this Enum p)
        {
            var attr = p.GetAttr<TaskTypeAttribute>();
            if (attr != null && !string.IsNullOrEmpty(attr.StringId))
            {
                // Resolved through the Splat locator on each call, then indexed by the attribute's
                // string id.
                return Locator.Current.GetService<IMultilingualService>()[attr.StringId];
            }
            Console.Write("Wrong Type");
            return string.Empty;
        }
    }
}
