using System.ComponentModel;

namespace ZennoVex.Models.TaskViews
{
    /// <summary>
    /// The view side of TaskViewTypes, with the same values; Tasks is MyTasks.
    /// </summary>
    public enum TaskViewTypeVm
    {
        None = 0,

        Tasks = 1,

        LocationTasks = 2,

        ReportingLocationTasks = 3,

        DepartmentTasks = 4
    }

    /// <summary>
    /// The view side of TaskViewDue, with the same values.
    /// </summary>
    public enum TaskViewDueVm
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
}
