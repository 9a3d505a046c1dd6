/*
 * Counts quick tasks by type (role, user, visit follow-up and quick walk) plus an "all" figure.
 */
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
    public class QuickTaskListTypesStatisticDto
    {
        /// <summary>
        /// Keys here are singular ("role", "user"), unlike "roles" and "users" in
        /// AdvancedTaskListTypesStatisticDto.
        /// </summary>
        [JsonProperty(PropertyName = "role")]
        public int RoleTasksCount { get; set; }

        [JsonProperty(PropertyName = "user")]
        public int UserTasksCount { get; set; }

        [JsonProperty(PropertyName = "visitFollowUp")]
        public int VisitFollowUpTasksCount { get; set; }


        [JsonProperty(PropertyName = "quickWalk")]
        public int QuickWalkTasksCount { get; set; }

        [JsonProperty(PropertyName = "all")]
        public int AllCount { get; set; }
    }
}
