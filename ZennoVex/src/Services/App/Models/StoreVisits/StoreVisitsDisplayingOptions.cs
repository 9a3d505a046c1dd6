/*
 * Filters, paging and sort order for listing store visits. By default Skip is 0, Take is
 * SV_ALL_PAGE_SIZE and sorting is descending.
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.StoreVisits
{
    public class StoreVisitsDisplayingOptions
    {
        /// <summary>
        /// The default page size; page three therefore starts at Skip 40 with Take 20.
        /// </summary>
        public const int SV_ALL_PAGE_SIZE = 20;
        public bool OnlyMyVisits { get; set; }
        public User Conductor { get; set; }
        public Role ConductorRole { get; set; }
        public Location Location { get; set; }
        public StoreVisitType VisitType { get; set; }
        public bool OnlyCompleted { get; set; }
        public bool IncludeSelfVisits { get; set; }
        public ScheduledDateFilter ScheduledDateFilter { get; set; }
        /// <summary>
        /// IAmReceiver and IAmCreator are independent flags alongside OnlyMyVisits.
        /// </summary>
        public bool IAmReceiver { get; set; }
        public bool IAmCreator { get; set; }
        public int Skip { get; set; }
        public int Take { get; set; } = SV_ALL_PAGE_SIZE;
        public Sorting<StoreVisitSortType> Sorting { get; set; } = new Sorting<StoreVisitSortType>(Order.Descending);
    }
}
