/*
 * Search, filter and sort choices for listing quick walks. By default the search is empty, the
 * filter selects QuickWalkStatus.All and sorting is descending.
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.QuickWalks
{
    public class QuickWalkDisplayOptions
    {
        public string SearchTerm { get; set; } = string.Empty;
        public QuickWalkFilter Filter { get; set; } = new QuickWalkFilter();
        public Location Location { get; set; }
        public User Creator { get; set; }
        public Sorting<QuickWalkSortingType> Sorting { get; set; } = new
            Sorting<QuickWalkSortingType>(Order.Descending);
    }
}
