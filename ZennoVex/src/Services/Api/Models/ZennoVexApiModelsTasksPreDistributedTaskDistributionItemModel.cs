/*
 * Describes one node of a nested distribution breakdown for a pre-distributed task: a location and
 * an executor, paired with task counts, sub-task counts, completion percentages and status text.
 * The type refers to itself through Items, Ready, NotReady and Validated, so one deserialized
 * object can hold a whole hierarchy of nodes, with Breadcrumbs giving a list of locations
 * alongside. Newtonsoft.Json maps each property to its attribute key, and every value field is
 * nullable, so absent JSON keys stay null rather than becoming zero. No totals or percentages are
 * computed here; every figure is taken as sent.
 */
using Newtonsoft.Json;
using System.Collections.Generic;

namespace ZennoVex.Services.Api.Models
{
    public class ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel
    {
        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel class.
        /// </summary>
        public ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel() { }

        /// <summary>
        /// Initializes a new instance of the
        /// ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel class.
        /// </summary>
        public ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel(ZennoVexApiModelsLocationModel location = default(ZennoVexApiModelsLocationModel), ZennoVexApiModelsCommonUserModel executor = default(ZennoVexApiModelsCommonUserModel), int? totalTasksCount = default(int?), int? activeTasksCount = default(int?), int? notApplicableTasksCount = default(int?), int? forceClosedTasksCount = default(int?), double? percentComplete = default(double?), double? percentValidated = default(double?), IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel> items = default(IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel>), IList<ZennoVexApiModelsLocationModel> breadcrumbs = default(IList<ZennoVexApiModelsLocationModel>), bool? isLink = default(bool?), long? distrTaskId = default(long?), string status = default(string), string statusStr = default(string), bool? showLowestLevel = default(bool?), int? totalSubTasksCount = default(int?), int? completedSubTasksCount = default(int?), int? closedSubTasksCount = default(int?), int? notApplicableSubTasksCount = default(int?), int? openSubTasksCount = default(int?), int? completedResolutionSubTasksCount = default(int?), double? subTasksPercentComplete = default(double?), int? completedTasksCount = default(int?), int? validatedTasksCount = default(int?), IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel> ready = default(IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel>), IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel> notReady = default(IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel>), IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel> validated = default(IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel>))
        {
            // The constructor only copies its arguments into properties. It does not validate
            // counts against each other or allocate empty lists, so list properties stay null
            // unless they are passed.
            Location = location;
            Executor = executor;
            TotalTasksCount = totalTasksCount;
            ActiveTasksCount = activeTasksCount;
            NotApplicableTasksCount = notApplicableTasksCount;
            ForceClosedTasksCount = forceClosedTasksCount;
            PercentComplete = percentComplete;
            PercentValidated = percentValidated;
            Items = items;
            Breadcrumbs = breadcrumbs;
            IsLink = isLink;
            DistrTaskId = distrTaskId;
            Status = status;
            StatusStr = statusStr;
            ShowLowestLevel = showLowestLevel;
            TotalSubTasksCount = totalSubTasksCount;
            CompletedSubTasksCount = completedSubTasksCount;
            ClosedSubTasksCount = closedSubTasksCount;
            NotApplicableSubTasksCount = notApplicableSubTasksCount;
            OpenSubTasksCount = openSubTasksCount;
            CompletedResolutionSubTasksCount = completedResolutionSubTasksCount;
            SubTasksPercentComplete = subTasksPercentComplete;
            CompletedTasksCount = completedTasksCount;
            ValidatedTasksCount = validatedTasksCount;
            Ready = ready;
            NotReady = notReady;
            Validated = validated;
        }

        [JsonProperty(PropertyName = "location")]
        public ZennoVexApiModelsLocationModel Location { get; set; }

        [JsonProperty(PropertyName = "executor")]
        public ZennoVexApiModelsCommonUserModel Executor { get; set; }

