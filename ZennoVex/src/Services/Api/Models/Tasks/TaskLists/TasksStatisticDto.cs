/*
 * Counts tasks per kind (distributed, quick, templates, recurring, multi-level and quick walks),
 * each a JSON int mapped to a Count property. Unlike the other statistic classes here, it carries
 * no "all" figure.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
    public class TasksStatisticDto
    {
        [JsonProperty(PropertyName = "distributedTasks")]
        public int DistributedTasksCount { get; set; }

        [JsonProperty(PropertyName = "quickTasks")]
        public int QuickTasksCount { get; set; }

        [JsonProperty(PropertyName = "taskTemplates")]
        public int TaskTemplatesCount { get; set; }

        [JsonProperty(PropertyName = "recurringTasks")]
        public int RecurringTasksCount { get; set; }

        [JsonProperty(PropertyName = "multiLevelTasks")]
        public int MultiLevelTasksCount { get; set; }

        [JsonProperty(PropertyName = "quickWalks")]
        public int QuickWalksCount { get; set; }
    }
}
