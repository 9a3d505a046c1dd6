/*
 * A status filter on quick walks that starts at QuickWalkStatus.All.
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.QuickWalks
{
    public class QuickWalkFilter : Filter<QuickWalkStatus>
    {
        public QuickWalkFilter()
        {
            Value = QuickWalkStatus.All;
        }
    }
}
