/*
 * Declares a ProgressBar subtype that adds no members or behavior of its own.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.IntermediateProgressBar
{
    public class IntermediateProgressBar : ProgressBar
    {
        public IntermediateProgressBar()
        {
        }
    }
}
