using System;

namespace ZennoVex.Services.Navigation.Attributes
{
    /// <summary>
    /// Used to identify that *sidebar menu* should be opened once vm is opening
    /// </summary>
    public class MasterAttribute : Attribute
    {
        /// <summary>
        /// The internal constructor limits use to this assembly.
        /// </summary>
        internal MasterAttribute()
        {
        }
    }
}
