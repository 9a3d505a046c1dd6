/*
 * Declares two attributes: one attaches a module type and an optional string id to a
 * deferred-action type, and the other attaches an optional icon name and hex colour to a module
 * type.
 */
using System;

namespace ZennoVex.Models.DeferredActions
{
    public class DeferredActionTypeVmAttribute : Attribute
    {
        /// <summary>
        /// Both constructors are internal, so only code in this assembly can apply these
        /// attributes.
        /// </summary>
        internal DeferredActionTypeVmAttribute(ActionModuleTypeVm actionModuleType, string stringId = null)
        {
            this.StringId = stringId;
            this.ActionModuleTypeVm = actionModuleType;
        }
        public string StringId { get; }
        public ActionModuleTypeVm ActionModuleTypeVm { get; }
    }
    
    public class ActionModuleTypeVmAttribute : Attribute
    {
        internal ActionModuleTypeVmAttribute(string icon = null, string colorHex = null)
        {
            this.Icon = icon;
            this.ColorHex = colorHex;
        }
        public string Icon { get; }
        public string ColorHex { get; }
    }
}
