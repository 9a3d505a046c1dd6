/*
 * Keeps distributed task counters in step when a task moves from one status to another.
 * UpdateDistribution finds the entry holding the task, either directly in a block's items or one
 * level deeper under a department. It then walks up through parent blocks by ParentLocationId and
 * adjusts each ancestor's entry with UpdateStatisticForLocation. UpdateStatistic applies the same
 * counter rules to a single CorporateTaskStatistic. In both, the new status is counted up and the
 * old one down, counts are clamped between zero and the total, and the completion percentage is
 * recomputed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZennoVex.Services.App.Exceptions;
using ZennoVex.Services.App.Models.Tasks;
using LinqTask = System.Threading.Tasks.Task;

namespace ZennoVex.Services.App.Extensions
{
    public static class DistributionExension
    {
        /// <summary>
        /// Static, so one lock is shared by every call in the process and upward walks over any
        /// dictionary run one at a time.
        /// </summary>
        private static object _distributionLocker = new object();

        /// <summary>
        /// Returns false when the dictionary is null or the task id is not found in any block, and
        /// true once counters were adjusted. Keys must be location ids, because a block's
        /// ParentLocationId is used as the key of its parent block.
        /// </summary>
        public static bool UpdateDistribution(
            this Dictionary<string, DistributedLocation> distributedLocations,
            string distributedTaskId,
            DistributedTaskStatus fromStatus,
            DistributedTaskStatus toStatus)
        {
            if (distributedLocations != null)
            {
                //Учет счетчиков по задачам в дистрибуции
                DistributedLocation location = null;
                DistributedLocation ownerLocation = null;

                //Поиск либо задачи в дистрибуции либо ее родителя в соответствующем территориальном блоке
                foreach (var distributedLocation in distributedLocations)
                {
                    // Ids are compared as strings, so distributedTaskId must be in the same text
                    // form that DistrTaskId.ToString() produces.
                    var innerLocation =
                        distributedLocation.Value.Items?.FirstOrDefault(x => x.DistrTaskId.ToString() == distributedTaskId);
                    if (innerLocation != null)
                    {
                        location = innerLocation;
                        ownerLocation = distributedLocation.Value;
                        break;
                    }

                    // When the task is not a direct item of this block, department items of the
                    // block are searched one level deeper.
                    if (distributedLocation.Value.Items?.Any() ?? false)
                    {
                        foreach (var l2Location in distributedLocation.Value.Items)
                        {
                            if (l2Location.IsDepartment)
                            {
                                var deptLocation =
                                    l2Location.Items?.FirstOrDefault(x => x.DistrTaskId.ToString() == distributedTaskId);
                                if (deptLocation != null)
                                {
                                    // The task entry under the department is updated here, and the
                                    // department entry itself becomes the start of the upward
                                    // walk, so both levels change.
                                    UpdateStatisticForLocation(deptLocation, fromStatus, toStatus);

                                    location = l2Location;
                                    ownerLocation = distributedLocation.Value;
                                    // This break leaves only the inner loop; the check below stops
                                    // the outer one.
                                    break;
                                }
                            }
                        }
                    }

                    if (location != null)
                    {
                        break;
                    }
                }

                if (location == null)
                {
                    return false;
                }

                lock (_distributionLocker)
                {
                    // Each pass updates the current entry, then moves to the entry for the same
                    // location inside the parent block. Example: the task sits in block A whose
                    // ParentLocationId is B; the entry in B carrying A's location id is updated
                    // next, then B's parent, until a block has no parent or its parent is not in
                    // the dictionary.
                    while (location != null)
                    {
                        UpdateStatisticForLocation(location, fromStatus, toStatus);

                        if (ownerLocation != null && !string.IsNullOrEmpty(ownerLocation.ParentLocationId))
                        {
                            if (distributedLocations.ContainsKey(ownerLocation.ParentLocationId))
                            {
                                var dl = distributedLocations[ownerLocation.ParentLocationId];

                                // If the parent block has no entry for this location, location
                                // becomes null and the walk ends.
                                location = dl.Items?.FirstOrDefault(x => x.Location.Id == ownerLocation.Location.Id);
                                ownerLocation = dl;
                            }
                            else
                            {
                                location = null;
                            }
                        }
                        else
                        {
                            location = null;
                        }
                    }
                }

                return true;
            }

            return false;
        }

        /// <summary>
        /// Adds one to the counter for toStatus and removes one from the counter for fromStatus; a
        /// status outside the three listed cases leaves its counters alone, and equal from and to
        /// statuses cancel out.
        /// </summary>
        private static void UpdateStatisticForLocation(this DistributedLocation distributedLocation, DistributedTaskStatus fromStatus, DistributedTaskStatus toStatus)
        {
            //получение нового статуса
            switch (toStatus)
            {
                case DistributedTaskStatus.NotComplete:
                    distributedLocation.ActiveTasksCount++;
                    break;
                case DistributedTaskStatus.Complete:
                    distributedLocation.CompletedTasksCount++;
                    break;
                case DistributedTaskStatus.NA:
                    distributedLocation.NotApplicableTasksCount++;
                    break;
            }

            //снятие счетчика с предыдущего статуса
            switch (fromStatus)
            {
                case DistributedTaskStatus.NotComplete:
                    distributedLocation.ActiveTasksCount--;
                    break;
                case DistributedTaskStatus.Complete:
                    distributedLocation.CompletedTasksCount--;
                    break;
                case DistributedTaskStatus.NA:
                    distributedLocation.NotApplicableTasksCount--;
                    break;
            }

            //Расчет ячек в таблице дистрибуции
            if (distributedLocation.ActiveTasksCount < 0) distributedLocation.ActiveTasksCount = 0;
            if (distributedLocation.CompletedTasksCount < 0) distributedLocation.CompletedTasksCount = 0;
            if (distributedLocation.NotApplicableTasksCount < 0) distributedLocation.NotApplicableTasksCount = 0;

            // A zero total is taken as unset and rebuilt from active plus completed;
            // not-applicable tasks are not included.
            if (distributedLocation.TotalTasksCount == 0)
                distributedLocation.TotalTasksCount = distributedLocation.ActiveTasksCount + distributedLocation.CompletedTasksCount;

            // Counters are capped at the total so the percentage cannot exceed 100.
            if (distributedLocation.ActiveTasksCount > distributedLocation.TotalTasksCount) distributedLocation.ActiveTasksCount = distributedLocation.TotalTasksCount;
            if (distributedLocation.CompletedTasksCount > distributedLocation.TotalTasksCount) distributedLocation.CompletedTasksCount = distributedLocation.TotalTasksCount;
            if (distributedLocation.NotApplicableTasksCount > distributedLocation.TotalTasksCount) distributedLocation.NotApplicableTasksCount = distributedLocation.TotalTasksCount;

            // Completed over total, rounded to one decimal: 2 of 3 gives 66.7. With no tasks at
            // all the entry reads as 100 percent.
            if (distributedLocation.TotalTasksCount > 0)
                distributedLocation.PercentComplete =
                        Math.Round(((double)distributedLocation.CompletedTasksCount / distributedLocation.TotalTasksCount) * 100.0, 1);
            else
                distributedLocation.PercentComplete = 100.0;
        }

        /// <summary>
        /// Applies the same counter rules as UpdateStatisticForLocation to a corporate statistic;
        /// returns false only when statistics is null.
        /// </summary>
        public static bool UpdateStatistic(this CorporateTaskStatistic statistics, DistributedTaskStatus fromStatus, DistributedTaskStatus toStatus)
        {
            if (statistics != null)
            {
                //получение нового статуса
                switch (toStatus)
                {
                    case DistributedTaskStatus.NotComplete:
                        statistics.ActiveTasksCount++;
                        break;
                    case DistributedTaskStatus.Complete:
                        statistics.CompletedTasksCount++;
                        break;
                    case DistributedTaskStatus.NA:
                        statistics.NotApplicableTasksCount++;
                        break;
                }

                //снятие счетчика с предыдущего статуса
                switch (fromStatus)
                {
                    case DistributedTaskStatus.NotComplete:
                        statistics.ActiveTasksCount--;
                        break;
                    case DistributedTaskStatus.Complete:
                        statistics.CompletedTasksCount--;
                        break;
                    case DistributedTaskStatus.NA:
                        statistics.NotApplicableTasksCount--;
                        break;
                }

                //Расчет ячек в таблице дистрибуции
                if (statistics.ActiveTasksCount < 0) statistics.ActiveTasksCount = 0;
                if (statistics.CompletedTasksCount < 0) statistics.CompletedTasksCount = 0;
                if (statistics.NotApplicableTasksCount < 0) statistics.NotApplicableTasksCount = 0;

                // Example: with Total 0, and Active 3 and Completed 1 after the change, Total
                // becomes 4 and the percentage 25.
                if (statistics.TotalTasksCount == 0)
                    statistics.TotalTasksCount = statistics.ActiveTasksCount + statistics.CompletedTasksCount;

                if (statistics.ActiveTasksCount > statistics.TotalTasksCount) statistics.ActiveTasksCount = statistics.TotalTasksCount;
                if (statistics.CompletedTasksCount > statistics.TotalTasksCount) statistics.CompletedTasksCount = statistics.TotalTasksCount;
                if (statistics.NotApplicableTasksCount > statistics.TotalTasksCount) statistics.NotApplicableTasksCount = statistics.TotalTasksCount;

                if (statistics.TotalTasksCount > 0)
                    statistics.PercentComplete = Math.Round(((double)statistics.CompletedTasksCount / statistics.TotalTasksCount) * 100.0, 1);
                else
                    statistics.PercentComplete = 100.0;

                return true;
            }

            return false;
        }
    }
}
