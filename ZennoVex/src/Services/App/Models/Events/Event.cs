/*
 * Describes an event with its dates, department and location texts, targeted role ids, languages,
 * per-key translations, attachments and statuses. CreateStatus defaults to Active. CreateStatusInt
 * exposes it as its underlying integer and is computed on every read rather than stored.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Dashboards;
using ZennoVex.Services.App.Models.UserProfile;

namespace ZennoVex.Services.App.Models.Events
{
    public class Event : Entity
    {
        public string Title { get; set; }
        public string Detail { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? EndDate { get; set; }
        public string Color { get; set; }
        public string Department { get; set; }
        public string DepartmentStr { get; set; }
        public string LocationsStr { get; set; }
        public long? MultilingualStatus { get; set; }
        public long? CreatedByLocationId { get; set; }
        public string CreatedByLocationName { get; set; }
        public string PrimaryLanguageIsoCode { get; set; }
        public IList<long?> RolesIds { get; set; }
        public IList<long?> NotificationRolesIds { get; set; }
        public bool? IncludeReportingLocations { get; set; }
        public IList<Language> Languages { get; set; }
        public EventCreateStatus CreateStatus { get; set; } = EventCreateStatus.Active;
        public long NotificationStatus { get; set; }
        /// <summary>
        /// Each EventTranslation wraps an EventTranslationDetail with its own title and detail,
        /// keyed by a string.
        /// </summary>
        public IDictionary<string, EventTranslation> Translation { get; set; }
        public IList<Location> Locations { get; set; }
        public string UniqueGuid { get; set; }
        public int? Priority { get; set; }
        /// <summary>
        /// Read-only and always mirrors CreateStatus, so change CreateStatus to change this value.
        /// </summary>
        public int? CreateStatusInt => (int) CreateStatus;
        public IList<Attachment> Attachments { get; set; }
    }
}
