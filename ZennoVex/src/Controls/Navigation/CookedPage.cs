/*
 * Declares a ContentPage subtype that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.Navigation
{
    public class CookedPage : ContentPage
    {
        public CookedPage()
        {
        }
    }
}
