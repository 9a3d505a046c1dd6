/*
 * Quick task counts split by assignment and origin type, plus an overall count stored as given.
 */
namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class QuickTaskListTypesStatistic
    {
        public int RoleTasksCount { get; set; }
        public int UserTasksCount { get; set; }
        public int VisitFollowUpTasksCount { get; set; }
        public int QuickWalkTasksCount { get; set; }
        public int AllCount { get; set; }
    }
}
