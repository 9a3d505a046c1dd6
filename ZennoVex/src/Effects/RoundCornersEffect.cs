using Xamarin.Forms;

namespace ZennoVex.Effects
{
    /// <summary>
    /// Clips a view to rounded corners of the given radii. The platform effect does the clipping.
    /// </summary>
    public class RoundCornersEffect : RoutingEffect
    {
        public RoundCornersEffect() : base("ZennoVex.RoundedEffect")
        {
        }

        public CornerRadius CornerRadius { get; set; }
    }
}
