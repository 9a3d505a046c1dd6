/*
 * A quick walk with its status, dates, location, creator, quick tasks, per-state counters, and
 * notification and auto-nudge settings. It meets IDeferrableEntity by keeping the ids of its
 * deferred actions in DeferredActionIds. DeferredActionsCount is worked out from that list on each
 * read.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations.Schema;
using ZennoVex.Services.App.Models.Tasks;
using Realms;
using ZennoVex.Services.App.Models.Common;
using ZennoVex.Services.App.Models.Dashboards;

namespace ZennoVex.Services.App.Models.QuickWalks
{
    public class QuickWalk : StatusHolder<QuickWalkStatus>, IDeferrableEntity
    {
        public string Title { get; set; }
        public DateTime? DueDate { get; set; }
        public DateTime? CreatedAt { get; set; }
        public DateTime? UpdatedAt { get; set; }
        public DateTime? SubmittedOn { get; set; }
        public string LocationId { get; set; }
        public User Creator { get; set; }
        public Location Location { get; set; }
        public double PercentComplete { get; set; }
        public bool IsLocal { get; set; }
        public bool IsDeleted { get; set; }
        /// <summary>
        /// Gives the list's length, or 0 once DeferredActionIds has been set to null; for example,
        /// two ids give 2.
        /// </summary>
        public int DeferredActionsCount => DeferredActionIds?.Count ?? 0;
        /// <summary>
        /// Starts empty, so a new walk reports zero deferred actions.
        /// </summary>
        public IList<string> DeferredActionIds { get; set; } = new List<string>();
        public int QuickTasksCount { get; set; }
        /// <summary>
        /// OpenCount through ReadyCount are stored counters, not computed from QuickTasks, so
        /// changing QuickTasks does not update them.
        /// </summary>
        public int OpenCount { get; set; }
        public int CompletedCount { get; set; }
        public int DraftCount { get; set; }
        public int OverdueCount { get; set; }
        public int ReadyCount { get; set; }
        public Role Role { get; set; }
        public User User { get; set; }
        public List<QuickTask> QuickTasks { get; set; }
        public bool NotifyRecieverOnTaskAssigned { get; set; }
        public bool NotifyCreatorOnTaskCompleted { get; set; }
        public bool AutoNudge { get; set; }
        public long AutoNudgeDays { get; set; }
        public bool NotifyOwnerIfOverdue { get; set; }
        public bool NotifyOwnerOnDistribution { get; set; }
        public bool NotifyReceiverOnDistribution { get; set; }
        public int ServerStatus { get; set; }
    }
}
