/*
 * Carries one task inside a quick walk without JSON attributes, so its key names follow whatever
 * serializer settings are in use. Each notification flag and AutoNudge is a non-nullable bool, so
 * an absent value reads as false.
 */
using System;
using ZennoVex.Services.Api.Models.Common;

namespace ZennoVex.Services.Api.Models.QuickWalks
{
    public class QuickTaskDto2
    {
        public long Id { get; set; }
        public long PredistrTaskId { get; set; }
        public int? Status { get; set; }
        public string Title { get; set; }
        public string Description { get; set; }
        public DateTime? DueDate { get; set; }

        /// <summary>
        /// The Priority type is written out in full because its app-layer namespace is not
        /// imported, and nothing here derives PriorityStr from Priority.
        /// </summary>
        public ZennoVex.Services.App.Models.Tasks.Priority Priority { get; set; }
        public string PriorityStr { get; set; }
        public bool IsAssignedToUser { get; set; }
        public bool NotifyRecieverOnTaskAssigned { get; set; }
        public bool NotifyCreatorOnTaskCompleted { get; set; }
        public bool NotifyOwnerOnDistribution { get; set; }
        public bool NotifyOwnerIfOverdue { get; set; }
        public bool NotifyReceiverOnDistribution { get; set; }
        public bool AutoNudge { get; set; }

        public int? AutoNudgeDays { get; set; }

        public UserDto Assigned { get; set; }
        public RoleDto2 AssignedRole { get; set; }
        public Guid? UniqueGuid { get; set; }
    }
}
