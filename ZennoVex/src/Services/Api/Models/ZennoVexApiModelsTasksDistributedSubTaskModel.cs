/*
 * Models a sub-task of a distributed task: its resolution as a number and as text, name and
 * description, start and due dates in the shared date type, role, location and assigned user,
 * estimated effort, overdue and user-action flags, priority, its distributed sub-task id and a
 * dictionary of action descriptions. Newtonsoft maps each property to its camelCase key.
 * Deserialization uses the parameterless constructor and then the setters.
 */
using ZennoVex.Services.Api.Models.Common;

using Newtonsoft.Json;

using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTasksDistributedSubTaskModel
    {
        public ZennoVexApiModelsTasksDistributedSubTaskModel()
        {
        }

        /// <summary>
        /// Builds a sub-task in code with every argument optional. It copies each argument into the
        /// property of the same name without checks, so calling it with no arguments gives the same
        /// empty object as the parameterless constructor.
        /// </summary>
        public ZennoVexApiModelsTasksDistributedSubTaskModel(long? id = default, int? resolution = default, string resolutionStr = null, string name = null, string description = null, SharedDateDto dueDate = null, SharedDateDto startDate = null, ZennoVexApiModelsCommonRoleModel role = null, int? estWorkEffort = default, ZennoVexApiModelsLocationModel location = null, ZennoVexApiModelsCommonUserModel assignedTo = null, bool? isOverdue = default, bool? isUserActions = default, string priority = null, long? distributedSubTaskId = default, IDictionary<string, ZennoVexApiModelsCommonActionDescription> rel = null)
        {
            Id = id;
            Resolution = resolution;
            ResolutionStr = resolutionStr;
            Name = name;
            Description = description;
            DueDate = dueDate;
            StartDate = startDate;
            Role = role;
            EstWorkEffort = estWorkEffort;
            Location = location;
            AssignedTo = assignedTo;
            IsOverdue = isOverdue;
            IsUserActions = isUserActions;
            Priority = priority;
            DistributedSubTaskId = distributedSubTaskId;
            Rel = rel;
        }

        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        [JsonProperty(PropertyName = "resolution")]
        public int? Resolution { get; set; }

        [JsonProperty(PropertyName = "resolutionStr")]
        public string ResolutionStr { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }

        /// <summary>
        /// Dates use SharedDateDto from the Common namespace rather than DateTime, so their JSON
        /// shape follows that type.
        /// </summary>
        [JsonProperty(PropertyName = "dueDate")]
        public SharedDateDto DueDate { get; set; }

        [JsonProperty(PropertyName = "startDate")]
        public SharedDateDto StartDate { get; set; }

        [JsonProperty(PropertyName = "role")]
        public ZennoVexApiModelsCommonRoleModel Role { get; set; }

        [JsonProperty(PropertyName = "estWorkEffort")]
        public int? EstWorkEffort { get; set; }

        [JsonProperty(PropertyName = "location")]
        public ZennoVexApiModelsLocationModel Location { get; set; }

        [JsonProperty(PropertyName = "assignedTo")]
        public ZennoVexApiModelsCommonUserModel AssignedTo { get; set; }

        [JsonProperty(PropertyName = "isOverdue")]
        public bool? IsOverdue { get; set; }

        [JsonProperty(PropertyName = "isUserActions")]
        public bool? IsUserActions { get; set; }

        /// <summary>
        /// Priority travels as a string, unlike the integer resolution above.
        /// </summary>
        [JsonProperty(PropertyName = "priority")]
        public string Priority { get; set; }

        [JsonProperty(PropertyName = "distributedSubTaskId")]
        public long? DistributedSubTaskId { get; set; }

        /// <summary>
        /// Action descriptions keyed by string. An absent key leaves the dictionary null, which
        /// differs from an empty one, so check for null before a lookup.
        /// </summary>
        [JsonProperty(PropertyName = "rel")]
        public IDictionary<string, ZennoVexApiModelsCommonActionDescription> Rel { get; set; }
    }
}
