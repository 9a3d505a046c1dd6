/*
 * Holds a validation message together with the optional level, role and due date values it
 * concerns.
 */
using System;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class TaskValidation
    {
        public long? LevelId { get; set; }
        public long? RoleId { get; set; }
        public DateTime? DueDate { get; set; }
        public string Message { get; set; }
    }
}
