/*
 * Per-department task counters: complete, total, overdue and due today, plus the
 * NumberDueTodayPlus6 and NumberNA tallies.
 */
namespace ZennoVex.Services.App.Models.Dashboards
{
    public class TaskDepartment : Entity
    {
        public string Name { get; set; }
        public int NumberComplete { get; set; }
        public int NumberTasks { get; set; }
        public int NumberOverdue { get; set; }
        public int NumberDueToday { get; set; }
        public int NumberDueTodayPlus6 { get; set; }
        public int NumberNA { get; set; }
    }
}
