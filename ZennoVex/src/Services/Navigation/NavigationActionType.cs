/*
 * Lists the navigation actions from Push = 0 upward, with separate including and excluding pop-to
 * entries.
 */
namespace ZennoVex.Services.Navigation
{
    public enum NavigationActionType
    {
        Push = 0,
        Pop,
        PopToIncluding,
        PopToExcluding,
        PopToRoot,
        Clear,
        OrientationChanged
    }
}
