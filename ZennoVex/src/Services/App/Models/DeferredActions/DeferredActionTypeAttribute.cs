/*
 * Maps each DeferredActionType value to a strategy id string and a strategy Type through an
 * attribute on the enum member, and converts in both directions. When the attribute is missing,
 * the lookups give string.Empty, null or None instead of throwing.
 */
using System;
using ZennoVex.Extensions;

namespace ZennoVex.Services.App.Models.DeferredActions
{
    public class DeferredActionTypeAttribute : Attribute
    {
        /// <summary>
        /// Internal, so only this assembly can tag enum members with this attribute.
        /// </summary>
        internal DeferredActionTypeAttribute(string strategyId, Type strategyType)
        {
            this.StrategyId = strategyId;
            this.StrategyType = strategyType;
        }

        public string StrategyId { get; }
        public Type StrategyType { get; }
    }

    public static class DeferredActionTypeExtension
    {
        public static string ToStrategyId(this Enum deferredActionType)
        {
            var attr = deferredActionType.GetAttr<DeferredActionTypeAttribute>();
            if (attr != null && !String.IsNullOrEmpty(attr.StrategyId))
            {
                return attr.StrategyId;
            }
            return string.Empty;
        }

        public static Type ToStrategyType(this Enum deferredActionType)
        {
            var attr = deferredActionType.GetAttr<DeferredActionTypeAttribute>();
            if (attr != null && attr.StrategyType != null)
            {
                return attr.StrategyType;
            }

            return null;
        }

        /// <summary>
        /// Scans every enum value in Enum.GetValues order and returns the first value whose id
        /// equals strategyId. ToStrategyId never returns null, so a null id matches nothing, and a
        /// null or unknown id gives DeferredActionType.None.
        /// </summary>
        public static DeferredActionType FromStrategyId(this string strategyId)
        {
            var deferredActionTypes = Enum.GetValues(typeof(DeferredActionType));
            foreach (DeferredActionType type in deferredActionTypes)
            {
                if (Object.Equals(strategyId, type.ToStrategyId()))
                {
                    return type;
                }
            }

            return DeferredActionType.None;
        }
    }
}
