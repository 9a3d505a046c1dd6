/*
 * Extension methods that read the DeferredActionTypeVmAttribute on an enum value and turn it into
 * an icon, a localized label or a color. Icon and color look one step further: they follow the
 * attribute's ActionModuleTypeVm value and read the ActionModuleTypeVmAttribute on it. The label
 * comes from the IMultilingualService resolved through Splat's Locator on each call, so that
 * service has to be registered before ToLabel runs.
 */
using System;
using Splat;
using ZennoVex.Extensions;
using ZennoVex.Helpers;
using ZennoVex.Resources;
using ZennoVex.Services.Utilities.Multilingual;
using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace ZennoVex.Models.DeferredActions
{
    public static class DeferredActionTypeExtension
    {
        public static ImageSource? ToIconSource(this Enum deferredActionType)
        {
            var attr = (deferredActionType.GetAttr<DeferredActionTypeVmAttribute>());
            // If the enum value has no DeferredActionTypeVmAttribute, this chain yields null and
            // the method falls through to the empty-name image.
            var actionModuleTypeAttribute = attr?.ActionModuleTypeVm.GetAttr<ActionModuleTypeVmAttribute>();
            if (actionModuleTypeAttribute != null && !string.IsNullOrEmpty(actionModuleTypeAttribute.Icon))
            {
                return ImageSource.FromFile(actionModuleTypeAttribute.Icon);
            }
            // The fallback is an image source built from an empty file name rather than null.
            return ImageSource.FromFile("");
        }

        public static string ToLabel(this Enum deferredActionType)
        {
            var attr = deferredActionType.GetAttr<DeferredActionTypeVmAttribute>();
            if (attr != null && !string.IsNullOrEmpty(attr.StringId))
            {
                // The attribute's StringId is the key into the multilingual service. A value with
                // no attribute or an empty StringId gets an empty string.
                return Locator.Current.GetService<IMultilingualService>()[attr.StringId];
            }
            return string.Empty;
        }


        public static Color ToColor(this Enum deferredActionType)
        {
            var attr = deferredActionType.GetAttr<DeferredActionTypeVmAttribute>();
            var actionModuleTypeAttribute = attr?.ActionModuleTypeVm.GetAttr<ActionModuleTypeVmAttribute>();
            // Only null is checked here. Icon and StringId also reject empty strings, but an empty
            // ColorHex still goes to Color.FromHex.
            if (actionModuleTypeAttribute?.ColorHex != null)
            {
                return Color.FromHex(actionModuleTypeAttribute.ColorHex);
            }
            return Color.Black;
        }
    }
}
