using System;

namespace ZennoVex.Services.Navigation.Attributes
{
    /// <summary>
    /// Used to identify that page opening should removed everything from nav stack and create pagehead from current one
    /// </summary>
    public class RootAttribute : Attribute
    {
        public NavigationStack? NavStack { get; set; }
        internal RootAttribute(NavigationStack navigationStack = NavigationStack.NotDefined)
        {
            // NotDefined is stored as null so consumers can tell an unspecified stack from a
            // specific one.
            NavStack = navigationStack == NavigationStack.NotDefined ? null : (NavigationStack?)navigationStack;
        }
    }
}
