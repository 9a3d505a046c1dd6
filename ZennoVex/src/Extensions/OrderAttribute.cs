using System;

namespace ZennoVex.Extensions
{
    /// <summary>
    /// Gives an enum member its place in a displayed sequence, apart from its numeric value.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public class OrderAttribute : Attribute
    {
        public OrderAttribute(int order)
        {
            Order = order;
        }

        public int Order { get; }
    }
}
