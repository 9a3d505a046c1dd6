// Stand-in for Syncfusion's SfListView layouts (LayoutBase, LinearLayout).
using Xamarin.Forms;

namespace Syncfusion.ListView.XForms
{
    public abstract class LayoutBase : BindableObject
    {
        internal SfListView ListView { get; set; }

        public void ScrollToRowIndex(int rowIndex, ScrollToPosition position = ScrollToPosition.Start, bool disableAnimation = false)
        {
            ListView?.ScrollToRow(rowIndex, position, !disableAnimation);
        }
    }

    public class LinearLayout : LayoutBase
    {
        /// <summary>
        /// Stored but never read in this stub; the real layout uses it to limit how many item views
        /// it caches.
        /// </summary>
        public static readonly BindableProperty ItemsCacheLimitProperty = BindableProperty.Create(nameof(ItemsCacheLimit), typeof(int), typeof(LinearLayout), 0);

        public int ItemsCacheLimit { get => (int)GetValue(ItemsCacheLimitProperty); set => SetValue(ItemsCacheLimitProperty, value); }
    }
}
