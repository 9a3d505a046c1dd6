using Xamarin.Forms;

namespace ZennoVex.Effects
{
    /// <summary>
    /// Pads a layout on the sides that the flags name so that its content clears the notch and
    /// the system bars. The platform effect does the padding.
    /// </summary>
    public class SafeAreaPaddingEffect : RoutingEffect
    {
        public SafeAreaPaddingEffect() : base("ZennoVex.SafeAreaPaddingEffect")
        {
        }

        public bool IsTopPadding { get; set; } = true;

        public bool IsBottomPadding { get; set; }

        public bool IsSidePadding { get; set; }
    }
}
