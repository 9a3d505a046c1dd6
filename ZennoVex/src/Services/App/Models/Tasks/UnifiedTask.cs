/*
 * One entry of a unified task list, able to stand for a single task or for a parent that holds
 * SubTasks. Item type, sub-type and resolution are each held as an int and as an enum. Id falls
 * back from TaskId to ParentId, and equality and hashing are defined on that Id alone.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.DeferredActions.CustomStates;

namespace ZennoVex.Services.App.Models.Tasks
{
    public class UnifiedTask
        : AbstractTask<UnifiedTaskStatus>
    {
        private int _itemTypeInt;
        private UnifiedTaskType _itemType;

        private int _itemSubTypeInt;
        private UnifiedTaskSubType _itemSubType;

        private int _resolutionInt;
        private UnifiedTaskResolution _resolution;

        /// <summary>
        /// Setting the int stores it, then the ItemType setter rewrites it from the converted enum,
        /// so the two fields agree once the setter finishes.
        /// </summary>
        public int ItemTypeInt
        {
            get => _itemTypeInt;
            set
            {
                _itemTypeInt = value;
                ItemType = _itemTypeInt.ConvertToEnum<UnifiedTaskType>();
            }
        }

        public UnifiedTaskType ItemType
        {
            get => _itemType;
            set
            {
                _itemType = value;
                _itemTypeInt = (int) _itemType;
            }
        }

        /// <summary>
        /// Same round trip as ItemTypeInt, applied to the sub-type.
        /// </summary>
        public int ItemSubTypeInt
        {
            get => _itemSubTypeInt;
            set
            {
                _itemSubTypeInt = value;
                ItemSubType = _itemSubTypeInt.ConvertToEnum<UnifiedTaskSubType>();
            }
        }

        public UnifiedTaskSubType ItemSubType
        {
            get => _itemSubType;
            set
            {
                _itemSubType = value;
                _itemSubTypeInt = (int) _itemSubType;
            }
        }

        /// <summary>
        /// Unlike the other int setters, this one writes _resolution directly instead of going
        /// through Resolution. As a result, _resolutionInt keeps the raw number passed in rather
        /// than being rewritten from the enum.
        /// </summary>
        public int ResolutionInt
        {
            get => _resolutionInt;
            set
            {
                _resolutionInt = value;
                _resolution = _resolutionInt.ConvertToEnum<UnifiedTaskResolution>();
            }
        }

        public UnifiedTaskResolution Resolution
        {
            get => _resolution;
            set
            {
                _resolution = value;
                _resolutionInt = (int) _resolution;
            }
        }

        /// <summary>
        /// Example: TaskId null and ParentId "7" gives Id "7"; with both null, Id is null.
        /// </summary>
        public override string Id => TaskId ?? ParentId;
        public string TaskId { get; set; }
        public string ParentId { get; set; }
        public User AssignedToUser { get; set; }
        public User Owner { get; set; }
        public string OwnerName { get; set; }
        public Role AssignedToRole { get; set; }
        public bool? AssignedToLoggedInUser { get; set; }
        public int? IndividualsCount { get; set; }
        public int? IndividualTaskPercentComplete { get; set; }
        public string DisplayDueDate { get; set; }
        public long? EstWorkEffort { get; set; }

        public IList<User> Reviewers { get; set; }
        public IList<User> Viewers { get; set; }

        public DateTime? UpdatedAt { get; set; }
        public string UpdatedByUser { get; set; }

        public double? PercentCompleted { get; set; }
        public DateTime? CompletionDate { get; set; }
        public string CompletedByUser { get; set; }

        public long? ValidatorRole { get; set; }
        public long? ValidatorLevel { get; set; }

        public IList<int> Due { get; set; }

        public bool? IsOwnedByMe { get; set; }
        public bool? IsCorporate { get; set; }
        public bool? NewComments { get; set; }
        public int? CommentsCount { get; set; }
        public int? QuickWalkId { get; set; }
        public int? StoreVisitId { get; set; }

        public bool? IsUpcoming { get; set; }

        public DateTime? SubmissionDate { get; set; }

        public Location Location { get; set; }

        public bool? IsFlagged { get; set; }
        public bool? IsHasNewComment { get; set; }

        public IList<UnifiedTask> SubTasks { get; set; }

        /// <summary>
        /// Two entries are equal when their Id strings are equal, compared by value through the
        /// static object.Equals. All other fields are ignored, so two instances with the same Id
        /// count as the same task even if their data differs. Two entries whose Id is null are also
        /// equal.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is UnifiedTask rec
                   && Equals(rec.Id, Id);
        }

        /// <summary>
        /// Hashes the Id only, matching Equals. When both TaskId and ParentId are null this throws
        /// NullReferenceException, so such entries cannot be placed in hash-based collections.
        /// </summary>
        public override int GetHashCode()
        {
            return Id.GetHashCode();
        }
    }
}
