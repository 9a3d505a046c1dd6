/*
 * Bindable model that holds one settable list of validation subtask rows.
 */
using System.Collections.Generic;
using ZennoVex.Models.Common;

namespace ZennoVex.Models.Tasks.ValidationTasks
{
    public class ValidationDistributionVm : BaseVm
    {
        public IList<ValidationSubTaskVm> SubTasksItems { get; set; }
    }
}
