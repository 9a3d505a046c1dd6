/*
 * Base task model that is generic over its status enum and holds priority, dates, assignment,
 * description and deferred action ids. Priority is stored as both an enum and an int, and the
 * paired setters update each other; the enum defaults to Normal. SetTranslations does nothing
 * here, and subclasses may override it.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Tasks.Requirements;
using ZennoVex.Services.App.Services.UserProfiles;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class AbstractTask<TEnum> : StatusHolder<TEnum>, IDeferrableEntity, IAttachmentsOwner, IAbstractTask where TEnum : struct
    {
        private int _priorityInt;

        private Priority _priority = Priority.Normal;

        /// <summary>
        /// Setting the int converts it with ConvertToEnum and goes through the Priority setter,
        /// which writes the cast back, so after either setter runs the two fields agree.
        /// </summary>
        public virtual int PriorityInt
        {
            get
            {
                return _priorityInt;
            }

            set
            {
                _priorityInt = value;
                this.Priority = _priorityInt.ConvertToEnum<Priority>();
            }
        }

        public virtual Priority Priority
        {
            get
            {
                return _priority;
            }

            set
            {
                _priority = value;
                _priorityInt = (int)_priority;
            }
        }

        public virtual string Title { get; set; }

        /// <summary>
        /// Each new instance gets its own freshly generated GUID string.
        /// </summary>
        public virtual string UniqueGuid { get; set; } = Guid.NewGuid().ToString();

        public string ContainerEntityId { get; set; }

        public virtual DateTime? StartDate { get; set; }

        public virtual DateTime? DueDate { get; set; }

        public virtual TimeSpan? DueTime { get; set; }

        public virtual string Description { get; set; }

        public virtual User AssignedUser { get; set; }

        public virtual User Creator { get; set; }

        public virtual Role AssignedRole { get; set; }

        public IList<string> DeferredActionIds { get; set; } = new List<string>();

        public bool IsLocal { get; set; }

        /// <summary>
        /// Yields 0 when DeferredActionIds is null, so callers can read a count without checking
        /// the list.
        /// </summary>
        public int DeferredActionsCount => DeferredActionIds?.Count ?? 0;

        public bool IsOverdue { get; set; }

        public virtual void SetTranslations() { }
    }
}
