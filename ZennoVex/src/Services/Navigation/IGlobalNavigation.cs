/*
 * Declares navigation driven by a string message, which returns a bool to the caller.
 */
using Xamarin.Forms;

namespace ZennoVex.Services.Navigation
{
    public interface IGlobalNavigation
    {
        bool NavigateByPhrase(string message);
    }
}
