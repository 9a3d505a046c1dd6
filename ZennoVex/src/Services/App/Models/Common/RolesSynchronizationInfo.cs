/*
 * Bundles managed roles, their levels and the ids of all roles.
 */
using System.Collections.Generic;

namespace ZennoVex.Services.App.Models.Common
{
    public class RolesSynchronizationInfo
    {
        public IList<Role> ManagedRoles { get; set; }
        public IList<Level> Levels { get; set; }
        public IList<string> AllRolesIds { get; set; }
    }
}
