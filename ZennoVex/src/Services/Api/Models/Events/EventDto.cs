/*
 * Carries one event between the API and its clients as JSON. Each property is bound to a
 * camel-case field name through JsonProperty, so renaming a C# property leaves the JSON unchanged,
 * while editing a PropertyName changes it. Nested types such as SharedDateDto, LocationDto,
 * LanguageDto and EventTranslationDto come from the Common and UserProfiles namespaces.
 */
namespace ZennoVex.Services.Api.Models.Events
{
    using System.Collections.Generic;
    using Common;
    using UserProfiles;
    using Newtonsoft.Json;

    public class EventDto
    {
        /// <summary>
        /// A new instance gets an empty calendar so callers can set its fields at once. A payload
        /// without "calendar" keeps that default, but an explicit null replaces it.
        /// </summary>
        public EventDto()
        {
            EventCalendar = new EventCalendarDto();
        }

        [JsonProperty(PropertyName = "id")]
        public long Id { get; set; }
        
        [JsonProperty(PropertyName = "title")]
        public string Title { get; set; }
        
        [JsonProperty(PropertyName = "detail")]
        public string Detail { get; set; }
        
        [JsonProperty(PropertyName = "start")]
        public SharedDateDto StartDate { get; set; }
        
        [JsonProperty(PropertyName = "end")]
        public SharedDateDto EndDate { get; set; }
        
        [JsonProperty(PropertyName = "color")]
        public string Color { get; set; }
        
        [JsonProperty(PropertyName = "department")]
        public string Department { get; set; }
        
        [JsonProperty(PropertyName = "departmentStr")]
        public string DepartmentStr { get; set; }
        
        [JsonProperty(PropertyName = "locationsStr")]
        public string LocationsStr { get; set; }
        
        [JsonProperty(PropertyName = "multilingualStatus")]
        public string MultilingualStatus { get; set; }

        /// <summary>
        /// Nullable value types such as this one, IncludeReportingLocations and Priority stay null
        /// when the field is absent, so "not sent" can be told apart from 0 or false.
        /// </summary>
        [JsonProperty(PropertyName = "createdByLocationId")]
        public long? CreatedByLocationId { get; set; }

        [JsonProperty(PropertyName = "createdByLocationName")]
        public string CreatedByLocationName { get; set; }

        [JsonProperty(PropertyName = "primaryLanguageIsoCode")]
        public string PrimaryLanguageIsoCode { get; set; }

        [JsonProperty(PropertyName = "rolesIds")]
        public IList<long?> RolesIds { get; set; }

        [JsonProperty(PropertyName = "notificationRolesIds")]
        public IList<long?> NotificationRolesIds { get; set; }

        [JsonProperty(PropertyName = "includeReportingLocations")]
        public bool? IncludeReportingLocations { get; set; }

        [JsonProperty(PropertyName = "languages")]
        public IList<LanguageDto> Languages { get; set; }

        /// <summary>
        /// Non-nullable, so a payload without "notificationStatus" gives 0.
        /// </summary>
        [JsonProperty(PropertyName = "notificationStatus")]
        public long NotificationStatus { get; set; }

        /// <summary>
        /// Translations are keyed by string, so a payload with two equal keys cannot round-trip
        /// both.
        /// </summary>
        [JsonProperty(PropertyName = "translation")]
        public IDictionary<string, EventTranslationDto> Translation { get; set; }

        [JsonProperty(PropertyName = "locations")]
        public IList<LocationDto> Locations { get; set; }

        [JsonProperty(PropertyName = "uniqueGuid")]
        public string UniqueGuid { get; set; }
       

        [JsonProperty(PropertyName = "priority")]
        public int? Priority { get; set; }
        
        [JsonProperty(PropertyName = "attachments")]
        public IList<ZennoVexApiModelsAttachmentModel> Attachments { get; set; }
        
        /// <summary>
        /// The wire name "status" differs from the C# name, so search the JSON by "status" when
        /// tracing this value.
        /// </summary>
        [JsonProperty(PropertyName = "status")]
        public int? CreateStatusInt { get; set; }
        
        [JsonProperty(PropertyName = "calendar")]
        public EventCalendarDto EventCalendar { get; set; }
    }
}
