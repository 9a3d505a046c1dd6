/*
 * Device kinds to match against; Kindle is zero and carries the Description text amazon.
 */
using System.ComponentModel;

namespace ZennoVex.Providers.DeviceInfo
{
    public enum DeviceInfo
    {
        [Description("amazon")]
        Kindle = 0,
    }
}
