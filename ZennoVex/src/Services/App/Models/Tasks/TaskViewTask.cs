/*
 * A task as shown in the task view, with its schedule, ownership, flags, progress and
 * deferred-action state. Priority and task type arrive as strings and are mirrored as enums. Each
 * string setter converts with ConvertToEnum and hands the result to the enum setter, which
 * rewrites the string from the enum's ToString so both stay aligned. Status handling comes from
 * StringStatusHolder.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;
using ZennoVex.Services.App.Models.Tasks.Status;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class TaskViewTask
        : StringStatusHolder<TaskViewTaskStatus>
        , IDeferrableEntity
    {
        private string _priorityStr;
        private TaskPriorities _priority;

        private string _taskTypeStr;
        private TaskTypes _taskType;

        public string CreatorId { get; set; }
        public string Title { get; set; }
        public string OwnerName { get; set; }
        public string AssignedUserName { get; set; }
        public string AssignedRoleName { get; set; }
        public DateTime? StartDate { get; set; }
        public DateTime? DueDate { get; set; }
        public TimeSpan? DueTime { get; set; }

        public DateTime? DistributionDate { get; set; }

        /// <summary>
        /// The text is replaced by the converted Priority's name once the Priority setter runs, so
        /// input in another spelling reads back in the enum's declared form.
        /// </summary>
        public string PriorityStr
        {
            get => _priorityStr;
            set
            {
                _priorityStr = value;
                Priority = _priorityStr.ConvertToEnum<TaskPriorities>();
            }
        }

        public TaskPriorities Priority
        {
            get => _priority;
            set
            {
                _priority = value;
                _priorityStr = _priority.ToString();
            }
        }

        /// <summary>
        /// Same pattern as PriorityStr: the TaskTypes setter overwrites _taskTypeStr with the
        /// enum's name.
        /// </summary>
        public string TaskTypeStr
        {
            get => _taskTypeStr;
            set
            {
                _taskTypeStr = value;
                TaskType = _taskTypeStr.ConvertToEnum<TaskTypes>();
            }
        }

        public TaskTypes TaskType
        {
            get => _taskType;
            set
            {
                _taskType = value;
                _taskTypeStr = _taskType.ToString();
            }
        }

        public bool IsAdvanced { get; set; }

        public bool IsIndividual { get; set; }

        public bool IsCorporate { get; set; }

        public bool IsUpcoming { get; set; }

        public bool IsCritical { get; set; }

        public bool IsOverdue { get; set; }

        public bool IsComplete { get; set; }
        public bool IsClosed { get; set; }
        
        public bool IsFlagged { get; set; }
        public bool IsRead { get; set; }

        public int ViewsCount { get; set; }
        public string LastViewedBy { get; set; }

        public int LocationId { get; set; }
        public string LocationName { get; set; }

        public int CommentsCount { get; set; }
        public bool IsHasNewComment { get; set; }
        /// <summary>
        /// Returns 0 when DeferredActionIds has been set to null; otherwise it returns the list's
        /// count.
        /// </summary>
        public int DeferredActionsCount => DeferredActionIds?.Count ?? 0;

        public int SubtaskCount { get; set; }

        /// <summary>
        /// Starts as an empty list, so DeferredActionsCount reads 0 for a new task.
        /// </summary>
        public IList<string> DeferredActionIds { get; set; } = new List<string>();

        public double PercentComplete { get; set; }

        public int EstEffort { get; set; }

        public bool IsLocal { get; set; }

        public bool IsValidationNeeded { get; set; }

        public int? TaskPreDistId { get; set; }

        public List<string> Departments { get; set; }
    }
}
