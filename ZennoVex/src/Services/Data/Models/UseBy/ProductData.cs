/*
 * Defines a Realm-stored record of one inspected product, with its identifiers, use-by date,
 * inspector, actions and deferred-action details.
 */
using System.Collections.Generic;
using Realms;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Models.UseBy
{
    public class ProductData : RealmObject, IDeferrableData
    {
        /// <summary>
        /// Realm primary key, so each stored record needs a distinct Id.
        /// </summary>
        [PrimaryKey]
        public string Id { get; set; }

        [Reference]
        public string InspectionId { get; set; }

        public string ProductId { get; set; }

        public string Name { get; set; }

        public string Code { get; set; }

        public string LastActionDate { get; set; }

        /// <summary>
        /// Nullable, so a product can be stored without a use-by date.
        /// </summary>
        public System.DateTimeOffset? UseByDate { get; set; }

        public long InspectedById { get; set; }

        public string InspectedByName { get; set; }

        [Reference]
        public string CategoryId { get; set; }

        public string PrimaryActionString { get; set; }

        /// <summary>
        /// Getter-only because Realm supplies and manages list properties; add items to the
        /// returned list instead of assigning one.
        /// </summary>
        public IList<string> SecondaryActionStrings { get; }

        public bool IsLocal { get; set; }

        /// <summary>
        /// Also a Realm-managed list, filled in place.
        /// </summary>
        public IList<string> DeferredActionIds { get; }
        public string SubcategoryJson { get; set; }
        public double PercentCompleted { get; set; }
        public int LastAction { get; set; }
        public string State { get; set; }
        public int DeferredActionsCount { get; set; }
    }
}
