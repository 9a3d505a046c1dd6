/*
 * A task in the tickets models, with title, description, assignment, priority, dates, work effort,
 * status, comments and nested subtasks. SubTasks holds the same type, so a task tree can have any
 * depth.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Tickets
{
    public class TaskEnt : Entity
    {
        public string Title { get; set; }
        public string Description { get; set; }
        public long? DistributedTaskId { get; set; }
        public long? PredistributedTaskId { get; set; }
        public string ItemType { get; set; }
        public long? EstWorkEffort { get; set; }
        public string Priority { get; set; }
        /// <summary>
        /// Non-nullable dates such as EndDate, DueDate and StartDate hold DateTime.MinValue when
        /// unset, so check for that value rather than null.
        /// </summary>
        public DateTime EndDate { get; set; }
        /// <summary>
        /// Status, StatusInt and StatusDB are separate fields, and no code here keeps them in step.
        /// </summary>
        public string Status { get; set; }
        public int? StatusInt { get; set; }
        public long? AssignedToUserId { get; set; }
        public long? OwnerId { get; set; }
        public long? AssignedToRoleId { get; set; }
        public bool? AssignedToLoggedInUser { get; set; }
        public IList<TaskEnt> SubTasks { get; set; }
        public int? IndividualsCount { get; set; }
        public int? IndividualTaskPercentComplete { get; set; }
        public string DisplayDueDate { get; set; }
        public string StatusDB { get; set; }
        public long? LocationId { get; set; }

        public string Summary { get; set; }
        public DateTime DueDate { get; set; }
        public DateTime StartDate { get; set; }
        public long? ActualWorkEffort { get; set; }
        public DateTime CreatedDate { get; set; }        
        public DateTime UpdatedDate { get; set; }
        public DateTime DistributedDate { get; set; }
        public string RequirementType { get; set; }
        public DateTime RequirementCompletionDate { get; set; }
        public IList<Comment> Comments { get; set; }
    }
}
