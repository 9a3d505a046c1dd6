/*
 * A Xamarin.Forms CarouselView subclass that adds nothing beyond an empty public constructor.
 */
using Xamarin.Forms;

namespace ZennoVex.Controls.AutoResizableCarouselView
{
    public class AutoResizableCarouselView : Xamarin.Forms.CarouselView
    {
        #region Constructors

        public AutoResizableCarouselView()
        {
        }

        #endregion
    }
}
