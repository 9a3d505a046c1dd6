/*
 * Holds integer counts in a two-level map whose keys are strings at both levels.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.TaskViews
{
    public class TaskViewCount : Entity
    {
        public Dictionary<string, Dictionary<string, int>> Items { get; set; }
    }
}
