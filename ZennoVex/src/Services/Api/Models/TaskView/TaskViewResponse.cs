/*
 * Maps a task view's filter, sort and paging settings to and from JSON with Newtonsoft, using the
 * JsonProperty key on each property rather than its C# name. TaskViewResponse wraps a list of
 * TaskViewDto in the generic BaseResponseDto, and each TaskViewDto nests an ArchiveDueDto holding
 * a month and a year. Every scalar is nullable, so a key missing from the JSON stays null instead
 * of becoming 0 or false. Callers can therefore tell an unset filter from an explicit zero or
 * false.
 */
using System.Collections.Generic;
using Newtonsoft.Json;

namespace ZennoVex.Services.Api.Models.TaskView
{
    /// <summary>
    /// Another class with this same name lives in the TaskViews namespace with a different shape
    /// (facets plus results), so the using directives decide which one an unqualified reference
    /// gets.
    /// </summary>
    public class TaskViewResponse : BaseResponseDto<IList<TaskViewDto>>
    {
    }

    public class TaskViewDto
    {
        [JsonProperty(PropertyName = "archiveDue")]
        public ArchiveDueDto ArchiveDue { get; set; }

        [JsonProperty(PropertyName = "assigneeId")]
        public int? AssigneeId { get; set; }

        [JsonProperty(PropertyName = "assignedToFilterOperator")]
        public string AssignedToFilterOperator { get; set; }

        [JsonProperty(PropertyName = "categoryId")]
        public int? CategoryId { get; set; }

        [JsonProperty(PropertyName = "id")]
        public int? Id { get; set; }

        [JsonProperty(PropertyName = "isDesc")]
        public bool? IsDesc { get; set; }

        [JsonProperty(PropertyName = "includePercentCompleted")]
        public bool? IncludePercentCompleted { get; set; }

        [JsonProperty(PropertyName = "dueRanges")]
        public IList<int> DueRanges { get; set; }

        /// <summary>
        /// The JSON key is dueStatusValues while the property is DueStatuses, so a rename on either
        /// side silently drops this field from the mapping.
        /// </summary>
        [JsonProperty(PropertyName = "dueStatusValues")]
        public IList<int> DueStatuses { get; set; }

        [JsonProperty(PropertyName = "levelId")]
        public int? LevelId { get; set; }

        [JsonProperty(PropertyName = "locationOption")]
        public int? LocationOption { get; set; }

        [JsonProperty(PropertyName = "locationId")]
        public int? LocationId { get; set; }

        [JsonProperty(PropertyName = "onlyMyLevel")]
        public bool? OnlyMyLevel { get; set; }

        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        [JsonProperty(PropertyName = "featureAsTab")]
        public bool? FeatureAsTab { get; set; }

        [JsonProperty(PropertyName = "orderBy")]
        public string OrderBy { get; set; }

        [JsonProperty(PropertyName = "ownerId")]
        public int? OwnerId { get; set; }

        [JsonProperty(PropertyName = "ownerOption")]
        public int? OwnerOption { get; set; }

        [JsonProperty(PropertyName = "priorities")]
        public IList<int> Priorities { get; set; }

        [JsonProperty(PropertyName = "resolutions")]
        public IList<int> Resolutions { get; set; }

        /// <summary>
        /// Unlike the other id lists this holds nullable longs, so a JSON array such as [3, null]
        /// deserializes with a null element that consumers must skip.
        /// </summary>
        [JsonProperty(PropertyName = "rolesIds")]
        public List<long?> RolesIds { get; set; }

        [JsonProperty(PropertyName = "show")]
        public int? Show { get; set; }

        [JsonProperty(PropertyName = "statuses")]
        public IList<int> Statuses { get; set; }

        [JsonProperty(PropertyName = "taskTypes")]
        public IList<int> TaskTypes { get; set; }

        [JsonProperty(PropertyName = "showOverdueTasksForToday")]
        public bool? ShowOverdueTasksForToday { get; set; }

        [JsonProperty(PropertyName = "sectionsToPrint")]
        public int? SectionsToPrint { get; set; }

        /// <summary>
        /// Skip and Take pass through exactly as sent, for example 40 and 20, and stay null when
        /// absent; nothing here applies a default or checks for negative values.
        /// </summary>
        [JsonProperty(PropertyName = "skip")]
        public int? Skip { get; set; }

        [JsonProperty(PropertyName = "take")]
        public int? Take { get; set; }

        [JsonProperty(PropertyName = "searchText")]
        public string SearchText { get; set; }

        [JsonProperty(PropertyName = "lockedFilters")]
        public IList<string> LockedFilters { get; set; }

        /// <summary>
        /// Each key maps to one string value, and nothing in this type ties these keys to the
        /// entries of LockedFilters.
        /// </summary>
        [JsonProperty(PropertyName = "lockedFiltersValues")]
        public IDictionary<string, string> LockedFiltersValues { get; set; }

        [JsonProperty(PropertyName = "flags")]
        public IList<int> Flags { get; set; }

        [JsonProperty(PropertyName = "anyFlaggedTasks")]
        public bool? AnyFlaggedTasks { get; set; }
    }

    /// <summary>
    /// Month and Year are nullable and unchecked, so a month outside 1 to 12 passes through as
    /// sent.
    /// </summary>
    public class ArchiveDueDto
    {
        [JsonProperty(PropertyName = "month")]
        public int? Month { get; set; }

        [JsonProperty(PropertyName = "year")]
        public int? Year { get; set; }
    }
}
