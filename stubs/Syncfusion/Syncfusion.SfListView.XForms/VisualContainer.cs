// Stand-in for Syncfusion's SfListView visual container and its helper.
using System.Linq;
using Syncfusion.GridCommon.ScrollAxis;
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms.Control.Helpers
{
    public class VisualContainer
    {
        private readonly StackLayout _rows;

        internal VisualContainer(StackLayout rows)
        {
            _rows = rows;
        }

        internal LineSizeCollection RowHeights { get; } = new LineSizeCollection();

        /// <summary>The height of all rows: their laid-out heights, or the sizes they were given.</summary>
        public double TotalExtent => _rows.Children.Select((x, i) => x.Height > 0 ? x.Height : RowHeights[i]).Sum();

        /// <summary>The container is as tall as its rows.</summary>
        public double Height => TotalExtent;
    }

    public static class SfListViewHelper
    {
        public static VisualContainer GetVisualContainer(SfListView listView) => listView?.VisualContainer;
    }
}
