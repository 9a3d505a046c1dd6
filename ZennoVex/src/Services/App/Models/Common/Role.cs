/*
 * Role entity that can be an assignee, with level and department ids, permissions, and a small
 * department summary type.
 */
using System;

namespace ZennoVex.Services.App.Models.Common
{
    public class Role : Entity, IAssignee
    {
        /// <summary>
        /// The id string "-1" is reserved as the admin role id.
        /// </summary>
        public const string AdminRoleId = "-1";

        public string Name { get; set; }
        public long LevelId { get; set; }
        public long DepartmentId { get; set; }
        public bool RemoveIfUnselected { get; set; }
        public Level Level { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public RolePermissions Permissions { get; set; }
        public bool IsManagedByUser { get; set; }
        public DepartmentInfoModel Department { get; set; }
    }
    
    /// <summary>
    /// Holds only a department id and name.
    /// </summary>
    public class DepartmentInfoModel
    {
        public long Id { get; set; }
        public string Name { get; set; }
    }
}
