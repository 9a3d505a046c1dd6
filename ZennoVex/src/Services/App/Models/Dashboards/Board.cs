/*
 * A dashboard board of a given DashboardBoards type, placed by SortOrder.
 */
using ZennoVex.Services.App.Models.UserProfile;

namespace ZennoVex.Services.App.Models.Dashboards
{
    public class Board : Entity
    {
        public DashboardBoards BoardType { get; set; }
        public int SortOrder { get; set; }
    }
}
