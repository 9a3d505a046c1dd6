/*
 * Describes one location within a distribution, with task counts and completion and validation
 * percentages. Child locations of the same type nest through Items, so the data forms a tree.
 * Fields for the owning task, the assignee, the parent location path and an optional department
 * sit alongside. Every property maps to a JSON key of its own name, and Entity supplies the
 * remaining members.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class DistributedLocation : Entity
    {
        #region Location

        [JsonProperty(PropertyName = "Location")]
        public Location Location { get; set; }

        [JsonProperty(PropertyName = "TotalTasksCount")]
        public int TotalTasksCount { get; set; }

        [JsonProperty(PropertyName = "ActiveTasksCount")]
        public int ActiveTasksCount { get; set; }

        [JsonProperty(PropertyName = "CompletedTasksCount")]
        public int CompletedTasksCount { get; set; }

        [JsonProperty(PropertyName = "NotApplicableTasksCount")]
        public int NotApplicableTasksCount { get; set; }

        [JsonProperty(PropertyName = "PercentComplete")]
        public double PercentComplete { get; set; }

        [JsonProperty(PropertyName = "PercentValidated")]
        public double PercentValidated { get; set; }

        #endregion

        #region Task Info

        [JsonProperty(PropertyName = "DistrTaskId")]
        public long DistrTaskId { get; set; }

        [JsonProperty(PropertyName = "CompletedSubTasksCount")]
        public int CompletedSubTasksCount { get; set; }

        [JsonProperty(PropertyName = "ClosedSubTasksCount")]
        public int ClosedSubTasksCount { get; set; }

        [JsonProperty(PropertyName = "NotApplicableSubTasksCount")]
        public int NotApplicableSubTasksCount { get; set; }

        [JsonProperty(PropertyName = "AssignedToName")]
        public string AssignedToName { get; set; }

        /// <summary>
        /// Unlike the other counts this one is nullable, so a missing key leaves null instead of 0.
        /// </summary>
        [JsonProperty(PropertyName = "ViewCount")]
        public int? ViewCount { get; set; }

        #endregion

        #region Child Items

        /// <summary>
        /// Each child is itself a DistributedLocation with its own Items, so code walking the tree
        /// must recurse. It must also handle a null list at any level, which is what a missing or
        /// null key yields.
        /// </summary>
        [JsonProperty(PropertyName = "Items")]
        public List<DistributedLocation> Items { get; set; }

        #endregion

        #region Last Location Shared

        /// <summary>
        /// Held as a string, unlike the long ids used for tasks here.
        /// </summary>
        [JsonProperty(PropertyName = "ParentLocationId")]
        public string ParentLocationId { get; set; }

        [JsonProperty(PropertyName = "ParentLocationsBreadcrumbs")]
        public List<string> ParentLocationsBreadcrumbs { get; set; }

        #endregion

        #region Department

        [JsonProperty(PropertyName = "DepartmentName")]
        public string DepartmentName { get; set; }

        [JsonProperty(PropertyName = "DistrDepartmentId")]
        public string DistrDepartmentId { get; set; }

        [JsonProperty(PropertyName = "IsDepartment")]
        public bool IsDepartment { get; set; }

        #endregion
    }
}
