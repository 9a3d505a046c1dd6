/*
 * Defines a Realm-persisted record for one event. It holds text fields, optional start and end
 * times, display and location fields, and JSON text for locations and attachments, plus
 * Realm-managed lists and a string-to-string dictionary. Id is the primary key that Realm uses to
 * identify each stored record, and the Preserve attributes keep members from being removed by
 * linking.
 */
using System;
using System.Collections.Generic;
using Realms;

#pragma warning disable 1591

namespace ZennoVex.Services.Data.Models.Events
{
    [Realms.Preserve(AllMembers = true)]
#pragma warning disable RLM0001 // Realm model class is not partial
#pragma warning disable RLM0003 // Indexed Properties
    public class EventData : RealmObject, IData
#pragma warning restore RLM0003 // Indexed Properties
#pragma warning restore RLM0001 // Realm model class is not partial
    {
#pragma warning disable RLM0013 // Realm Object: string id_ { get; set; } should be string id_ { get; set; } = string.Empty;
        /// <summary>
        /// Each stored EventData needs a distinct Id. Realm rejects adding a second object with an
        /// existing Id unless the add is done in update mode.
        /// </summary>
        [PrimaryKey]
        [Preserve]
        public string Id { get; set; }
#pragma warning restore RLM0013 // Realm Object: string id_ { get; set; } should be string id_ { get; set; } = string.Empty;

        [Preserve]
        public string Title { get; set; }

        [Preserve]
        public string Detail { get; set; }

        [Preserve]
        public DateTimeOffset? StartDate { get; set; }

        [Preserve]
        public DateTimeOffset? EndDate { get; set; }

        [Preserve]
        public string Color { get; set; }

        [Preserve]
        public string Department { get; set; }

        [Preserve]
        public string DepartmentStr { get; set; }

        [Preserve]
        public string LocationsStr { get; set; }

        [Preserve]
        public string MultilingualStatus { get; set; }

        [Preserve]
        public long? CreatedByLocationId { get; set; }

        [Preserve]
        public string CreatedByLocationName { get; set; }

        [Preserve]
        public string PrimaryLanguageIsoCode { get; set; }

        /// <summary>
        /// Getter-only collections like this one are supplied by Realm. Callers change their
        /// contents with Add, Remove or Clear inside a write transaction rather than assigning a
        /// new list.
        /// </summary>
        [Preserve]
        public IList<long?> RolesIds { get; }

        [Preserve]
        public IList<long?> NotificationRolesIds { get; }

        [Preserve]
        public bool? IncludeReportingLocations { get; set; }

        [Preserve]
        public IList<string> Languages { get; }

#pragma warning disable RLM0013 // Realm Object: long NotificationStatus { get; set; } should be long NotificationStatus { get; set; } = 0;
        /// <summary>
        /// Non-nullable, so a new object reads 0 here until a value is set, unlike the nullable
        /// members, which stay null.
        /// </summary>
        [Preserve]
        public long NotificationStatus { get; set; }
#pragma warning restore RLM0013 // Realm Object: long NotificationStatus { get; set; } should be long NotificationStatus { get; set; } = 0;

        /// <summary>
        /// This member has no Preserve attribute of its own, but the class-level
        /// Preserve(AllMembers = true) still covers it. Realm stores it as string keys mapped to
        /// string values.
        /// </summary>
        public IDictionary<string, string> Translation { get; }

        /// <summary>
        /// Locations are kept as a single JSON string, not as related Realm objects, so any parsing
        /// happens in the code that reads or writes this field.
        /// </summary>
        [Preserve]
        public string LocationsJSON { get; set; }

        [Preserve]
        public string UniqueGuid { get; set; }

        [Preserve]
        public int? Priority { get; set; }

        [Preserve]
        public string AttachmentsJSON { get; set; }
    }
}
