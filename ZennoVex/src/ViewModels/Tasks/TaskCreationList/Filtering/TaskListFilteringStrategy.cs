/*
 * Defines the contract for a task-list filter, which each concrete subclass fills in. Callers ask
 * it which filters apply through the boolean flags, load choices through the Get…Options methods,
 * apply a picked value through the matching Set… method, and clear or reload with ResetFilter and
 * LoadData.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Splat;
using ZennoVex.Models.Common;
using ZennoVex.Models.Tasks.TaskLists;
using ZennoVex.Services.App.Services.Tasks.TaskLists;
using ZennoVex.Services.Mappers;
using ZennoVex.ViewModels.Popups.Selectors.Models;

namespace ZennoVex.ViewModels.Tasks.TaskCreationList.Filtering
{
    public abstract class TaskListFilteringStrategy : BaseVm
    {
        /// <summary>
        /// Resolved from Splat's Locator.Current on every access rather than cached, so whatever
        /// registration is current at call time is returned, or null if none exists.
        /// </summary>
        protected IViewModelMapper Mapper => Locator.Current.GetService<IViewModelMapper>();
        protected ITaskListService TaskListService => Locator.Current.GetService<ITaskListService>();
        /// <summary>
        /// Plain settable value; nothing here ties it to GetDisplayOptions, so subclasses decide
        /// how the two relate.
        /// </summary>
        public object DisplayOptions { get; set; }
        
        public abstract bool IsFilteringByLocation { get; }
        public abstract bool IsFilteringByStatus { get; }
        public abstract bool IAdvancedTasksFiltering { get; }
        public abstract bool IsQuickTasksFiltering { get; }
        public abstract bool IsRecurringTasksFiltering { get; }
        public abstract Task ResetFilter();
        /// <summary>
        /// Only this loader takes params, so callers may list arguments directly; the others need
        /// an explicit array.
        /// </summary>
        public abstract Task<IEnumerable<INameDataVm>> GetAssignToOptions(params object[] apiCallParams);
        public abstract Task<IEnumerable<INameDataVm>> GetCorporateDepartmentOptions(object[] apiCallParams);
        public abstract Task<IEnumerable<INameDataVm>> GetDistributionDepartmentOptions(object[] apiCallParams);
        public abstract Task<IEnumerable<INameDataVm>> GetTaskCategoryOptions(object[] apiCallParams);
        public abstract Task<IEnumerable<INameDataVm>> GetOwnerOptions(object[] apiCallParams);
        public abstract Task<IEnumerable<INameDataVm>> GetLocationOptions(object[] apiCallParams);
        public abstract void SetAssignTo(AssigneeVm assignTo);
        public abstract void SetCorporateDepartment(CorporateDepartmentVm department);
        public abstract void SetDistributionDepartment(DistributionDepartmentVm department);
        public abstract void SetTaskCategory(TaskCategoryVm category);
        public abstract Task LoadData();
        public abstract void OnStatusSelected(object param);
        public abstract void OnTypeSelected(object param);
        public abstract object GetDisplayOptions();
        public abstract void SetLocation(LocationVm location);
        public abstract void SetOwner(UserVm user);
    }
}
