/*
 * Defines the Realm-stored record of one deferred action. It holds the strategy and action it
 * belongs to, its request, expiry and retry dates, a retry counter, priority and order values, a
 * status code, three behaviour flags, the last error as JSON, and the old and new state as id
 * strings. Realm persists each auto-property as a column, and Id is the primary key.
 */
using System;
using Realms;
using ZennoVex.Services.Data.DataSet;

namespace ZennoVex.Services.Data.Models.DeferredActions
{
    [Realms.Preserve(AllMembers = true)]
    public class DeferredActionData : RealmObject, IData
    {
        /// <summary>
        /// As primary key, Id must be unique: Realm refuses to add a second object with an existing
        /// Id unless the add is done as an update.
        /// </summary>
        [Preserve]
        [PrimaryKey]
        public string Id {
            get;
            set;
        }

        [Reference]
        [Preserve]
        public string StrategyId {
            get;
            set;
        }

        [Preserve]
        public string ActionId {
            get;
            set;
        }

        [Preserve]
        public DateTimeOffset RequestDate {
            get;
            set;
        }

        [Preserve]
        public DateTimeOffset ExpirationDate {
            get;
            set;
        }

        [Preserve]
        public int RetriesCount {
            get;
            set;
        }

        [Preserve]
        public int Priority {
            get;
            set;
        }

        [Preserve]
        public long Order {
            get;
            set;
        }
        [Preserve]
        public DateTimeOffset RetryDate {
            get;
            set;
        }

        
        [Reference]
        [Preserve]
        public int Status {
            get;
            set;
        }

        [Preserve]
        public bool Replaceable {
            get;
            set;
        } = false;

        [Preserve]
        public bool LocalChangeOnly {
            get;
            set;
        } = false;

        [Preserve]
        public bool Immediate {
            get;
            set;
        } = false;

        [Preserve]
        public string LastErrorJson {
            get;
            set;
        }
        /// <summary>
        /// Old and new state are kept as plain id strings, not as Realm links, so the referenced
        /// records are looked up separately by id.
        /// </summary>
        [Preserve]
        public string OldStateId
        {
            get;
            set;
        }

        [Preserve]
        public string NewStateId
        {
            get;
            set;
        }

        /// <summary>
        /// Marked Obsolete, so code that reads or writes it gets a compiler warning, but it is
        /// still a persisted property alongside OldStateId and NewStateId.
        /// </summary>
        [Obsolete]
        [Preserve]
        public string OldStateJson {
            get;
            set;
        }

        [Obsolete]
        [Preserve]
        public string NewStateJson {
            get;
            set;
        }
    }
}
