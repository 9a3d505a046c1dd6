// Stand-in for FFImageLoading's TintTransformation: a marker that a view tints its image with a colour.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class TintTransformation : ITransformation
    {
        public TintTransformation(string hexColor)
        {
            HexColor = hexColor;
        }

        public string HexColor { get; set; }

        public bool EnableSolidColor { get; set; }

        public string Key => "TintTransformation" + HexColor + EnableSolidColor;
    }
}
