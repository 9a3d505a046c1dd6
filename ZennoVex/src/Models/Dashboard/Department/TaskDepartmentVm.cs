/*
 * Task counts for one department on the dashboard, with a summary line and a task label built from
 * those counts.
 */
using System;
using ZennoVex.Models.Common;
using ZennoVex.Resources;

namespace ZennoVex.Models.Dashboard.Department
{
    public class TaskDepartmentVm : IdVm
    {
        public string Name { get; set; }

        public int NumberComplete { get; set; }

        public int NumberTasks { get; set; }

        public int NumberOverdue { get; set; }

        public int NumberDueToday { get; set; }

        public int NumberDueTodayPlus6 { get; set; }

        public int NumberNA { get; set; }

        /// <summary>
        /// Lowercases the overdue and due-today labels; the next-six-days label is used as it is.
        /// </summary>
        public string Description { get { return $"{NumberOverdue} {AppStrings.Overdue.ToLower()}, {NumberDueToday} {AppStrings.DueToday.ToLower()}, {NumberDueTodayPlus6} {AppStrings.InNext6Days}"; } }

        /// <summary>
        /// Singular only for exactly one task; zero and any larger count use the plural label.
        /// </summary>
        public string TaskText { get {return NumberTasks == 1? AppStrings.Task:AppStrings.Tasks;} }
        public bool IsTaskListAvailable { get { return NumberTasks > 0; } }
    }
}
