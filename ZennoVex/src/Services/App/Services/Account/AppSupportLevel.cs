/*
 * Support states that GetDomainInfo returns; UNKNOWN stands apart at 100 rather than following on
 * at 3.
 */
namespace ZennoVex.Services.App.Services.Account
{
    public enum AppSupportLevel
    {
        SUPPORTED = 0,
        NOT_SUPPORTED = 1,
        EXPIRED = 2,
        UNKNOWN = 100
    }
}
