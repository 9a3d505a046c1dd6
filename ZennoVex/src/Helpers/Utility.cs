using System;

namespace ZennoVex.Helpers
{
    /// <summary>
    /// Argument checks shared by the helpers.
    /// </summary>
    public static class Utility
    {
        /// <summary>
        /// Throws ArgumentNullException naming the argument when the value is null.
        /// </summary>
        public static void ThrowIfNull(object value, string argumentName)
        {
            if (value == null)
            {
                throw new ArgumentNullException(argumentName);
            }
        }
    }
}
