using System.Threading.Tasks;
using Xamarin.Forms;

namespace ZennoVex
{
    public static class AnimationUtility
    {
        /// <summary>
        /// Uses for showing tep to the widgets in the app.
        /// </summary>
        /// <param name="view">A view where we want to show the animation.</param>
        public static async Task ShowTappedAnimation(View view)
        {
            if (view != null)
            {
                // Anchors slightly off center at 0.48 of width and height, so the scaling is not
                // exactly centered.
                view.AnchorX = 0.48;
                view.AnchorY = 0.48;
                // The whole tap takes about 150 ms: shrink to 80% over 50 ms, hold 50 ms, grow
                // back over 50 ms.
                await view.ScaleTo(0.8, 50, Easing.Linear);
                await Task.Delay(50);
                await view.ScaleTo(1, 50, Easing.Linear);
            }
        }
    }
}
