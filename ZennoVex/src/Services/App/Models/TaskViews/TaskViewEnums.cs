/*
 * Task-view choices: which task scope a view shows, which due-date bucket it filters on, and which
 * count it reports.
 */
namespace ZennoVex.Services.App.Models.TaskViews
{
	public enum TaskViewTypes
	{
		None = 0,
		MyTasks = 1,
		LocationTasks = 2,
		ReportingLocationTasks = 3,
		DepartmentTasks = 4,
	}

	/// <summary>
	/// Values run from 0 to 12 in declaration order with no gaps, so members added later have not
	/// been inserted out of sequence.
	/// </summary>
	public enum TaskViewDue
	{
		None = 0,
		ActiveStarted = 1,
		Today = 2,
		ThisWeek = 3,
		NextWeek = 4,
		InNext30Days = 5,
		LastWeek = 6,
		NoDueDate = 7,
		TodayUpcoming = 8,
		Archive = 9,
		Upcoming = 10,
		Overdue = 11,
		InNext6Days = 12
	}

	public enum TaskViewDueCount
	{
		AllTasksCount = 0,
		OpenTasksCount = 7
	}
}
