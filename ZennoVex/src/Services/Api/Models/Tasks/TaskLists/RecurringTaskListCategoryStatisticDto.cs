/*
 * One recurring task category with its string id, name and task count.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
    public class RecurringTaskListCategoryStatisticDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        /// <summary>
        /// Exposed as Title, though the JSON key is "name".
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "tasksCount")]
        public int TaskCount { get; set; }
    }
}
