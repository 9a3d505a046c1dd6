/*
 * One row of a task list, covering distributed, quick and recurring tasks in a single shape. Three
 * values arrive in raw form and are mirrored as enums: distribution scope and frequency as ints,
 * and distribution target as a string. Each raw setter stores its value, converts it with
 * ConvertToEnum and passes the result to the enum setter, which rewrites the raw field from the
 * enum.
 */
using System;
using System.Collections.Generic;
using ZennoVex.Extensions;
using ZennoVex.Services.App.Models.Common;

namespace ZennoVex.Services.App.Models.Tasks.TaskLists
{
    public class TaskListItem
        : AbstractTask<CorporateTaskStatus>
    {
        private int _distributionScopeInt;
        private DistributionType _distributionScope;

        private string _distributionTargetString;
        private DistributionTarget _distributionTarget;

        /// <summary>
        /// The int is stored, then overwritten by the DistributionScope setter with the converted
        /// enum's numeric value.
        /// </summary>
        public int DistributionScopeInt
        {
            get => _distributionScopeInt;
            set
            {
                _distributionScopeInt = value;
                DistributionScope = _distributionScopeInt.ConvertToEnum<DistributionType>();
            }
        }

        public DistributionType DistributionScope
        {
            get => _distributionScope;
            set
            {
                _distributionScope = value;
                _distributionScopeInt = (int) _distributionScope;
            }
        }

        /// <summary>
        /// After conversion, the DistributionTarget setter replaces the stored text with the enum's
        /// ToString, so the string reads back as the member's declared name.
        /// </summary>
        public string DistributionTargetString
        {
            get => _distributionTargetString;
            set
            {
                _distributionTargetString = value;
                DistributionTarget = _distributionTargetString.ConvertToEnum<DistributionTarget>();
            }
        }

        public DistributionTarget DistributionTarget
        {
            get => _distributionTarget;
            set
            {
                _distributionTarget = value;
                _distributionTargetString = _distributionTarget.ToString();
            }
        }

        public long? CreatedByLocationId { get; set; }

        public int UsersCount { get; set; }
        public IList<Location> Locations { get; set; }
        public Role Role { get; set; }
        public int SubTasksCount { get; set; }
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Set on its own; nothing here ties it to DistributionScopeInt or DistributionScope.
        /// </summary>
        public int DistributionTypeInt { get; set; }

        public bool IsRoleBasedTask { get; set; }

        public bool IsCommunication { get; set; }

        public DateTime? DistributionDate { get; set; }

        public int? EstWorkEffort { get; set; }

        /// <summary>
        /// Quick Task Stuff
        /// </summary>
        public string ParentQuickWalkId { get; set; }

        public string ParentStoreVisitId { get; set; }

        public bool IsStoreVisit { get; set; }

        public User Owner { get; set; }

        public List<User> Users { get; set; }

        public bool IsQuickTask { get; set; }

        /// <summary>
        /// Recurring Task Stuff
        /// </summary>
        public bool IsRecurringTask { get; set; }
        public string LocalId { get; set; }
        public DateTime? NextProcessingDate { get; set; }

        /// <summary>
        /// Same round trip as DistributionScopeInt: the raw number is kept only until the Frequency
        /// setter rewrites it from the converted enum.
        /// </summary>
        public int FrequencyInt
        {
            get => _frequencyInt;
            set
            {
                _frequencyInt = value;
                Frequency = _frequencyInt.ConvertToEnum<RecurringFrequenciesVm>();
            }
        }

        public RecurringFrequenciesVm Frequency
        {
            get => _frequency;
            set
            {
                _frequency = value;
                _frequencyInt = (int) _frequency;
            }
        }

        /// <summary>
        /// Frequency starts as Daily, but _frequencyInt starts at 0 and is not derived from it.
        /// FrequencyInt therefore reads 0 until one of the two setters runs.
        /// </summary>
        private RecurringFrequenciesVm _frequency = RecurringFrequenciesVm.Daily;
        private int _frequencyInt;
    }
}
