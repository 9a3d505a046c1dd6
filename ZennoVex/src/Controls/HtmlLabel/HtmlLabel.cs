/*
 * Declares a Label subtype that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.HtmlLabel
{
    public class HtmlLabel : Label
    {
        public HtmlLabel()
        {
        }
    }
}
