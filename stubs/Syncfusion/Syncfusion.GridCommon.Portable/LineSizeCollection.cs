// Stand-in for Syncfusion's LineSizeCollection: the row sizes of a list.
using System.Collections.Generic;

namespace Syncfusion.GridCommon.ScrollAxis
{
    public class LineSizeCollection
    {
        private readonly List<double> _sizes = new List<double>();

        public double this[int index] => index >= 0 && index < _sizes.Count ? _sizes[index] : 0d;

        public int Count => _sizes.Count;

        public void Add(double size) => _sizes.Add(size);

        public void Clear() => _sizes.Clear();
    }
}
