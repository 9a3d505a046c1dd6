/*
 * Subclasses NavigationPage without adding behavior; one constructor starts empty, and the other
 * passes root to the base as its first page.
 */
using Newtonsoft.Json;
using System.Collections.Concurrent;
using Xamarin.Forms;

namespace ZennoVex.Controls.FaultTolerant
{
    public class FaultTolerantNavigationPage : NavigationPage
    {
        public FaultTolerantNavigationPage()
        {
        }

        public FaultTolerantNavigationPage(Page root) : base(root)
        {
        }
    }
}
