/*
 * Names the facet, sort field and due-date bucket strings that task view queries use on top of the
 * elastic facet base.
 */
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.TaskViews
{
    public class TaskViewFacet : ElasticFacet
    {
        public const string TaskViewsFacetName = "taskViews";
        /// <summary>
        /// The new modifier hides same-named constants in ElasticFacet, so code that names
        /// TaskViewFacet gets these values and code that names the base gets the base's.
        /// </summary>
        public new const string DueDateFacetName = "duedate";
        public const string PriorityFacetName = "priorityId";

        public const string TitleSortFieldName = "title";
        public const string WorkEffortSortFieldName = "taskWorkEffortMinutes";
        public const string CriticalPrioritySortFieldName = "criticalPriority";
        public const string EndDateSortFieldName = "endDate";
        public const string DashboardDueDateFacetName = "mobileduedate";
        public const string DistDepartmentIdFacetName = "distDepartmentId";

        public new const string DueDateUpcomingName = "upcoming";
        public new const string DueDateActiveName = "active";
        public new const string DueDateArchiveName = "archive";
        public new const string DueDateOverdueName = "overdue";
    }
}
