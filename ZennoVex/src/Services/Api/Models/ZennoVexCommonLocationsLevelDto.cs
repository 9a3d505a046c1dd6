using System.Collections.Generic;
using System.Net.Http;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;

namespace ZennoVex.Services.Api.Models
{
    /// <summary>
    /// One level in the location hierarchy, with its parent link and what the level may do.
    /// </summary>
    public class ZennoVexCommonLocationsLevelDto
    {
        public ZennoVexCommonLocationsLevelDto() { }

        /// <summary>
        /// All arguments default to null; a null ParentId is left as null here and has no meaning
        /// assigned in this class.
        /// </summary>
        public ZennoVexCommonLocationsLevelDto(long? id = default(long?), long? parentId = default(long?), long? creatorId = default(long?), long? organizationId = default(long?), string name = default(string), bool? canReceiveTasks = default(bool?), bool? canSubmitEvents = default(bool?), bool? canSubmitTickets = default(bool?), string hierarchyLevel = default(string), string parentName = default(string), string importedId = default(string), IList<long?> selectedRolesId = default(IList<long?>), long? nameTranslationId = default(long?))
        {
            Id = id;
            // ParentId and ParentName are set separately and are not checked against each other.
            ParentId = parentId;
            CreatorId = creatorId;
            OrganizationId = organizationId;
            Name = name;
            // The three Can flags are nullable, so a missing key gives null rather than false and
            // callers must decide how to treat it.
            CanReceiveTasks = canReceiveTasks;
            CanSubmitEvents = canSubmitEvents;
            CanSubmitTickets = canSubmitTickets;
            // HierarchyLevel is a string, not a number, so ordering levels by it sorts as text.
            HierarchyLevel = hierarchyLevel;
            ParentName = parentName;
            // ImportedId is a string, unlike the numeric Id, so it can hold identifiers from
            // outside the system.
            ImportedId = importedId;
            SelectedRolesId = selectedRolesId;
            // This key is "nameTranslationId", without the underscores the other translation ids
            // use.
            NameTranslationId = nameTranslationId;
        }
        
        /// <summary>
        /// Gets or Sets Id
        /// </summary>
        [JsonProperty(PropertyName = "id")]
        public long? Id { get; set; }

        /// <summary>
        /// Gets or Sets ParentId
        /// </summary>
        [JsonProperty(PropertyName = "parentId")]
        public long? ParentId { get; set; }

        /// <summary>
        /// Gets or Sets CreatorId
        /// </summary>
        [JsonProperty(PropertyName = "creatorId")]
        public long? CreatorId { get; set; }

        /// <summary>
        /// Gets or Sets OrganizationId
        /// </summary>
        [JsonProperty(PropertyName = "organizationId")]
        public long? OrganizationId { get; set; }

        /// <summary>
        /// Gets or Sets Name
        /// </summary>
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }

        /// <summary>
        /// Gets or Sets CanReceiveTasks
        /// </summary>
        [JsonProperty(PropertyName = "canReceiveTasks")]
        public bool? CanReceiveTasks { get; set; }

        /// <summary>
        /// Gets or Sets CanSubmitEvents
        /// </summary>
        [JsonProperty(PropertyName = "canSubmitEvents")]
        public bool? CanSubmitEvents { get; set; }

        /// <summary>
        /// Gets or Sets CanSubmitTickets
        /// </summary>
        [JsonProperty(PropertyName = "canSubmitTickets")]
        public bool? CanSubmitTickets { get; set; }

        /// <summary>
        /// Gets or Sets HierarchyLevel
        /// </summary>
        [JsonProperty(PropertyName = "hierarchyLevel")]
        public string HierarchyLevel { get; set; }

        /// <summary>
        /// Gets or Sets ParentName
        /// </summary>
        [JsonProperty(PropertyName = "parentName")]
        public string ParentName { get; set; }

        /// <summary>
        /// Gets or Sets ImportedId
        /// </summary>
        [JsonProperty(PropertyName = "importedId")]
        public string ImportedId { get; set; }

        /// <summary>
        /// Gets or Sets SelectedRolesId
        /// </summary>
        [JsonProperty(PropertyName = "selectedRolesId")]
        public IList<long?> SelectedRolesId { get; set; }

        /// <summary>
        /// Gets or Sets NameTranslationId
        /// </summary>
        [JsonProperty(PropertyName = "nameTranslationId")]
        public long? NameTranslationId { get; set; }
   }
}
