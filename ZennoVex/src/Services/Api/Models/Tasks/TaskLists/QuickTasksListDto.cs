using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.Tasks.TaskLists
{
    /// <summary>
    /// One page of quick tasks.
    /// </summary>
    public class QuickTasksListDto
    {
        /// <summary>
        /// Gets or sets the taken task identifier.
        /// </summary>
        [JsonProperty(PropertyName = "taken")]
        public int Taken { get; set; }


        /// <summary>
        /// Gets or sets the items.
        /// </summary>
        /// <value>The items.</value>
        [JsonProperty(PropertyName = "items")]
        public IList<TaskListItemDto> Items { get; set; }
    }
}
