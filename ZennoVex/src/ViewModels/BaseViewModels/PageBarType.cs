/*
 * Lists the page bar kinds, with None = 0 and NavigationBar as the stub methods' default.
 */
namespace ZennoVex.ViewModels.BaseViewModels
{
    public enum PageBarType
    {
        None = 0,
        EmptyBar = 1,
        NavigationBar = 2,
        ModalBar = 3,
        PopupBar = 4
    }
}
