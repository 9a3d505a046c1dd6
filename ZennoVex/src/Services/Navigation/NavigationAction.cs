/*
 * One queued navigation step: Push uses Page, the PopTo types use PageId, and the other types use
 * only type and stack.
 */
using Xamarin.Forms;

namespace ZennoVex.Services.Navigation
{
    public class NavigationAction
    {
        public NavigationActionType NavigationActionType { get; set; }
        public NavigationStack NavigationStack { get; set; }
        public ContentPage Page { get; set; }
        public string PageId { get; set; }
    }
}
