/*
 * Maps multilingual disabled to 0 and enabled to 1.
 */
namespace ZennoVex.ViewModels.Users
{
    public enum MultilingualIsEnableStatus
    {
        Disable = 0,

        Enable = 1
    }
}
