/*
 * Describes, for Newtonsoft.Json, the calendar search response and a single calendar event. Each
 * JsonProperty maps a camelCase JSON name to its property, and several property names differ from
 * the JSON name, such as objectId to Id and roleName to AssignedRoleName. Flags, counts and dates
 * are nullable, so a field that is missing or null in the JSON stays null instead of reading as
 * false, 0 or DateTime.MinValue.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;
using ZennoVex.Services.Api.Models.Common;
using ZennoVex.Services.Api.Models.ElasticSearch;

namespace ZennoVex.Services.Api.Models.Calendar
{
    /// <summary>
    /// Calendar search results with facets.
    /// </summary>
    public class CalendarDto
    {
        /// <summary>
        /// The facet list that comes with the search results, each facet holding its calendar facet
        /// values.
        /// </summary>
        [JsonProperty(PropertyName = "facets")]
        public IList<CalendarFacetDto> Facets { get; set; }

        /// <summary>
        /// The matching calendar rows.
        /// </summary>
        [JsonProperty(PropertyName = "results")]
        public IList<CalendarItemDto> Results { get; set; }
    }

    /// <summary>
    /// Facet values are narrowed to the calendar subtype.
    /// </summary>
    public class CalendarFacetDto : FacetDto
    {
        /// <summary>
        /// The facet values are read as CalendarElasticFacetValueDto.
        /// </summary>
        [JsonProperty(PropertyName = "values")]
        public IList<CalendarElasticFacetValueDto> Values { get; set; }
    }

    /// <summary>
    /// Adds no members to ElasticFacetValueDto, so its values carry exactly the fields of that base
    /// type.
    /// </summary>
    public class CalendarElasticFacetValueDto : ElasticFacetValueDto
    {
    }

    /// <summary>
    /// One row of the calendar search; its span is the first entry of StartDueDates.
    /// </summary>
    public class CalendarItemDto
    {
        /// <summary>
        /// The JSON name is objectId, unlike CalendarEventDto, whose Id comes from id.
        /// </summary>
        [JsonProperty(PropertyName = "objectId")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        /// <summary>
        /// The span of the row is the first entry of this list; a missing list leaves the property
        /// null.
        /// </summary>
        [JsonProperty(PropertyName = "startDueDates")]
        public IList<CalendarStartDueDateDto> StartDueDates { get; set; }

        /// <summary>
        /// The three type fields stay raw strings, so a value not known on this side is kept as
        /// text instead of failing deserialization.
        /// </summary>
        [JsonProperty(PropertyName = "eventTypeEnum")]
        public string EventTypeStr { get; set; }

        [JsonProperty(PropertyName = "taskTypeEnum")]
        public string TaskTypeStr { get; set; }

        [JsonProperty(PropertyName = "entityTypeEnum")]
        public string EntityTypeStr { get; set; }

        /// <summary>
        /// Each flag is three-state: true, false, or null when the server leaves it out.
        /// </summary>
        [JsonProperty(PropertyName = "isCorporate")]
        public bool? IsCorporate { get; set; }

        [JsonProperty(PropertyName = "isIndividual")]
        public bool? IsIndividual { get; set; }

        [JsonProperty(PropertyName = "isOverdue")]
        public bool? IsOverdue { get; set; }

        [JsonProperty(PropertyName = "isClosed")]
        public bool? IsClosed { get; set; }

        [JsonProperty(PropertyName = "isComplete")]
        public bool? IsComplete { get; set; }

        [JsonProperty(PropertyName = "isFlagged")]
        public bool? IsFlagged { get; set; }

        [JsonProperty(PropertyName = "isRead")]
        public bool? IsRead { get; set; }

        [JsonProperty(PropertyName = "assignedUserName")]
        public string AssignedUserName { get; set; }

        /// <summary>
        /// The JSON name is roleName, stored here as AssignedRoleName.
        /// </summary>
        [JsonProperty(PropertyName = "roleName")]
        public string AssignedRoleName { get; set; }

        /// <summary>
        /// Null when the server sends no count, which keeps an absent count apart from 0.
        /// </summary>
        [JsonProperty(PropertyName = "viewsCount")]
        public int? ViewsCount { get; set; }

        [JsonProperty(PropertyName = "lastViewedBy")]
        public string LastViewedBy { get; set; }
    }

    /// <summary>
    /// Either bound can be null, so a span may be open at one end.
    /// </summary>
    public class CalendarStartDueDateDto
    {
        [JsonProperty(PropertyName = "startDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty(PropertyName = "endDate")]
        public DateTime? EndDate { get; set; }
    }

    /// <summary>
    /// One calendar event as read from api/calendar/event/{id}.
    /// </summary>
    public class CalendarEventDto
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }

        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }

        [JsonProperty(PropertyName = "detail")]
        public string Detail { get; set; }

        /// <summary>
        /// The roles come as a single string, not as a list.
        /// </summary>
        [JsonProperty(PropertyName = "roles")]
        public string Roles { get; set; }

        /// <summary>
        /// The locations of the event, read as LocationDto.
        /// </summary>
        [JsonProperty(PropertyName = "locations")]
        public IList<LocationDto> Locations { get; set; }

        [JsonProperty(PropertyName = "department")]
        public string Department { get; set; }

        [JsonProperty(PropertyName = "startDate")]
        public DateTime? StartDate { get; set; }

        [JsonProperty(PropertyName = "endDate")]
        public DateTime? EndDate { get; set; }

        [JsonProperty(PropertyName = "createdDate")]
        public DateTime? CreatedDate { get; set; }

        /// <summary>
        /// A second identifier next to Id, kept as a string.
        /// </summary>
        [JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }
    }
}
