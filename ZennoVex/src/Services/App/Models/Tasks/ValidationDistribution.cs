/*
 * Wraps the list of validation sub-task summaries for one distribution.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class ValidationDistribution
    {
        public IList<ValidationSubTask> SubTasksItems { get; set; }
    }
}
