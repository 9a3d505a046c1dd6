// Stand-in for the CarouselView plugin's enumerable helper that its callers use.
using System.Collections;

namespace CarouselView.FormsPlugin.Abstractions
{
    public static class EnumerableExtensions
    {
        /// <summary>How many items a sequence holds; 0 for none.</summary>
        public static int GetCount(this IEnumerable source)
        {
            if (source == null)
            {
                return 0;
            }

            if (source is ICollection collection)
            {
                return collection.Count;
            }

            var count = 0;
            foreach (var _ in source)
            {
                count++;
            }

            return count;
        }
    }
}
