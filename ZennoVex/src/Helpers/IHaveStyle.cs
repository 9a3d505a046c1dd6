/*
 * Lets a control expose a settable CustomStyle of type Xamarin.Forms Style.
 */
using Xamarin.Forms;

namespace ZennoVex.Helpers
{
    public interface IHaveStyle
    {
        Style CustomStyle { get; set; }
    }
}
