namespace ZennoVex.Services.Data.Models
{
    using System.Collections.Generic;

    /// <summary>
    /// Every stored entity is identified by a string Id.
    /// </summary>
    public interface IData
    {
        string Id { get; set; }
    }

    /// <summary>
    /// This property allows to check that entities changed, based on deferred actions count. <seealso cref="ZennoVex.Services.Data.Core.SyncCore.SyncFinalizationService"/>
    /// </summary>
    public interface IDeferrableData : IData
    {
        /// <summary>
        /// Marks an entity that exists only on the device.
        /// </summary>
        bool IsLocal { get; set; }

        IList<string> DeferredActionIds { get; }

        /// <summary>
        /// Kept alongside DeferredActionIds so that changes to an entity can be detected from its
        /// deferred action count.
        /// </summary>
        int DeferredActionsCount { get; set; }
    }

    public interface ITypedData : IData
    {
        IList<int> Types { get; } // the purpose of this field is that it will help us to get entities by type 
    }
}
