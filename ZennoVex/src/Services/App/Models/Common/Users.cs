/*
 * Assignable people: Assignee holds just an id and a name, while User adds contact, location,
 * organization and role data.
 */
using System;
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Common
{
    public class Assignee : IAssignee
    {
        public string Id { get; set; }
        public string Name { get; set; }
    }

    public class User : Entity, IAssignee
    {
        public string Name { get; set; }
        public string FullName { get; set; }
        public string Email { get; set; }
        public string Login { get; set; }
        public string Photo { get; set; }
        public long? PrimaryLocationId { get; set; }
        public string PrimaryLocationName { get; set; }
        public DateTime? LastUpdatedAt { get; set; }
        public List<long> AdditionalLocationIds { get; set; }
        public long? OrganizationId { get; set; }
        public IList<string> RolesIds { get; set; }

        /// <summary>
        /// Falls back to FullName when Name is null, empty or whitespace. For example, Name " "
        /// with FullName "Full" gives "Full"; the result is null if both are missing.
        /// </summary>
        public string GetName()
        {
            return !string.IsNullOrWhiteSpace(Name) ? Name : FullName;
        }
    }
}
