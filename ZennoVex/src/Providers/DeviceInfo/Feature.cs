/*
 * Features that can be queried; SpeachToText is the only member and therefore the default.
 */
namespace ZennoVex.Providers.DeviceInfo
{
    public enum Feature
    {
        SpeachToText,
    }
}
