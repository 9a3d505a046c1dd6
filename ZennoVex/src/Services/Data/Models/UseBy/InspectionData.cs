/*
 * Realm-stored record of one inspection, keyed by Id. It holds status, due time, the ids of added
 * products, category sets kept as JSON strings, a local flag, and the ids and count of deferred
 * actions.
 */
using System;
using System.Collections.Generic;
using Realms;

namespace ZennoVex.Services.Data.Models.UseBy
{
    public class InspectionData : RealmObject, IDeferrableData
    {
        [PrimaryKey]
        public string Id { get; set; }
        public string Status { get; set; }
        public DateTimeOffset? DueDateTime { get; set; }
        public string RemainingTime { get; set; }
        public string LastModificationDate { get; set; }
        /// <summary>
        /// Getter-only lists are supplied by Realm, so change them by adding or removing items.
        /// </summary>
        public IList<string> AddedProductIds { get; }
        public string ProductCategoriesJSON { get; set; }
        public string InspectedCategoriesJSON { get; set; }
        public bool IsLocal { get; set; }
        public IList<string> DeferredActionIds { get; }
        public int DeferredActionsCount { get; set; }
        public string ServerPercentComplete { get; set; }
    }
}
