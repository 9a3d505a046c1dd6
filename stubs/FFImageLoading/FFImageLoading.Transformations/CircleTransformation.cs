// Stand-in for FFImageLoading's CircleTransformation: a marker that a view shows its image as a circle.
using FFImageLoading.Work;

namespace FFImageLoading.Transformations
{
    public class CircleTransformation : ITransformation
    {
        public string Key => "CircleTransformation";
    }
}
