/*
 * Task status values shown in task views, numbered 1 to 5; no member has the value 0 that
 * default(TaskViewTaskStatus) produces.
 */
namespace ZennoVex.Services.App.Models.Tasks.Status
{
	public enum TaskViewTaskStatus
	{
		Overdue = 1,
		Open = 2,
		NotComplete = 3,
		Na = 4,
		Complete = 5
	}
}
