using System;

namespace ZennoVex.Services.Navigation.Attributes
{
    /// <summary>
    /// Used to identify that vm page should be full screen
    /// </summary>
    public class FullScreenAttribute : Attribute
    {
        /// <summary>
        /// The internal constructor means this attribute can only be applied inside this assembly.
        /// </summary>
        internal FullScreenAttribute()
        {
        }
    }
}
