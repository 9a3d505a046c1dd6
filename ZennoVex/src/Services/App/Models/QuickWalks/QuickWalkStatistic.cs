/*
 * Counts of quick walks in the draft, submitted and closed states.
 */
namespace ZennoVex.Services.App.Models.QuickWalks
{
    public class QuickWalkStatistic
    {
        public int DraftCount { get; set; }
        public int SubmittedCount { get; set; }
        public int ClosedCount { get; set; }
    }
}
