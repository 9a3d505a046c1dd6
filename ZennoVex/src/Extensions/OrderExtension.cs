using System;

namespace ZennoVex.Extensions
{
    public static class OrderExtension
    {
        /// <summary>
        /// The place the member's Order attribute gives it; a member without one comes first.
        /// </summary>
        public static int GetOrder(this Enum value)
        {
            return value.GetAttr<OrderAttribute>()?.Order ?? 0;
        }
    }
}
