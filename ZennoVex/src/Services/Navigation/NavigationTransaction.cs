/*
 * Collects navigation steps in order for the navigation provider to execute. Each builder method
 * appends one NavigationAction and returns the same transaction, so calls can be chained. Only
 * Clear also removes steps already queued for its stack, which lets a later clear override earlier
 * steps. Nothing happens until a caller passes the transaction to Execute.
 */
using System.Collections.Generic;
using Xamarin.Forms;

namespace ZennoVex.Services.Navigation
{
    public class NavigationTransaction : INavigationTransaction
    {
        public List<NavigationAction> Actions { get; } = new List<NavigationAction>();

        public INavigationTransaction Push(ContentPage page, NavigationStack navigationStack)
        {
            Actions.Add(new NavigationAction { Page = page, NavigationActionType = NavigationActionType.Push, NavigationStack = navigationStack });
            return this;
        }

        public INavigationTransaction PopTo(string pageId, NavigationStack navigationStack = NavigationStack.NotDefined, bool inclusive = true)
        {
            // inclusive chooses whether the action type is PopToIncluding or PopToExcluding.
            Actions.Add(new NavigationAction { PageId = pageId, NavigationActionType = inclusive ? NavigationActionType.PopToIncluding : NavigationActionType.PopToExcluding, NavigationStack = navigationStack });
            return this;
        }

        public INavigationTransaction Pop(NavigationStack navigationStack = NavigationStack.NotDefined)
        {
            Actions.Add(new NavigationAction { NavigationActionType = NavigationActionType.Pop, NavigationStack = navigationStack });
            return this;
        }

        public INavigationTransaction PopToRoot(NavigationStack navigationStack = NavigationStack.NotDefined)
        {
            Actions.Add(new NavigationAction { NavigationActionType = NavigationActionType.PopToRoot, NavigationStack = navigationStack });
            return this;
        }

        public INavigationTransaction Clear(NavigationStack? navigationStack)
        {
            // A null stack is treated as NotDefined.
            return Clear(navigationStack ?? NavigationStack.NotDefined);
        }

        public INavigationTransaction Clear(NavigationStack navigationStack = NavigationStack.NotDefined)
        {
            // Earlier queued actions for the same stack are removed before the Clear is appended.
            // For example, Push(page, Details) followed by Clear(Details) leaves only the Clear,
            // while actions for other stacks stay.
            Actions.RemoveAll(x=>x.NavigationStack==navigationStack);
            Actions.Add(new NavigationAction { NavigationActionType = NavigationActionType.Clear, NavigationStack = navigationStack });
            return this;
        }
    }
}
