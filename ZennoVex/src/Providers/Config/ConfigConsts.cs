/*
 * String key constants on a struct. The values of DomainUrlParam and SharedDeviceParam drop the
 * Param suffix.
 */
namespace ZennoVex.Providers.Config
{
    public struct ConfigConsts
    {
        public const string DomainUrlParam = "DomainUrl";
        public const string UserId = "UserId";
        public const string SharedDeviceParam = "SharedDevice";
        public const string ChangeDomain = "ChangeDomain";
        public const string BypassAutoRedirect = "BypassAutoRedirect";

    }
}
