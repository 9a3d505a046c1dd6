using Newtonsoft.Json;
using System;
using ZennoVex.Services.Api.Models.TaskView;

namespace ZennoVex.Services.Api.Models.MobileDashboard
{
    /// <summary>
    /// Show is a nullable int code for the view type.
    /// </summary>
    public class MobileDashboardViewDto
    {
        /// <summary>
        ///   Mobile Dashboard view type
        /// </summary>
        [JsonProperty(PropertyName = "show")]
        public Int32? Show { get; set; }

        /// <summary>
        ///   Task View
        /// </summary>
        [JsonProperty(PropertyName = "taskView")]
        public TaskViewDto TaskView { get; set; }
    }
}
