/*
 * Embedded fragment whose page is a new SidebarMenuPage.
 */
using ZennoVex.Views.MainPage;

namespace ZennoVex.Droid.Fragments
{
    public class SideBarMenuFragment : EmbeddedFragment
    {
        public SideBarMenuFragment()
        {
            Page = new SidebarMenuPage();
        }
    }
}
