// Stand-in for Xamarin.CommunityToolkit's StatusBarEffect: the routing effect a page adds for its status bar.
using Xamarin.Forms;

[assembly: XmlnsDefinition("http://xamarin.com/schemas/2020/toolkit", "Xamarin.CommunityToolkit.Effects")]
[assembly: XmlnsPrefix("http://xamarin.com/schemas/2020/toolkit", "xct")]

namespace Xamarin.CommunityToolkit.Effects
{
    public class StatusBarEffect : RoutingEffect
    {
        public StatusBarEffect()
            : base("Xamarin.CommunityToolkit.StatusBarEffect")
        {
        }

        public static Effect Create() => new StatusBarEffect();
    }
}