        /// <summary>
        /// Task counts are independent nullable values. Nothing here requires, for example,
        /// ActiveTasksCount plus CompletedTasksCount to equal TotalTasksCount, so consumers that
        /// sum them must handle null and mismatched totals.
        /// </summary>
        [JsonProperty(PropertyName = "totalTasksCount")]
        public int? TotalTasksCount { get; set; }

        [JsonProperty(PropertyName = "activeTasksCount")]
        public int? ActiveTasksCount { get; set; }

        [JsonProperty(PropertyName = "notApplicableTasksCount")]
        public int? NotApplicableTasksCount { get; set; }

        [JsonProperty(PropertyName = "forceClosedTasksCount")]
        public int? ForceClosedTasksCount { get; set; }

        /// <summary>
        /// Percentages are doubles copied as received; this class fixes no scale or range for them.
        /// </summary>
        [JsonProperty(PropertyName = "percentComplete")]
        public double? PercentComplete { get; set; }

        [JsonProperty(PropertyName = "percentValidated")]
        public double? PercentValidated { get; set; }

        /// <summary>
        /// Items holds child nodes of this same type, which makes the model recursive. Code that
        /// walks the tree should stop on null or empty lists, since nothing here limits depth.
        /// </summary>
        [JsonProperty(PropertyName = "items")]
        public IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel> Items { get; set; }

        /// <summary>
        /// A plain list of locations, separate from the child nodes; its order is kept as in the
        /// JSON array.
        /// </summary>
        [JsonProperty(PropertyName = "breadcrumbs")]
        public IList<ZennoVexApiModelsLocationModel> Breadcrumbs { get; set; }

        [JsonProperty(PropertyName = "isLink")]
        public bool? IsLink { get; set; }

        [JsonProperty(PropertyName = "distrTaskId")]
        public long? DistrTaskId { get; set; }

        /// <summary>
        /// Status and StatusStr are separate strings with no link enforced here, so setting one
        /// does not update the other.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public string Status { get; set; }

        [JsonProperty(PropertyName = "statusStr")]
        public string StatusStr { get; set; }

        [JsonProperty(PropertyName = "showLowestLevel")]
        public bool? ShowLowestLevel { get; set; }

        /// <summary>
        /// Sub-task counts parallel the task counts above but come from their own JSON keys and are
        /// not computed from them.
        /// </summary>
        [JsonProperty(PropertyName = "totalSubTasksCount")]
        public int? TotalSubTasksCount { get; set; }

        [JsonProperty(PropertyName = "completedSubTasksCount")]
        public int? CompletedSubTasksCount { get; set; }

        [JsonProperty(PropertyName = "closedSubTasksCount")]
        public int? ClosedSubTasksCount { get; set; }

        [JsonProperty(PropertyName = "notApplicableSubTasksCount")]
        public int? NotApplicableSubTasksCount { get; set; }

        [JsonProperty(PropertyName = "openSubTasksCount")]
        public int? OpenSubTasksCount { get; set; }

        [JsonProperty(PropertyName = "completedResolutionSubTasksCount")]
        public int? CompletedResolutionSubTasksCount { get; set; }

        /// <summary>
        /// Like PercentComplete, this is stored as sent; null means the key was missing or null in
        /// the JSON.
        /// </summary>
        [JsonProperty(PropertyName = "subTasksPercentComplete")]
        public double? SubTasksPercentComplete { get; set; }

        [JsonProperty(PropertyName = "completedTasksCount")]
        public int? CompletedTasksCount { get; set; }

        [JsonProperty(PropertyName = "validatedTasksCount")]
        public int? ValidatedTasksCount { get; set; }

        /// <summary>
        /// Ready, NotReady and Validated are three more groupings of nodes of this type, alongside
        /// Items. The class does not keep the four lists disjoint or consistent with the counts.
        /// </summary>
        [JsonProperty(PropertyName = "ready")]
        public IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel> Ready { get; set; }

        [JsonProperty(PropertyName = "notReady")]
        public IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel> NotReady { get; set; }

        [JsonProperty(PropertyName = "validated")]
        public IList<ZennoVexApiModelsTasksPreDistributedTaskDistributionItemModel> Validated { get; set; }
    }
}
