/*
 * Recomputes the counters and completion percentage of a quick walk from its tasks, for three task
 * shapes: two transfer objects that carry status as text, and the QuickTask model. Every counter
 * is reset first, and then each task goes into one bucket. While the walk is a draft or not yet
 * created, tasks count only as ready, or as draft when local. Otherwise finished statuses count as
 * completed, overdue ones by due date, and the rest as open. Only the QuickTask overload closes
 * the walk once every task is completed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZennoVex.Extensions;
using ZennoVex.Models.Common;
using ZennoVex.Services.Api.Models.QuickWalks;
using ZennoVex.Services.Api.Models.Tasks;
using ZennoVex.Services.App.Models.QuickWalks;
using ZennoVex.Services.App.Models.Tasks;

namespace ZennoVex.Services.App.Extensions
{
    public static class QuickWalkExtension
    {
        public static void InvalidateStatistic(this QuickWalk quickWalk, IEnumerable<QuickTaskDto2> quickTasks)
        {
            // The total is set even for a null list, giving zero.
            quickWalk.QuickTasksCount = quickTasks?.Count() ?? 0;

            quickWalk.OpenCount = 0;
            quickWalk.CompletedCount = 0;
            quickWalk.DraftCount = 0;
            quickWalk.OverdueCount = 0;
            quickWalk.ReadyCount = 0;

            if (quickTasks == null)
            {
                // With no tasks, PercentComplete keeps its previous value.
                return;
            }

            foreach (QuickTaskDto2 task in quickTasks)
            {
                // The status tested is the walk's, not the task's, so in draft stage every task
                // lands in ReadyCount and PercentComplete is left unchanged.
                if (quickWalk.Status == QuickWalkStatus.Draft ||
                    quickWalk.Status == QuickWalkStatus.NotCreated)
                {
                    quickWalk.ReadyCount++;
                    continue;
                }

                // The transfer object carries status as text, which is converted to the enum
                // before bucketing.
                var status = task.Status.ConvertToEnum<QuickTaskStatus>();
                // Force-closed and not-applicable tasks count as completed for progress.
                if (status == QuickTaskStatus.Complete ||
                    status == QuickTaskStatus.ForceClosed ||
                    status == QuickTaskStatus.NA)
                {
                    quickWalk.CompletedCount++;
                }
                else if (status.IsOverdue(task.DueDate))
                {
                    quickWalk.OverdueCount++;
                }
                else
                {
                    quickWalk.OpenCount++;
                }

                // Recomputed after each task, so the last pass sets the final value. Example: 4
                // tasks with 1 open, 1 overdue and 2 completed give (1 - 2/4) × 100 = 50.0.
                quickWalk.PercentComplete =
                    Math.Round((1 - (double)(quickWalk.OpenCount + quickWalk.OverdueCount) / quickTasks.Count()) * 100.0, 1);
            }
        }

        /// <summary>
        /// Same as the QuickTaskDto2 overload, except that the due date is wrapped and its raw
        /// value is passed to the overdue check.
        /// </summary>
        [Obsolete]
        public static void InvalidateStatistic(this QuickWalk quickWalk, IEnumerable<QuickTaskDto> quickTasks)
        {
            quickWalk.QuickTasksCount = quickTasks?.Count() ?? 0;

            quickWalk.OpenCount = 0;
            quickWalk.CompletedCount = 0;
            quickWalk.DraftCount = 0;
            quickWalk.OverdueCount = 0;
            quickWalk.ReadyCount = 0;

            if (quickTasks == null)
            {
                return;
            }

            foreach (QuickTaskDto task in quickTasks)
            {
                if (quickWalk.Status == QuickWalkStatus.Draft ||
                    quickWalk.Status == QuickWalkStatus.NotCreated)
                {
                    quickWalk.ReadyCount++;
                    continue;
                }

                var status = task.Status.ConvertToEnum<QuickTaskStatus>();
                if (status == QuickTaskStatus.Complete ||
                    status == QuickTaskStatus.ForceClosed ||
                    status == QuickTaskStatus.NA)
                {
                    quickWalk.CompletedCount++;
                }
                else if (status.IsOverdue(task.DueDate?.RawValue))
                {
                    quickWalk.OverdueCount++;
                }
                else
                {
                    quickWalk.OpenCount++;
                }

                quickWalk.PercentComplete =
                    Math.Round((1 - (double)(quickWalk.OpenCount + quickWalk.OverdueCount) / quickTasks.Count()) * 100.0, 1);
            }
        }

        /// <summary>
        /// Here status is already the enum, and draft-stage tasks are split by IsLocal.
        /// </summary>
        public static void InvalidateStatistic(this QuickWalk quickWalk, IEnumerable<QuickTask> quickTasks)
        {
            quickWalk.QuickTasksCount = quickTasks?.Count() ?? 0;

            quickWalk.OpenCount = 0;
            quickWalk.CompletedCount = 0;
            quickWalk.DraftCount = 0;
            quickWalk.OverdueCount = 0;
            quickWalk.ReadyCount = 0;

            if (quickTasks == null)
            {
                return;
            }

            foreach (QuickTask task in quickTasks)
            {
                if (quickWalk.Status == QuickWalkStatus.Draft ||
                    quickWalk.Status == QuickWalkStatus.NotCreated)
                {
                    // Local tasks count as drafts, and the others as ready.
                    if (!task.IsLocal)
                    {
                        quickWalk.ReadyCount++;
                    }
                    else
                    {
                        quickWalk.DraftCount++;
                    }

                    continue;
                }

                if (task.Status == QuickTaskStatus.Complete ||
                    task.Status == QuickTaskStatus.ForceClosed ||
                    task.Status == QuickTaskStatus.NA)
                {
                    quickWalk.CompletedCount++;
                }
                else if (task.Status.IsOverdue(task.DueDate))
                {
                    quickWalk.OverdueCount++;
                }
                else
                {
                    quickWalk.OpenCount++;
                }

                quickWalk.PercentComplete =
                    Math.Round((1 - (double) (quickWalk.OpenCount + quickWalk.OverdueCount)/quickTasks.Count())*100.0, 1);

                // Checked inside the loop, so it fires once the running completed count reaches
                // the total, which can happen only on the last task; nothing here sets the walk
                // back to open.
                if (quickWalk.QuickTasksCount > 0 && quickWalk.QuickTasksCount == quickWalk.CompletedCount)
                {
                    quickWalk.Status = QuickWalkStatus.Closed;
                }
            }
        }
    }
}
