/*
 * Declares a fluent builder of stack steps. Each method returns the transaction, so Push, PopTo,
 * Pop and Clear calls chain in one expression.
 */
using Xamarin.Forms;

namespace ZennoVex.Services.Navigation
{
    public interface INavigationTransaction
    {
        INavigationTransaction Push(ContentPage page, NavigationStack navigationStack);

        /// <summary>
        /// PopTo finds its target by page id. It defaults to NavigationStack.NotDefined and to
        /// inclusive true.
        /// </summary>
        INavigationTransaction PopTo(string pageId, NavigationStack navigationStack = NavigationStack.NotDefined, bool inclusive = true);

        INavigationTransaction Pop(NavigationStack navigationStack);

        INavigationTransaction Clear(NavigationStack navigationStack);
    }
}
