/*
 * Realm-persisted record of one inspected category, holding who inspected it, when, progress
 * counters and a status string, plus the local flag and deferred-action links that the other
 * deferrable state records also carry.
 */
using System;
using System.Collections.Generic;
using System.Reactive.Disposables;
using System.Reactive.Linq;
using Realms;

namespace ZennoVex.Services.Data.Models.DeferredActions.States
{
	public class InspectedCategoryData : RealmObject, IDeferrableData, IData
	{
		#region Properties

		[PrimaryKey]
		public string Id { get; set; }

		public string InspectionId { get; set; }

		public string Name { get; set; }

		public string InspectedById { get; set; }

		public string InspectedByName { get; set; }

		public DateTimeOffset? InspectedDateTime { get; set; }

		public long ProductCount { get; set; }

		public double PercentCompleted { get; set; }

		public int AllCount { get; set; }

		public int CompletedCount { get; set; }

		public string Status { get; set; }

		//
		// Misc.
		//

		public bool IsLocal { get; set; }

        /// <summary>
        /// Getter-only because Realm supplies and manages persisted lists, so ids are added to or
        /// removed from the returned list.
        /// </summary>
        public IList<string> DeferredActionIds { get; }

        public int DeferredActionsCount { get; set; }

		#endregion
	}
}
