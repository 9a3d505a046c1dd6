using System;
using System.Collections.Generic;
using Realms;

namespace ZennoVex.Services.Data.Models.StoreVisits
{
    /// <summary>
    /// Realm persists every public auto-property with a getter and setter, so renaming or retyping
    /// one changes the stored schema and needs a migration.
    /// </summary>
    [Preserve(true, false)]
    public class StoreVisitData : RealmObject, IData, IDeferrableData
    {
        /// <summary>
        /// Realm treats an insert with an existing Id as a conflict unless the write asks for an
        /// update, so the Id must be unique per visit.
        /// </summary>
        [PrimaryKey]
        [Preserve]
        public string Id { get; set; }

        [Preserve]
        /// <summary>
        ///     Get or Set the Name of the CustomForm
        /// </summary>
        public string CustomFormName { get; set; }

        [Preserve]
        /// <summary>
        ///     Get or Set the UniqueIdentifier of the CustomForm
        /// </summary>
        public string CustomFormGuid { get; set; }

        [Preserve]
        /// <summary>
        ///     Get or Set the JSON of CustomForm
        /// </summary>
        public string CustomFormJson { get; set; }

        /// <summary>
        /// The value range is not enforced here; whatever the caller stores is persisted as given.
        /// </summary>
        [Preserve]
        /// <summary>
        ///     Get or Set the Percent Complete of StoreVisit
        /// </summary>
        public double PercentComplete { get; set; }

        [Preserve]
        /// <summary>
        ///     Get or Set the Photo of Receiver
        /// </summary>
        public string ReceiverPhoto { get; set; }

        [Preserve]
        /// <summary>
        ///     Get or Se the Photo of Conductor
        /// </summary>
        public string ConductorPhoto { get; set; }


        /// <summary>
        ///     Get or Set the Scheduled Date of StoreVisit
        /// </summary>
        [Preserve]
        public DateTimeOffset ScheduleDate { get; set; }


        /// <summary>
        ///     Get or Set the Date on which StoreVisit is Conducted
        /// </summary>
        [Preserve]
        public DateTimeOffset? ConductedOn { get; set; }


        /// <summary>
        ///     Get or Set the Flag which inducated the if StoreVisit has any score associated or not
        /// </summary>
        [Preserve]
        public bool HasAverageScore { get; set; }

        /// <summary>
        /// Only meaningful when HasAverageScore is true; a 0 here does not by itself mean a score
        /// was given.
        /// </summary>
        [Preserve]
        /// <summary>
        ///     Get or Set the Average Score to the StoreVisit
        /// </summary>
        public double AverageScore { get; set; }

        [Preserve]
        /// <summary>
        ///     Get or Set the Receiver identifier
        /// </summary>
        public string ReceiverId { get; set; }


        [Preserve]
        /// <summary>
        ///     Get or Set the Creator id
        /// </summary>
        public string CreatorId { get; set; }


        [Preserve]
        /// <summary>
        ///     Get or Set the Conductor identifier
        /// </summary>
        public string ConductorId { get; set; }


        [Preserve]
        /// <summary>
        ///     Get or Set the LocationId of the Receiver
        /// </summary>
        public string LocationId { get; set; }


        [Preserve]
        public bool IsSelfVisit { get; set; }

        [Preserve]
        public bool IsPrivateVisit { get; set; }

        /// <summary>
        /// Realm stores the int, so the meaning of each value lives outside this class and must not
        /// be renumbered once data exists.
        /// </summary>
        [Preserve]
        /// <summary>
        /// Gets or sets the task status
        /// </summary>
        public int Status { get; set; }


        /// <summary>
        /// Gets or sets the receiver's name
        /// </summary>
        [Preserve]
        public string ReceiverName { get; set; }

        /// <summary>
        /// Gets or sets the Conductor's name
        /// </summary>
        [Preserve]
        public string ConductorName { get; set; }


        /// <summary>
        /// Gets or sets the location's name
        /// </summary>
        [Preserve]
        public string LocationName { get; set; }


        /// <summary>
        /// Gets or Sets the Unique Id of this task
        /// </summary>
        [Preserve]
        public string UniqueGuid { get; set; }


        /// <summary>
        /// Gets or Sets the Task Json 
        /// </summary>
        [Preserve]
        public string TaskJson { get; set; }


        [Preserve]
        public bool IsLocal { get; set; }

        /// <summary>
        /// Getter-only lists are managed by Realm: add or remove items inside a write transaction,
        /// never assign a new list.
        /// </summary>
        [Preserve]
        public IList<string> DeferredActionIds { get; }
        /// <summary>
        /// Stored separately from DeferredActionIds, so any code that changes the list must keep
        /// this count in step.
        /// </summary>
        [Preserve]
        public int DeferredActionsCount { get; set; }

        /// <summary>
        /// Kept as int because Realm cannot store enum properties directly.
        /// </summary>
        [Preserve]
        public int ReceiverTypeInt { get; set; }

        [Preserve]
        public int ConductorTypeInt { get; set; }

        [Preserve]
        public string ConductorRolesJson { get; set; }
        [Preserve]
        public string ReceiverRolesJson { get; set; }
        [Preserve]
        public string ConductorRolesIndex { get; set; }
        [Preserve]
        public string ReceiversRolesIndex { get; set; }

        [Preserve]
        public bool IsSynchronized { get; set; }

        /// <summary>
        /// Realm needs a public parameterless constructor to create managed instances.
        /// </summary>
        [Preserve]
        public StoreVisitData()
        {
        }
    }
}
